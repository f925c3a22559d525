/*
 * Converts a string into its translated text by using it as a key into a Translation, in one
 * direction only; without a Translation the string passes through unchanged, and ConvertBack
 * throws NotSupportedException on every call.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using System.Reflection;

namespace BrideBex.Common.Localization
{
    public class StringTranslationConverter : DependencyObject, IValueConverter
    {
        /// <summary>
        /// A dependency property owned by this class, so the Translation can be set by a binding.
        /// </summary>
        public static readonly DependencyProperty TranslationProperty =
            DependencyProperty.Register(
            nameof(Translation),
            typeof(Translation),
            MethodBase.GetCurrentMethod().DeclaringType);

        public event PropertyChangedEventHandler PropertyChanged;

        public Translation Translation
        {
            get { return (Translation)GetValue(TranslationProperty); }
            set { SetValue(TranslationProperty, value); }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a string becomes null here, so non-string input shows as
            // nothing.
            var s = value as string;

            if (Translation == null || s == null)
            {
                return s;
            }

            // The input string is the lookup key, and the entry's Translation text is what gets
            // displayed.
            return Translation[s].Translation;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
