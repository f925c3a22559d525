/*
 * Lists the three states a ColoredValue can carry; SLAVE is its default.
 */
namespace BrideBex.Common.Model
{
    public enum ValueState
    {
        MASTER,
        SLAVE,
        UNKNOWN
    }
}
