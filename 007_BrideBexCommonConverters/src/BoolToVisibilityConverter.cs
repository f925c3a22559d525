using System;
using System.Windows;
using System.Windows.Data;

namespace BrideBex.Common.Converters
{
    /// <summary>
    /// Converts boolean value to WPF element Visibility type.
    /// </summary>
    public class BoolToVisibilityConverter : DependencyObject, IValueConverter
    {
        /// <summary>
        /// Defaults to false; a null default would not match the boolean type and make the
        /// registration throw.
        /// </summary>
        public static readonly DependencyProperty InvertedProperty =
            DependencyProperty.Register("Inverted", typeof(bool), typeof(BoolToVisibilityConverter), new PropertyMetadata(false));
        public static readonly DependencyProperty TrueValueProperty =
            DependencyProperty.Register("TrueValue", typeof(Visibility), typeof(BoolToVisibilityConverter), new PropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty FalseValueProperty =
            DependencyProperty.Register("FalseValue", typeof(Visibility), typeof(BoolToVisibilityConverter), new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// If false comparison is: value == true, else: value == false.
        /// </summary>
        public bool Inverted
        {
            get => (bool)GetValue(InvertedProperty);
            set => SetValue(InvertedProperty, value);
        }
        /// <summary>
        /// Visibility assigned when input param. is true and Inverted is false (or input param. is false and Inverted is true).
        /// </summary>
        public Visibility TrueValue
        {
            get => (Visibility)GetValue(TrueValueProperty);
            set => SetValue(TrueValueProperty, value);
        }
        /// <summary>
        /// Visibility assigned when input param. is false and Inverted is false (or input param. is true and Inverted is true).
        /// </summary>
        public Visibility FalseValue
        {
            get => (Visibility)GetValue(FalseValueProperty);
            set => SetValue(FalseValueProperty, value);
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Throws when the value is not a boolean, including null. True shows TrueValue unless
            // Inverted is set.
            return ((bool)value) == !Inverted ? TrueValue : FalseValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
