using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils.Extensions
{
    public static class ElementExtensions
    {
        /// <summary>
        /// The family instances hosted by the element; with includeNested also the instances
        /// nested in those.
        /// </summary>
        public static List<Element> GetHostedElements(this Element e, bool includeNested)
        {
            var hosted = new List<Element>();

            foreach (var fi in FamilyInstancesOf(e.Document).Where(x => x.Host != null && x.Host.Id == e.Id))
            {
                hosted.Add(fi);
                if (includeNested)
                    hosted.AddRange(fi.GetSubComponents());
            }

            return hosted;
        }

        /// <summary>
        /// The detail is hosted by the element or nested in it.
        /// </summary>
        public static bool IsHostedOrNested(this Element e, Element detail)
        {
            return detail is FamilyInstance fi
                && ((fi.Host != null && fi.Host.Id == e.Id) || (fi.SuperComponent != null && fi.SuperComponent.Id == e.Id));
        }

        /// <summary>
        /// The detail is nested in the instance.
        /// </summary>
        public static bool IsSubcomponent(this FamilyInstance fi, Element detail)
        {
            return detail is FamilyInstance d && d.SuperComponent != null && d.SuperComponent.Id == fi.Id;
        }

        /// <summary>
        /// The other element cuts the element, with its voids or its solid.
        /// </summary>
        public static bool IsCutting(this Element e, Element cutting)
        {
            return InstanceVoidCutUtils.GetCuttingVoidInstances(e).Contains(cutting.Id)
                || SolidSolidCutUtils.GetCuttingSolids(e).Contains(cutting.Id);
        }

        /// <summary>
        /// Id value of the element's host; -1 for an element without one.
        /// </summary>
        public static long HostId(this Element e)
        {
            return (e as FamilyInstance)?.Host?.Id.Value ?? -1;
        }

        /// <summary>
        /// The point where the detail connects: its placement point.
        /// </summary>
        public static XYZ GetLocationPointByConnector(this FamilyInstance fi)
        {
            return (fi.Location as LocationPoint)?.Point;
        }

        /// <summary>
        /// The direction the detail faces: its facing orientation, or its hand orientation when
        /// that is missing.
        /// </summary>
        public static XYZ GetDetailNormalByPriority(this FamilyInstance fi)
        {
            if (fi.FacingOrientation != null && !fi.FacingOrientation.IsZeroLength())
                return fi.FacingOrientation.Normalize();

            return fi.HandOrientation?.Normalize();
        }

        private static IEnumerable<FamilyInstance> FamilyInstancesOf(Document doc)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>();
        }
    }
}
