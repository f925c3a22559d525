/*
 * Converts numbers between two units of the Unit enum, as a WPF binding converter or inline as a
 * markup extension, since ProvideValue returns the instance itself. The From and To setters cache
 * each unit's UnitAttribute, whose Rate and Format Convert and ConvertBack then read.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;
using BrideBex.Common.Converters.Units;
using BrideBex.Common.Extensions.Enums;

namespace BrideBex.Common.Converters
{
    /// <summary>
    /// Converts double value into/from corresponding WPF binding.
    /// </summary>
    public class UnitConverter : MarkupExtension, IValueConverter
    {
        private UnitAttribute fromAttribute;
        private UnitAttribute toAttribute;

        private Unit from = Unit.MM;
        public Unit to = Unit.M;

        public UnitConverter()
        {
            // Runs the setters so the attribute caches are filled for the default units; without
            // this Convert would read null attributes.
            From = from;
            To = to;
        }

        public Unit From
        {
            get => from;
            set
            {
                from = value;
                fromAttribute = from.GetAttributeOfType<UnitAttribute>();
            }
        }
        public Unit To
        {
            get => to;
            set
            {
                to = value;
                toAttribute = to.GetAttributeOfType<UnitAttribute>();
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var newValue = 0d;

            // A null or unparsable value shows as 0 in the target format.
            if (double.TryParse(value?.ToString(), out double doubleValue))
            {
                newValue = doubleValue;
                // Multiply by the source rate, divide by the target's: 1500 in MM is 1500 * 1000 /
                // 1000000 = 1.5 in M, shown with To's format in the current culture, as 1.50 or
                // 1,50.
                newValue *= fromAttribute.Rate;
                newValue /= toAttribute.Rate;
            }

            return string.Format(toAttribute.Format, newValue);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var newValue = 0d;

            if (value == null)
            {
                value = string.Empty;
            }

            // Commas become dots and surplus dots are cut from the last one, so "1,2.3" becomes
            // "1.2".
            string dotString = value.ToString().Replace(',', '.');
            while (dotString.Count(t => t == '.') > 1)
            {
                //Remove last occurence of character '.'
                dotString = dotString.Remove(dotString.LastIndexOf('.'));
            }

            if (double.TryParse(dotString, NumberStyles.Any, CultureInfo.InvariantCulture, out newValue))
            {
                // Reverses Convert: 1.5 in M gives 1.5 * 1000000 / 1000 = 1500 in MM.
                newValue *= toAttribute.Rate;
                newValue /= fromAttribute.Rate;
                return newValue;
            }
            else
            {
                return Binding.DoNothing;
            }
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
