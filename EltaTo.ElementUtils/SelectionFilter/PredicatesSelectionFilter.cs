using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace EltaTo.ElementUtils.SelectionFilter
{
    /// <summary>
    /// Allows an element that every predicate accepts. The predicates are asked in their order and
    /// the first refusal stops, so a later predicate may rely on the earlier ones (a cast after a
    /// category test); a predicate that throws refuses. References are not picked.
    /// </summary>
    public class PredicatesSelectionFilter : ISelectionFilter
    {
        private readonly List<Predicate<Element>> _predicates;

        public PredicatesSelectionFilter(IEnumerable<Predicate<Element>> predicates)
        {
            _predicates = predicates?.ToList() ?? new List<Predicate<Element>>();
        }

        public PredicatesSelectionFilter(params Predicate<Element>[] predicates)
            : this((IEnumerable<Predicate<Element>>)predicates)
        {
        }

        public bool AllowElement(Element element)
        {
            if (element == null)
                return false;
            try
            {
                return _predicates.All(predicate => predicate(element));
            }
            catch
            {
                return false;
            }
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
