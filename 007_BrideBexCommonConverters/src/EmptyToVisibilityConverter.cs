using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace BrideBex.Common.Converters
{
    /// <summary>
    /// Converts value to visibility.
    /// </summary>
    public class EmptyToVisibilityConverter : DependencyObject, IValueConverter
    {
        /// <summary>
        /// Defaults to false; a null default would not match the boolean type and make the
        /// registration throw.
        /// </summary>
        public static readonly DependencyProperty InvertedProperty =
            DependencyProperty.Register("Inverted", typeof(bool), typeof(EmptyToVisibilityConverter), new PropertyMetadata(false));
        public static readonly DependencyProperty NonEmptyValueProperty =
            DependencyProperty.Register("NonEmptyValue", typeof(Visibility), typeof(EmptyToVisibilityConverter), new PropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty EmptyValueProperty =
            DependencyProperty.Register("EmptyValue", typeof(Visibility), typeof(EmptyToVisibilityConverter), new PropertyMetadata(Visibility.Hidden));

        /// <summary>
        /// If false comparison is: value == true, else: value == false.
        /// </summary>
        public bool Inverted
        {
            get => (bool)GetValue(InvertedProperty);
            set => SetValue(InvertedProperty, value);
        }
        /// <summary>
        /// Visibility assigned when input value is not empty.
        /// </summary>
        public Visibility NonEmptyValue
        {
            get => (Visibility)GetValue(NonEmptyValueProperty);
            set => SetValue(NonEmptyValueProperty, value);
        }
        /// <summary>
        /// Visibility assigned when input value is empty.
        /// </summary>
        public Visibility EmptyValue
        {
            get => (Visibility)GetValue(EmptyValueProperty);
            set => SetValue(EmptyValueProperty, value);
        }

        /// <summary>
        /// Converts value into visibility.
        /// </summary>
        /// <param name="value">Input value.</param>
        /// <param name="targetType">Target type - currently unused.</param>
        /// <param name="parameter">Parameter for conversion - currently unused.</param>
        /// <param name="culture">Culture settings for conversion.</param>
        /// <returns>Visibility value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only an int equal to zero counts as empty; null, strings and other numeric types
            // count as non-empty.
            bool empty = value is int intVal && intVal == 0;
            // Empty is shown with EmptyValue unless Inverted, which swaps the two visibilities.
            return empty == Inverted ? NonEmptyValue : EmptyValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
