using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    public static class FamilyInstanceExtensions
    {
        /// <summary>
        /// The family instances nested in the instance.
        /// </summary>
        public static List<Element> GetSubComponents(this FamilyInstance fi)
        {
            return fi.GetSubComponentIds().Select(id => fi.Document.GetElement(id)).Where(x => x != null).ToList();
        }

        /// <summary>
        /// Each element in place of the innermost instances nested in it, at any depth; an element
        /// with nothing nested in it stands for itself.
        /// </summary>
        public static IEnumerable<Element> GetAllLowestLevelSubcomonents(this List<Element> elements)
        {
            foreach (Element element in elements)
            {
                List<Element> nested = (element as FamilyInstance)?.GetSubComponents();
                if (nested == null || nested.Count == 0)
                {
                    yield return element;
                    continue;
                }
                foreach (Element lowest in nested.GetAllLowestLevelSubcomonents())
                {
                    yield return lowest;
                }
            }
        }

        /// <summary>
        /// The direction the instance faces (for a beam: across it, to its front side).
        /// </summary>
        public static XYZ GetFacingOrientation(this FamilyInstance fi)
        {
            return fi.FacingOrientation;
        }
    }
}
