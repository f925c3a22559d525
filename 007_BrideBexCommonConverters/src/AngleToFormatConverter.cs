using System;
using System.Globalization;
using System.Windows.Data;

namespace BrideBex.Common.Converters
{
    /// <summary>
    /// Shows any angle as a value in the range 0 to below 360 and parses it back into the same
    /// range.
    /// </summary>
    public class AngleToFormatConverter : IValueConverter
    {
        /// <summary>
        /// Converts angle in 360 scale value to string in DEG° format.
        /// </summary>
        /// <param name="value">Input angle in 360 scale.</param>
        /// <param name="targetType">Target type - currently unused.</param>
        /// <param name="parameter">Parameter for conversion - currently unused.</param>
        /// <param name="culture">Culture settings for conversion.</param>
        /// <returns>String represantation of anlge in DEG°.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return "0.0";
            }

            // Commas become dots so both decimal separators parse the same way; unparsable input
            // shows as 0.
            if (!double.TryParse(value.ToString().Replace(",", "."), NumberStyles.Any, CultureInfo.InvariantCulture, out double angle))
            {
                angle = 0;
            }

            angle = CutToRange(angle);

            return string.Format(CultureInfo.InvariantCulture, @"{" + StringFormat + "}", angle);
        }

        /// <summary>
        /// Converts string, representing angle in DEG°, into angle in 360 scale.
        /// </summary>
        /// <param name="value">Input string value.</param>
        /// <param name="targetType">Target type - currently unused.</param>
        /// <param name="parameter">Parameter for conversion - currently unused.</param>
        /// <param name="culture">Culture settings for conversion.</param>
        /// <returns>Angle in 360 scale.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || string.IsNullOrEmpty(value as string))
            {
                return 0;
            }

            string text = value.ToString();

            // A lone minus sign is handed back unchanged so a user can start typing a negative
            // number.
            if (!string.IsNullOrEmpty(text) && text == "-")
            {
                return "-";
            }

            text = text.Replace(",", ".");
            // Unparsable text leaves the stored angle unchanged.
            if (!double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out double angle))
            {
                return Binding.DoNothing;
            }

            return CutToRange(angle);
        }

        private double CutToRange(double angle)
        {
            // Rounds first so values within 0.005 of a multiple of 360 wrap to 0, for example
            // -0.001 gives 0 rather than 360.
            double absAngle = Math.Abs(Math.Round(angle, 2)) % 360;

            // Negative angles count back from 360, for example -90 becomes 270 and -450 becomes
            // 270.
            if (angle >= 0 || absAngle == 0)
            {
                return absAngle;
            }
            else
            {
                return 360 - absAngle;
            }
        }

        /// <summary>
        /// Composite format item without braces; the braces are added when formatting.
        /// </summary>
        public string StringFormat { get; set; } = "0:0.00";
    }
}
