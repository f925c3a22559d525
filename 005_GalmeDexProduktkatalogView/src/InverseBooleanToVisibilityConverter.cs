/*
 * Maps true to Collapsed and false to Visible for bindings, and ConvertBack returns true for any
 * Visibility other than Visible, so Hidden also maps back to true. The casts throw when the value
 * has another type, including null.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace GalmeDex.Produktkatalog.View
{
    public class InverseBooleanToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (bool)value ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Convert Visibility to boolean
            return ((Visibility)value) != Visibility.Visible;
        }
    }
}
