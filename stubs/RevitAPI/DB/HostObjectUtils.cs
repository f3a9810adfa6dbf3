// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.HostObjectUtils, references to the faces of walls, floors and roofs.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class HostObjectUtils
    {
        /// <summary>The faces of the host's solids that look up (a roof's slopes, a floor's top), each with its reference.</summary>
        public static IList<Reference> GetTopFaces(HostObject hostObject) =>
            (hostObject.Geometry?.OfType<Solid>().SelectMany(s => s.Faces.Cast<Face>()) ?? Enumerable.Empty<Face>())
            .Where(f => f.ComputeNormal(new UV(0, 0)).Z > 1.0e-9)
            .Select(f => f.Reference ?? (f.Reference = new Reference(hostObject)))
            .ToList();

        public static IList<Reference> GetBottomFaces(HostObject hostObject) => new List<Reference>();

        public static IList<Reference> GetSideFaces(HostObject hostObject, ShellLayerType shellLayerType) => new List<Reference>();
    }
}
