/*
 * Turns a bound value, usually an enum member, into display text for a WPF multi-binding. The
 * first binding supplies the value and the second supplies a loaded Translation. The value's
 * TranslationAttribute key is looked up there, or its plain name if it has no attribute.
 * Converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace BrideBex.Common.Localization.Converters
{
    public class TranslationAttributeConverter : IMultiValueConverter
    {
        private string GetTranslationKey(object value)
        {
            // Finds the member named by the value's text and takes the first match, so this fits
            // enum values whose ToString is a member name.
            var attribs = value.GetType().GetMember(value.ToString())[0].GetCustomAttributes(typeof(TranslationAttribute), false);
            var attrib = attribs.Length > 0 ? (TranslationAttribute)attribs[0] : null;

            return attrib != null ? attrib.Translation : value.ToString();
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var value = values[0];
            var translations = values[1] as Translation;

            // An unknown key still returns text, because the indexer returns a no_translation
            // placeholder.
            return translations[GetTranslationKey(value)].Translation;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
