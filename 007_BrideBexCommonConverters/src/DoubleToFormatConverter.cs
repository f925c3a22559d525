using BrideBex.Common.Converters.Helpers;
using System;
using System.Globalization;
using System.Windows.Data;

namespace BrideBex.Common.Converters
{
    /// <summary>
    /// Delegates formatting and parsing to a DoubleHelper that belongs to this converter instance.
    /// </summary>
    public class DoubleToFormatConverter : IValueConverter
    {
        /// <summary>
        /// Converts double value to string.
        /// </summary>
        /// <param name="value">Value double.</param>
        /// <param name="targetType">Target type - currently unused.</param>
        /// <param name="parameter">Parameter for conversion - currently unused.</param>
        /// <param name="culture">Culture settings for conversion.</param>
        /// <returns>String representation of double value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return doubleHelper.Convert(value, culture);
        }

        /// <summary>
        /// Converts string into double value.
        /// </summary>
        /// <param name="value">Input string value.</param>
        /// <param name="targetType">Target type - currently unused.</param>
        /// <param name="parameter">Parameter for conversion - currently unused.</param>
        /// <param name="culture">Culture settings for conversion.</param>
        /// <returns>Double value</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return doubleHelper.ConvertBack(value, culture);
        }

        /// <summary>
        /// Passing through keeps the helper's format and this converter's format the same.
        /// </summary>
        public string StringFormat
        {
            get => doubleHelper.StringFormat;
            set => doubleHelper.StringFormat = value;
        }

        #region Private 

        private DoubleHelper doubleHelper = new DoubleHelper();

        #endregion

    }
}
