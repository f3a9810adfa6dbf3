using System;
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
        /// The direction the instance faces (for a beam: across it, to its front side).
        /// </summary>
        public static XYZ GetFacingOrientation(this FamilyInstance fi)
        {
            return fi.FacingOrientation;
        }

        /// <summary>
        /// The element that hosts the instance; null when it has none.
        /// </summary>
        public static Element GetHost(this FamilyInstance fi)
        {
            return fi.Host;
        }

        /// <summary>
        /// The elements of the document whose host, as getHost finds it, is the instance.
        /// </summary>
        public static List<Element> GetHostedElements(this FamilyInstance fi, Func<Element, Element> getHost)
        {
            return new FilteredElementCollector(fi.Document).WhereElementIsNotElementType()
                .Where(e => e.Id != fi.Id && getHost(e)?.Id == fi.Id).ToList();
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
        /// The instances nested in the family instance, as a set; empty when it has none.
        /// </summary>
        public static ElementSet GetSubComponentsAsElementSet(this FamilyInstance instance)
        {
            var result = new ElementSet();
            foreach (ElementId id in instance.GetSubComponentIds())
            {
                Element element = instance.Document.GetElement(id);
                if (element != null)
                {
                    result.Insert(element);
                }
            }
            return result;
        }
    }
}
