/*
 * Wraps an integer ColoredValue whose stored value is the given number scaled by 1000.
 */
using System.Windows.Media;

namespace BrideBex.Common.Model
{
    public class ColoredValue : ColoredValue<int>
    {
        public ColoredValue(SolidColorBrush backgroundColor, ValueState defaultState = ValueState.SLAVE)
            : base(0,backgroundColor, defaultState)
        {
        }

        /// <summary>
        /// The default value is multiplied by 1000, so 5 is stored as 5000; the other constructor
        /// starts from 0.
        /// </summary>
        public ColoredValue(int defaultValue, SolidColorBrush backgroundColor, ValueState defaultState = ValueState.SLAVE)
            : base(defaultValue*1000, backgroundColor, defaultState)
        {
        }
    }
}
