// Runs the stand-in services on this machine until Enter is pressed (see the README).
using System;

namespace ServiceStandIns
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: ServiceStandIns <catalogue folder> [--disabled]");
                return;
            }

            using var catalogue = new CatalogueStandIn(args[0], 5301) { Enabled = Array.IndexOf(args, "--disabled") < 0 };
            Console.WriteLine($"KONFIGURATOR_URL={catalogue.Url}");
            Console.WriteLine("Press Enter to stop.");
            Console.ReadLine();
        }
    }
}
