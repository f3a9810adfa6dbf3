/*
 * Selection filter that accepts an element when any segment of its frame carries the element's
 * UniqueId as beam UID; the stud pre-check, host loading and caching are inherited.
 */
using System;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class ElementInFrameSelectionFilter : CachedFramesFilterWithExistsInFramePredicate
    {        
        public ElementInFrameSelectionFilter() : this(
            (frame, element) => frame.FindAnySegmentByBeamUid(element.UniqueId) != null)
        { }

        public ElementInFrameSelectionFilter(
            Func<TotalFrame, Element, bool> existInFrame) : base(existInFrame)
        { }
    }
}
