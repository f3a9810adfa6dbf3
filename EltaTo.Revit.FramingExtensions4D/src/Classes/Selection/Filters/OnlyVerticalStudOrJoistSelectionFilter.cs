/*
 * Selection filter that accepts vertical studs and bottom or top cripple studs of the element's
 * frame. The three searches run in that order and stop at the first hit, with caching and host
 * loading inherited.
 */
using System;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class OnlyVerticalStudOrJoistSelectionFilter : CachedFramesFilterWithExistsInFramePredicate
    {
        public OnlyVerticalStudOrJoistSelectionFilter() : this(
            (frame, element) =>
                frame.SearchVerticalStud(element.UniqueId) != null
                || frame.SearchBottomCrippleStuds(element.UniqueId) != null
                || frame.SearchTopCrippleStuds(element.UniqueId) != null)
        { }

        public OnlyVerticalStudOrJoistSelectionFilter(
            Func<TotalFrame, Element, bool> existInFrame) : base(existInFrame)
        { }
    }
}
