/*
 * Holds a list of PRO3D geometry objects, which starts empty rather than null.
 */
using BrideBex.Common.GeometryHandler;
using System.Collections.Generic;


namespace GalmeDex.Produktkatalog.Geometry
{
    public class GeometryFile
    {
        public List<PRO3D> Geoemtry { get; set; } = new List<PRO3D>();
    }
}
