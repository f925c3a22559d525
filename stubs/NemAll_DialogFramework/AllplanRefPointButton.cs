// Stand-in for the CAD host's dialog framework (NemAll_DialogFramework), which is not rebuilt here:
// only the members that the palettes call.
namespace AllplanWpfControls.AllplanRefPointButton
{
    /// <summary>
    /// The 3x3 reference points, numbered 1 to 9 row by row from the top left.
    /// </summary>
    public enum RefPoint_Position
    {
        LeftTop = 1,
        CenterTop = 2,
        RightTop = 3,
        LeftCenter = 4,
        Center = 5,
        RightCenter = 6,
        LeftBottom = 7,
        CenterBottom = 8,
        RightBottom = 9,
    }

    public enum RefPoint_Type
    {
        None,
        FixPoint,
        AllPoints,
    }
}
