/*
 * Formats numbers for display with a fixed de-CH culture and parses typed text back into doubles,
 * turning comma or dot separators into a dot before an invariant-culture parse. The converters in
 * this document each own one instance and forward their StringFormat to it.
 */
using System;
using System.Globalization;
using System.Linq;

namespace BrideBex.Common.Converters.Helpers
{
    public class DoubleHelper
    {
        public string StringFormat { get; set; } = "0:0.00";

        public object Convert(object value, CultureInfo culture = null)
        {
            return string.Format(swissCulture, @"{" + StringFormat + "}", value);
        }

        public object ConvertBack(object value, CultureInfo culture)
        {
            string result = value.ToString();

            if (string.IsNullOrEmpty(result))
                return 0d;

            if (result == "-")
                return '-';

            // Two or more dots cut the text at the last dot, then the same for commas, which then
            // become dots: "1.2.3" becomes "1.2" and "1,5" becomes "1.5".
            result = SplitAtString(result, '.');
            result = SplitAtString(result, ',');

            if (ParseDouble(result, swissCulture) is (true, double returnValue))
                return returnValue;

            return 0d;
        }

        private string SplitAtString(string value, char split)
        {
            if (value.Count(c => c == split) > 1)
            {
                value = value.Remove(value.LastIndexOf(split));
            }
            if (split != '.')
            {
                value = value.Replace(split, '.');
            }

            return value;
        }

        private (bool, double) ParseDouble(string value, CultureInfo culture)
        {
            return (double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out double result), result);
        }

        #region Private

        private static CultureInfo swissCulture = new CultureInfo("de-CH");

        #endregion

    }
}
