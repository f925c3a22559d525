using System;
using System.IO;
using System.Threading.Tasks;
using BrideBex.Common.Settings;
using Newtonsoft.Json;

namespace BrideBex.Common.Terms
{
    /// <summary>
    /// The current terms of use ship in Terms.json; a user's acceptance is kept per company and
    /// product in the user's application data.
    /// </summary>
    public class TermsService
    {
        private readonly Terms current;
        private readonly string acceptancePath;

        public TermsService(string company, string product)
        {
            using (var stream = typeof(TermsService).Assembly.GetManifestResourceStream("BrideBex.Common.Terms.Terms.json"))
            using (var reader = new StreamReader(stream))
                current = JsonConvert.DeserializeObject<Terms>(reader.ReadToEnd());

            var appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            acceptancePath = Path.Combine(appData, company, product, "TermsAccepted.json");
        }

        /// <summary>
        /// True until this user has accepted the current version for this product.
        /// </summary>
        public Task<bool> RequiresAcceptance()
        {
            using (var settings = new FileSettings<Acceptance>(acceptancePath))
                return Task.FromResult(settings.Load().Version != current.Version);
        }

        public void Accept()
        {
            using (var settings = new FileSettings<Acceptance>(acceptancePath))
                settings.Save(new Acceptance { Version = current.Version });
        }

        public string GetNewTermsDescription() => current.Description;

        public string GetNewTermsLink() => current.Link;

        public string GetNewTermsLinkTag() => current.LinkTag;

        private class Terms
        {
            public string Version { get; set; }
            public string Description { get; set; }
            public string Link { get; set; }
            public string LinkTag { get; set; }
        }

        private class Acceptance
        {
            public string Version { get; set; }
        }
    }
}
