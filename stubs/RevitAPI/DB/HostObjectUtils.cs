// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.HostObjectUtils, references to the faces of walls, floors and roofs.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public static class HostObjectUtils
    {
        /// <summary>The stand-in keeps no host faces: no references.</summary>
        public static IList<Reference> GetTopFaces(HostObject hostObject) => new List<Reference>();

        public static IList<Reference> GetBottomFaces(HostObject hostObject) => new List<Reference>();

        public static IList<Reference> GetSideFaces(HostObject hostObject, ShellLayerType shellLayerType) => new List<Reference>();
    }
}
