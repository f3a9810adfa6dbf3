using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Helpers for the assemblies made of a frame: its framing members together with the element
    /// that was framed.
    /// </summary>
    public static class FrameAssemblyUtils
    {
        /// <summary>
        /// The members that a frame is built on: walls, floors and roofs, the parts made of them,
        /// and trusses.
        /// </summary>
        public static List<Element> GetFrameHostFromMembers(IEnumerable<Element> members)
        {
            return members.Where(x => x is HostObject || x is Part || x is Truss).ToList();
        }
    }
}
