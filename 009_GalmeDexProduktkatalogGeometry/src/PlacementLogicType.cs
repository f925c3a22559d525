/*
 * Lists the placement modes; NONE comes first, so it is the enum's default value.
 */
namespace GalmeDex.Produktkatalog.Geometry
{
    public enum PlacementLogicType
    {
        NONE,
        SINGLE_CLICK_PLACE,
        SINGLE_LINE_PLACE,
        MULTIPLE_LINE_PLACE,
        TWO_LINES_PLACEMENT
    }
}
