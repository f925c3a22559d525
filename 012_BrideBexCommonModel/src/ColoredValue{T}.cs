/*
 * Fixes the state type of the two-parameter ColoredValue base to ValueState, with SLAVE as the
 * default state.
 */
using System.Windows.Media;

namespace BrideBex.Common.Model
{
    public class ColoredValue<T> : ColoredValue<T, ValueState>
    {
        public ColoredValue(T defaultValue, SolidColorBrush backgroundColor, ValueState defaultState = ValueState.SLAVE)
            : base(defaultValue, backgroundColor, defaultState)
        {
        }
    }
}
