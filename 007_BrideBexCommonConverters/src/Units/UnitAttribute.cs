/*
 * Each Unit value carries a display format and a rate; UnitConverter multiplies by the source rate
 * and divides by the target rate, so only ratios between rates matter.
 */
using System;

namespace BrideBex.Common.Converters.Units
{


    /// <summary>
    /// Possible units with conversion rates and default format for visual representation.
    /// </summary>
    public enum Unit
    {
        [UnitAttribute(@"{0:0.00}", 1)]
        UM,
        [UnitAttribute(@"{0:0.00}", 1000)]
        MM,
        [UnitAttribute(@"{0:0.00}", 10000)]
        CM,
        [UnitAttribute(@"{0:0.00}", 100000)]
        DM,
        [UnitAttribute(@"{0:0.00}", 1000000)]
        M,
        [UnitAttribute(@"{0:0.00}", 1000000000)]
        KM,
        /// <summary>
        /// DEGREE is shown with no decimals, unlike the other entries.
        /// </summary>
        [UnitAttribute(@"{0:0}", 360)]
        DEGREE,
    }

    public class UnitAttribute : Attribute
    {
        public string Format { get; set; }
        public double Rate { get; set; }

        public UnitAttribute(string format, double rate)
        {
            Format = format;
            Rate = rate;
        }
    }
}
