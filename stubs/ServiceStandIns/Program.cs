// Runs the stand-in services on this machine until Enter is pressed (see the README).
using System;

namespace ServiceStandIns
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: ServiceStandIns <catalogue folder> <releases folder> [--disabled]");
                return;
            }

            using var catalogue = new CatalogueStandIn(args[0], 5301) { Enabled = Array.IndexOf(args, "--disabled") < 0 };
            using var usage = new UsageStandIn(5302);
            using var versionControl = new VersionControlStandIn(args[1], 5303);
            Console.WriteLine($"KONFIGURATOR_URL={catalogue.Url}");
            Console.WriteLine($"PRODUCT_USAGE_URL={usage.Url}/v1/product-usage");
            Console.WriteLine($"VERSION_CONTROL_URL={versionControl.Url}");
            Console.WriteLine("Press Enter to stop.");
            Console.ReadLine();
        }
    }
}
