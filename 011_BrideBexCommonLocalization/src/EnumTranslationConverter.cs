/*
 * Maps an enum value to display text by looking up its name in a Translation, and maps that text
 * back by testing each value of the target enum type against its entry's text. With no Translation
 * set, Convert returns the plain name.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using System.Reflection;

namespace BrideBex.Common.Localization
{
    public class EnumTranslationConverter : DependencyObject, IValueConverter
    {
        /// <summary>
        /// Registered as a dependency property owned by this class, because the static
        /// initializer's declaring type is this class, so Translation can be supplied through a
        /// binding.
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
            if (value == null)
            {
                return null;
            }

            var s = value.ToString();

            if (Translation == null)
            {
                return s;
            }

            // The entry's text, which ConvertBack maps back to the value.
            return Translation[s].Translation;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var s = (string)value;

            // Values are tried in Enum.GetValues order, so when two values share one text the
            // first one found is returned.
            foreach (var e in Enum.GetValues(targetType))
            {
                if (s == Translation[e.ToString()].Translation)
                {
                    return e;
                }
            }

            throw new ArgumentException(null, nameof(value));
        }
    }
}
