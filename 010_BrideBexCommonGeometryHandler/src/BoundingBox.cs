using System.Collections.Generic;

namespace BrideBex.Common.GeometryHandler
{
    /// <summary>
    /// Built from [min, max], each holding x, y and z; any other shape leaves both corners at the
    /// origin.
    /// </summary>
    public class BoundingBox
    {
        public Point3D Min { get; set; } = new Point3D();
        public Point3D Max { get; set; } = new Point3D();

        public BoundingBox()
        {
        }

        public BoundingBox(List<List<double>> bb)
        {
            if (bb == null || bb.Count != 2 || bb[0].Count != 3 || bb[1].Count != 3) return;
            Min = new Point3D(bb[0]);
            Max = new Point3D(bb[1]);
        }
    }
}
