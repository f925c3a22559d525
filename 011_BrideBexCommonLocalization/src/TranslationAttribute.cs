/*
 * Defines the localization data shapes. These are an attribute that tags members with a
 * translation key, and the item and message types that the JSON files deserialize into.
 */
using System;

namespace BrideBex.Common.Localization
{
    public sealed class TranslationAttribute : Attribute
    {
        public string Translation { get; set; }

        /// <summary>
        /// The argument is a lookup key, stored in Translation, not the translated text itself.
        /// </summary>
        public TranslationAttribute(string key)
        {
            this.Translation = key;
        }
    }

    public sealed class TranslationItemMessages
    {
        public string TooLarge { get; set; }
        public string TooSmall { get; set; }
        public string OutOfRange { get; set; }
        public string Empty { get; set; }
        public string InvalidFormat { get; set; }
    }

    public sealed class TranslationItem
    {
        public string Translation { get; set; }
        /// <summary>
        /// New items start with empty strings for every message except InvalidFormat, which stays
        /// null.
        /// </summary>
        public TranslationItemMessages Messages { get; set; } = new TranslationItemMessages()
        {
            OutOfRange = string.Empty,
            TooLarge = string.Empty,
            TooSmall = string.Empty,
            Empty = string.Empty
        };
    }
}
