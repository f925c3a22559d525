/*
 * Holds one culture's translation items under lower-cased keys and answers lookups without regard
 * to case. The filling constructor lower-cases every incoming key, and the indexer lower-cases the
 * requested key the same way, so "Save" and "save" reach the same entry. Unknown keys never throw;
 * they return a placeholder item instead.
 */
using System.Collections.Generic;

namespace BrideBex.Common.Localization
{
    public class Translation
    {
        public string Culture { get; set; }
        public IDictionary<string, TranslationItem> translations { get; private set; }

        public Translation(string culture, IDictionary<string, TranslationItem> translations)
        {
            var tempTranslations = new Dictionary<string, TranslationItem>();

            Culture = culture;

            foreach (var item in translations)
            {
                // Add throws ArgumentException if two source keys differ only in case, for example
                // "Ok" and "OK".
                tempTranslations.Add(item.Key.ToLower(), item.Value);
            }

            this.translations = tempTranslations;
        }

        /// <summary>
        /// Creates an empty instance, so every lookup returns the placeholder.
        /// </summary>
        public Translation()
        {
            this.translations = new Dictionary<string, TranslationItem>();
            Culture = string.Empty;
        }
        public TranslationItem this[string key]
        {
            get
            {
                var tempKey = key.ToLower();

                if (!translations.ContainsKey(tempKey))
                {
                    // For key "Save" this gives no_translation:save, and the messages become
                    // values such as TooLarge_no_translation:save. Empty and InvalidFormat are
                    // left null.
                    var missingTranslation = $"no_translation:{tempKey}";

                    return new TranslationItem
                    {
                        Translation = missingTranslation,
                        Messages = new TranslationItemMessages
                        {
                            OutOfRange = $"OutOfRange_{missingTranslation}",
                            TooLarge = $"TooLarge_{missingTranslation}",
                            TooSmall = $"TooSmall_{missingTranslation}"
                        }
                    };
                }
                else
                {
                    return translations[tempKey];
                }
            }
        }
    }
}
