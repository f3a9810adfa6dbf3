/*
 * Selection filter that accepts only horizontal frame members: the frame must find a horizontal
 * stud for the element's UniqueId, using the element's document for the lookup.
 */
using System;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class OnlyHorizontalFrameElementSelectionFilter : CachedFramesFilterWithExistsInFramePredicate
    {
        public OnlyHorizontalFrameElementSelectionFilter() : this(
        (frame, element) => frame.FindAnyHorizontalStudByBeamUid(element.UniqueId, element.Document) != null)
        { }

        public OnlyHorizontalFrameElementSelectionFilter(
            Func<TotalFrame, Element, bool> existInFrame) : base(existInFrame)
        { }
    }
}
