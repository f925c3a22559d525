/*
 * Binding converter that returns true when the value is null, not a string, or the empty string,
 * and false for any other string; converting back throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace GalmeDex.Produktkatalog.View.Converters
{
    public class StringIsNullOrEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return true;
            
            if (value is not string stringValue) return true;
            return string.IsNullOrEmpty(stringValue);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
