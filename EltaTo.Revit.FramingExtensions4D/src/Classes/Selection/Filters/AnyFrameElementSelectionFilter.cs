/*
 * Selection filter that accepts an element once any frame of its host contains its UniqueId in any
 * form, as a segment or another element, with lookup and caching left to the base class.
 */
using System;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class AnyFrameElementSelectionFilter : CachedFramesFilterWithExistsInFramePredicate
    {
        public AnyFrameElementSelectionFilter() : this(
            (frame, element) => frame.ContainsElement(element.UniqueId))
        { }

        public AnyFrameElementSelectionFilter(
            Func<TotalFrame, Element, bool> existInFrame) : base(existInFrame)
        { }
    }
}
