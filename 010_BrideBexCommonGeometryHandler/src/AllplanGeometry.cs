/*
 * Describes one geometry element in up to three forms (a text stream with a center point, a
 * polyhedron, or a line) together with its Style and a Type string. Which form is filled depends
 * on the constructor or setters used, and the others keep their empty defaults. Geometry text can
 * also be kept as GZip-compressed UTF-8 bytes through SetGeometryString and read back with
 * GetGeometryString. Polyhedrons link faces to edges and edges to points by integer numbers.
 */
using System.Collections.Generic;
using System;
using System.Text;
using System.IO.Compression;
using System.IO;
using System.Linq;

namespace BrideBex.Common.GeometryHandler
{
    public class AllplanGeometry
    {
        /// <summary>
        /// Stays null until SetGeometryString runs, and GetGeometryString throws while it is null.
        /// </summary>
        public byte[] GeometryString { get; set; }
        public string GeoStream { get; set; } = "";
        public List<double> CenterPoint { get; set; } = new List<double>();
        public Point3D CenterPoint3D { get; set; } = new Point3D();
        public Style Style { get; set; } = new Style();
        public string Type { get; set; } = "";
        public PolyhedronData Poly { get; set; } = new PolyhedronData();
        public LineData Line { get; set; } = new LineData();

        public AllplanGeometry() { }

        /// <summary>
        /// Stores the given objects by reference without copying, while Poly and Line keep fresh
        /// empty defaults.
        /// </summary>
        public AllplanGeometry(string geoStream, List<double> centerPoint, Style style, string type)
        {
            GeoStream = geoStream;
            CenterPoint = centerPoint;
            Style = style;
            Type = type;
            
        }
        /// <summary>
        /// Keeps the passed poly by reference, so later edits to it show in this geometry;
        /// GeoStream stays empty and CenterPoint an empty list.
        /// </summary>
        public AllplanGeometry(PolyhedronData poly, Style style, string type)
        {
            Poly = poly;
            Style = style;
            Type = type;
        }


        /// <summary>
        /// Returns the same instance held in Poly, so changes to the result change this geometry.
        /// </summary>
        public PolyhedronData GetPoly()
        {
            return Poly;
        }
        public void SetPoly(PolyhedronData poly)
        {
            Poly = poly;
        }

        public void SetGeometryString(string geometry)
        {
            // Example: "ABC" becomes three UTF-8 bytes and then a full GZip stream with header and
            // footer, so short text grows rather than shrinks.
            GeometryString = Compress(Encoding.UTF8.GetBytes(geometry));
        }
        public string GetGeometryString()
        {
            return Encoding.UTF8.GetString(Decompress(GeometryString));
        }
        static byte[] Decompress(byte[] bytes)
        {
            using (var msi = new MemoryStream(bytes))
            using (var mso = new MemoryStream())
            {
                using (var gs = new GZipStream(msi, CompressionMode.Decompress))
                {
                    gs.CopyTo(mso);
                }

                return mso.ToArray();
            }
        }
        private byte[] Compress(byte[] bytes)
        {
            using (var msi = new MemoryStream())
            {
                using (var gs = new GZipStream(msi, CompressionLevel.Optimal))
                {
                    gs.Write(bytes, 0, bytes.Length);
                }

                // ToArray runs only after the GZipStream is disposed, because disposing writes the
                // final block and footer and reading msi earlier would give truncated data.
                // ToArray still works even though disposing gs also closed msi.
                return msi.ToArray();
            }
        }
    }

    public class LineData
    {
        public Point3D StartPoint { get; set; } = new Point3D(0,0,0);
        public Point3D EndPoint { get; set; } = new Point3D(0,0,0);

        public LineData()
        {
        }
    }

    public class PolyhedronData
    {
        public List<Point3D> Points { get; set; } = new List<Point3D>();
        public List<Edge> Edges { get; set; } = new List<Edge>();
        public List<Face> Faces { get; set; } = new List<Face>();

        public PolyhedronData(List<Point3D> points, List<Edge> edges, List<Face> faces)
        {
            Points = points;
            Edges = edges;
            Faces = faces;
        }

        public PolyhedronData()
        {
        }

        public List<Point3D> GetPoints()
        {
            return Points;
        }

        public List<Edge> GetEdges()
        {
            return Edges;
        }

        public List<Face> GetFaces()
        {
            return Faces;
        }
    }

    public class Edge
    {
        /// <summary>
        /// Nothing here checks that these numbers fall within a polyhedron's Points.
        /// </summary>
        public int vertice1 { get; set; }
        public int vertice2 { get; set; }

        public Edge(int vertice1, int vertice2)
        {
            this.vertice1 = vertice1;
            this.vertice2 = vertice2;
        }
    }

    public class Face
    {
        /// <summary>
        /// Edge numbers for the face, which are not checked against any Edges list.
        /// </summary>
        public List<int> Edges { get; set; } = new List<int>();
        public Face()
        {

        }
        public Face(List<int> edges)
        {
            Edges = edges;
        }
    }


}
