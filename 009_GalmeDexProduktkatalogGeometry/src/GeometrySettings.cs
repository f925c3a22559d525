/*
 * Groups the placement-mode choices with the insertion settings, and creates both when the object
 * is constructed.
 */
using System.Collections.Generic;
namespace GalmeDex.Produktkatalog.Geometry
{
    public class GeometrySettings
    {

        /// <summary>
        /// Defaults to three modes, leaving out NONE and TWO_LINES_PLACEMENT.
        /// </summary>
        public List<PlacementLogicType> PlacementLogic { get; set; } = new List<PlacementLogicType>() { PlacementLogicType.SINGLE_CLICK_PLACE, PlacementLogicType.SINGLE_LINE_PLACE, PlacementLogicType.MULTIPLE_LINE_PLACE };
        public InsertionSettings Insertion { get; set; } = new InsertionSettings();

    }
    public class InsertionSettings
    {
        public List<List<double>> BoundingBox { get; set; } = new List<List<double>>();
        /// <summary>
        /// Default and AvaliblePoints have no initialiser, so they stay null until assigned, unlike
        /// BoundingBox, which starts empty.
        /// </summary>
        public List<int> Default { get; set; }
        public List<List<int>> AvaliblePoints { get; set; }
    }
}
