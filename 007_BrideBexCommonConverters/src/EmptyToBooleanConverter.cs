using System;
using System.Windows;
using System.Windows.Data;

namespace BrideBex.Common.Converters
{
    /// <summary>
    /// Converts image path string to boolean.
    /// </summary>
    public class EmptyToBooleanConverter : DependencyObject, IValueConverter
    {
        /// <summary>
        /// Defaults to false, so without setting it empty values give true.
        /// </summary>
        public static readonly DependencyProperty InvertedProperty =
            DependencyProperty.Register("Inverted", typeof(bool), typeof(EmptyToBooleanConverter), new PropertyMetadata(false));

        /// <summary>
        /// If false comparison is: value == true, else: value == false.
        /// </summary>
        public bool Inverted
        {
            get => (bool)GetValue(InvertedProperty);
            set => SetValue(InvertedProperty, value);
        }

        /// <summary>
        /// Converts value into boolean.
        /// </summary>
        /// <param name="value">Input value.</param>
        /// <param name="targetType">Target type - currently unused.</param>
        /// <param name="parameter">Parameter for conversion - currently unused.</param>
        /// <param name="culture">Culture settings for conversion.</param>
        /// <returns>Boolean value.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Anything that is not a string, null included, counts as empty and gives true.
            bool result = true;
            if (value is string path)
            {
                result = string.IsNullOrEmpty(path);
            }

            // Inverted turns the result into "has a non-empty string".
            if (Inverted) { result = !result; }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
