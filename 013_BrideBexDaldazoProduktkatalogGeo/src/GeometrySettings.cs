/*
 * Groups geometry placement and insertion options: a list of allowed placement modes, three by
 * default, plus insertion data made of default, point and bounding-box lists.
 */
using System.Collections.Generic;

namespace BrideBex.Daldazo.Produktkatalog.Geometry
{
    public class GeometrySettings
    {
        /// <summary>
        /// NONE and TWO_LINES_PLACEMENT are left out of the defaults.
        /// </summary>
        public List<PlacementLogicType> PlacementLogic { get; set; } = new List<PlacementLogicType>()
        {
            PlacementLogicType.SINGLE_CLICK_PLACE,
            PlacementLogicType.SINGLE_LINE_PLACE,
            PlacementLogicType.MULTIPLE_LINE_PLACE
        };

        public InsertionSettings Insertion { get; set; } = new InsertionSettings();

    }

    public enum PlacementLogicType
    {
        /// <summary>
        /// Value zero, so an unset PlacementLogicType reads as NONE.
        /// </summary>
        NONE = 0,
        SINGLE_CLICK_PLACE = 1,
        SINGLE_LINE_PLACE = 2,
        MULTIPLE_LINE_PLACE = 3,
        TWO_LINES_PLACEMENT = 4
    }

    public class InsertionSettings
    {
        /// <summary>
        /// Default and AvaliblePoints have no initializer and stay null until set, unlike
        /// BoundingBox.
        /// </summary>
        public List<int> Default { get; set; }
        public List<List<int>> AvaliblePoints { get; set; }
        public List<List<double>> BoundingBox { get; set; } = new List<List<double>>();
    }
}
