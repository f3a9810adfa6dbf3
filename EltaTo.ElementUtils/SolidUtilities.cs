using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    public static class SolidUtilities
    {
        /// <summary>
        /// Elements whose solids cut the element.
        /// </summary>
        public static List<Element> GetSolidCuttingElements(Element e)
        {
            return SolidSolidCutUtils.GetCuttingSolids(e).Select(id => e.Document.GetElement(id)).Where(x => x != null).ToList();
        }

        /// <summary>
        /// Family instances whose voids cut the element.
        /// </summary>
        public static List<Element> GetInstanceVoidCuttingElements(Element e)
        {
            return InstanceVoidCutUtils.GetCuttingVoidInstances(e).Select(id => e.Document.GetElement(id)).Where(x => x != null).ToList();
        }

        /// <summary>
        /// The solid encloses some volume.
        /// </summary>
        public static bool IsNonEmpty(this Solid solid)
        {
            return solid != null && solid.Volume > 1e-9;
        }
    }
}
