/*
 * Indexes a folder of per-culture JSON translation files by file name and loads one on request.
 * The constructor records each *.json file under its name without the extension, so de-DE.json
 * becomes the key de-DE. GetCulture reads and deserializes that file into a new Translation on
 * every call, so no parsed data is kept.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace BrideBex.Common.Localization
{
    public class LocalizationService
    {
        private IDictionary<string, string> cultures { get; set; } = new Dictionary<string, string>();

        public LocalizationService(string resourcePath)
        {
            if (!Directory.Exists(resourcePath))
            {
                throw new DirectoryNotFoundException($"Directory at {resourcePath} not found");
            }

            foreach (var name in Directory.GetFiles(resourcePath, "*.json"))
            {
                // Rebuilds the full path from the folder and the bare file name.
                var path = Path.Combine(resourcePath, Path.GetFileName(name));

                cultures.Add(Path.GetFileNameWithoutExtension(path), path);
            }
        }

        public Translation GetCulture(string culture)
        {
            // The dictionary compares keys exactly, so unknown names throw
            // CultureNotFoundException, including names that differ only in case.
            if (!cultures.ContainsKey(culture))
            {
                throw new System.Globalization.CultureNotFoundException(culture);
            }

            using (var reader = new StreamReader(cultures[culture]))
            {
                var contents = reader.ReadToEnd();
                var translations = JsonConvert.DeserializeObject<Dictionary<string, TranslationItem>>(contents);

                return new Translation(culture, translations);
            }
        }

        public IEnumerable<string> GetCultures()
        {
            // Returns a separate list of the recorded culture names rather than the dictionary
            // itself.
            return cultures.Select(x => x.Key).ToList();
        }
    }
}
