/*
 * Accepts parts whose host passes a frame-type predicate and that carry frame information, either
 * on themselves or, when extractPartParent is true, on their part parent. The constructor gathers
 * these tests, plus an optional list of excluded ids, into a PredicatesSelectionFilter, which it
 * sets as the nested Filter. The frame-type predicate starts as the global valid-frame-host
 * predicate and can be replaced later through SetFrameTypePredicate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.PartUtilities;
using EltaTo.ElementUtils.SelectionFilter;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using EltaTo.Utilities.Extensions;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class FramedPartSelectionFilter : NestedSelectionFilter
    {
        /// <summary>
        /// The lambda reads this field at each evaluation rather than capturing it at construction.
        /// A later SetFrameTypePredicate call therefore changes the result of the filter that is
        /// already built.
        /// </summary>
        private Predicate<Element> _frameTypePredicate = GLOBAL_STATE.IsValidFrameHostPredicate();

        public FramedPartSelectionFilter(bool extractPartParent = false,
            IEnumerable<ElementId> excludeIDs = null)
        {
            Predicate<Element> predicate = TotalFrameUtils.HasFrameInfo;
            if (extractPartParent)
                predicate = TotalFrameUtils.HasPartParentHasFrameInfo;

            var predicates = new List<Predicate<Element>>
            {
                e => e.IsElementOfCategory(BuiltInCategory.OST_Parts),
                predicate,
                e => _frameTypePredicate((e as Part).GetPartsHost())
            };

            // A null excludeIDs adds no test. Otherwise the sequence is scanned with Any for every
            // element checked.
            if (excludeIDs is not null)
                predicates.Add(e => !excludeIDs.Any(x => x == e.Id));

            Filter = new PredicatesSelectionFilter(predicates);
        }

        /// <summary>
        /// you can set your frame type with this predicate (f.eg. type is big joist or small joist)
        /// default is any type of frame
        /// </summary>
        /// <param name="frameTypePredicate"></param>
        /// <returns></returns>
        public FramedPartSelectionFilter SetFrameTypePredicate(Predicate<Element> frameTypePredicate)
        {
            this._frameTypePredicate = frameTypePredicate;
            return this;
        }
    }
}
