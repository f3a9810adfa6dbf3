/*
 * Selection filter that accepts a framing element only when its frame lists it as an external free
 * stud segment among the added external frame elements. The stud pre-check, host loading and
 * caching all come from the base class.
 */
using System;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class AddedExternalFreeFrameelementSelectionFilter : CachedFramesFilterWithExistsInFramePredicate
    {
        public AddedExternalFreeFrameelementSelectionFilter() : this(
        (frame, element) => frame.FindExternalFreeStudSegmentByBeamUid(element.UniqueId,
            frame.ExternalAdditionalFrameElements.AddedExternalFrameElements) != null)
        { }

        public AddedExternalFreeFrameelementSelectionFilter(Func<TotalFrame, Element, bool> existInFrame) : base(existInFrame)
        { }
    }
}
