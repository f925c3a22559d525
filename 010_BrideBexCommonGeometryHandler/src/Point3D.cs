using System.Collections.Generic;

namespace BrideBex.Common.GeometryHandler
{
    public class Point3D
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public Point3D()
        {
        }

        public Point3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Takes x, y and z from the first three values.
        /// </summary>
        public Point3D(List<double> coordinates) : this(coordinates[0], coordinates[1], coordinates[2])
        {
        }
    }
}
