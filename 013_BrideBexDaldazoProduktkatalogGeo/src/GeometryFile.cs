/*
 * Wraps a list of PRO3D entries; the Geoemtry property starts as an empty list rather than null.
 */
using System.Collections.Generic;
using BrideBex.Common.GeometryHandler;

namespace BrideBex.Daldazo.Produktkatalog.Geometry
{
    public class GeometryFile
    {
        public List<BrideBex.Common.GeometryHandler.PRO3D> Geoemtry { get; set; } = new List<BrideBex.Common.GeometryHandler.PRO3D>();
    }
}
