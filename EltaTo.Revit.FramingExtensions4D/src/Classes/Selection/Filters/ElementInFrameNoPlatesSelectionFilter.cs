/*
 * Selection filter for frame members other than plates. The element must be a segment of its
 * frame, and its stud type there must not be a top or bottom plate. Caching and host loading come
 * from the base class.
 */
using System;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class ElementInFrameNoPlatesSelectionFilter : CachedFramesFilterWithExistsInFramePredicate
    {
        public ElementInFrameNoPlatesSelectionFilter() : this(
            (frame, element) =>
                frame.FindAnySegmentByBeamUid(element.UniqueId) != null
                && !frame.GetStudTypeOfElement(element).IsTopOrBottomPlate())
        { }

        public ElementInFrameNoPlatesSelectionFilter(Func<TotalFrame, Element, bool> existInFrame) : base(existInFrame)
        { }
    }
}
