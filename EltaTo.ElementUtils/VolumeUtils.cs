using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    public static class VolumeUtils
    {
        /// <summary>
        /// The volume of all the element's solids, in internal units.
        /// </summary>
        public static double GetElementVolume(Element element)
        {
            return element.GetElementSolids().Sum(s => s.Volume);
        }

        /// <summary>
        /// True when the element's solids hold some volume.
        /// </summary>
        public static bool IsNonZeroVolume(Element element)
        {
            return ElementSolidsExtensions.IsNonZeroVolume(element);
        }

        /// <summary>
        /// The volume of all the element's solids, in internal units.
        /// </summary>
        public static double GetVolume(this Element element)
        {
            return GetElementVolume(element);
        }
    }
}
