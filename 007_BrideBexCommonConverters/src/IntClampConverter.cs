/*
 * Three WPF converters keep bound numbers between Min and Max dependency properties, which can
 * themselves be bound. IntClampConverter passes values to the view unchanged and clamps only
 * strings or ints coming back. MinMaxConverter clamps doubles in both directions and leaves
 * formatting and parsing to its own DoubleHelper. MinMaxIntConverter does the same for ints, with
 * plain int parsing and no format string. The two MinMax types derive from Freezable and supply
 * fresh instances for its cloning.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace BrideBex.Common.Converters
{
    /// <summary>
    /// Converts integer value to range. Used together with WPF's Binding.ValidatesOnExceptions.
    /// </summary>
    public class IntClampConverter : DependencyObject, IValueConverter
    {
        /// <summary>
        /// Both bounds default to 0, so unless Max is set every result clamps to 0:
        /// Math.Min(Math.Max(0, 5), 0) is 0.
        /// </summary>
        public static readonly DependencyProperty MinProperty =
                DependencyProperty.Register("Min", typeof(int), typeof(IntClampConverter), new PropertyMetadata(0));
        public static readonly DependencyProperty MaxProperty =
                DependencyProperty.Register("Max", typeof(int), typeof(IntClampConverter), new PropertyMetadata(0));

        /// <summary>
        /// Minimal allowed value.
        /// </summary>
        public int Min
        {
            get => (int)GetValue(MinProperty);
            set => SetValue(MinProperty, value);
        }
        /// <summary>
        /// Maximal allowed value.
        /// </summary>
        public int Max
        {
            get => (int)GetValue(MaxProperty);
            set => SetValue(MaxProperty, value);
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return Binding.DoNothing;
            }

            // Values that are neither string nor int keep this 0 and are clamped as 0.
            int result = 0;
            // Parsing uses the current culture; text that is not an integer leaves the source
            // unchanged.
            if (value is string stringValue && !int.TryParse(stringValue, out result))
            {
                return Binding.DoNothing;
            }

            if (value is int intValue)
            {
                result = intValue;
            }

            // Max is applied last, so it wins if Min exceeds Max: with Min 10, Max 5 and input 7,
            // Math.Max gives 10, then Math.Min gives 5.
            return Math.Min(Math.Max(Min, result), Max);
        }
    }

    [ValueConversion(typeof(double), typeof(string))]
    public class MinMaxConverter : Freezable, IValueConverter
    {
        /// <summary>
        /// Defaults span the whole double range, so an unset bound never clamps.
        /// </summary>
        public static readonly DependencyProperty MinProperty =
            DependencyProperty.Register("Min", typeof(double), typeof(MinMaxConverter), new PropertyMetadata(double.MinValue));
        public static readonly DependencyProperty MaxProperty =
            DependencyProperty.Register("Max", typeof(double), typeof(MinMaxConverter), new PropertyMetadata(double.MaxValue));

        public string StringFormat
        {
            get => doubleHelper.StringFormat;
            set => doubleHelper.StringFormat = value;
        }

        /// <summary>
        /// Minimal allowed value.
        /// </summary>
        public double Min
        {
            get => (double)GetValue(MinProperty);
            set => SetValue(MinProperty, value);
        }
        /// <summary>
        /// Maximal allowed value.
        /// </summary>
        public double Max
        {
            get => (double)GetValue(MaxProperty);
            set => SetValue(MaxProperty, value);
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Parsing uses the current culture and its result is ignored; unparsable input stays 0
            // and is then clamped.
            double.TryParse(value.ToString(), out double parameterValue);
            parameterValue = Limit(parameterValue);

            return doubleHelper.Convert(parameterValue, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The helper returns the minus character for a lone "-"; the source is then left as it
            // is, so typing can continue.
            if (doubleHelper.ConvertBack(value, culture) is not double parameterValue)
            {
                return Binding.DoNothing;
            }

            // Text the helper cannot parse arrives here as 0 and is clamped like any other number.
            return Limit(parameterValue);
        }

        /// <summary>
        /// Min is checked after Max, so when Min exceeds Max the result is Min: with Min 10, Max 5
        /// and input 7, the value becomes 5, then 10.
        /// </summary>
        private double Limit(double value)
        {
            if (value > Max)
            {
                value = Max;
            }
            if (value < Min)
            {
                value = Min;
            }

            return value;
        }

        /// <summary>
        /// Freezable cloning calls this to get a new blank instance of this type.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new MinMaxConverter();
        }

        #region Private

        /// <summary>
        /// One helper per converter, so a StringFormat set on one instance does not change
        /// another's format.
        /// </summary>
        private Helpers.DoubleHelper doubleHelper = new Helpers.DoubleHelper();

        #endregion
    }

    [ValueConversion(typeof(int), typeof(string))]
    public class MinMaxIntConverter : Freezable, IValueConverter
    {
        /// <summary>
        /// Defaults span the full int range, so unset bounds leave values as parsed.
        /// </summary>
        public static readonly DependencyProperty MinProperty =
            DependencyProperty.Register("Min", typeof(int), typeof(MinMaxIntConverter), new PropertyMetadata(int.MinValue));
        public static readonly DependencyProperty MaxProperty =
            DependencyProperty.Register("Max", typeof(int), typeof(MinMaxIntConverter), new PropertyMetadata(int.MaxValue));

        /// <summary>
        /// Minimal allowed value.
        /// </summary>
        public int Min
        {
            get => (int)GetValue(MinProperty);
            set => SetValue(MinProperty, value);
        }
        /// <summary>
        /// Maximal allowed value.
        /// </summary>
        public int Max
        {
            get => (int)GetValue(MaxProperty);
            set => SetValue(MaxProperty, value);
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A failed parse leaves 0, which is clamped; the result is shown with plain ToString,
            // not a format string.
            int.TryParse(value.ToString(), out int parameterValue);
            parameterValue = Limit(parameterValue);

            return parameterValue.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unparsable text, including a lone "-", becomes 0 and is clamped before it reaches
            // the source.
            int.TryParse(value.ToString(), out int parameterValue);
            return Limit(parameterValue);
        }

        private int Limit(int value)
        {
            if (value > Max)
            {
                value = Max;
            }
            if (value < Min)
            {
                value = Min;
            }

            return value;
        }

        protected override Freezable CreateInstanceCore()
        {
            return new MinMaxIntConverter();
        }
    }

}
