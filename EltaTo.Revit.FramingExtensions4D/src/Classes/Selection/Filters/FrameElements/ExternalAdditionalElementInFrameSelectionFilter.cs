/*
 * Selection filter that accepts elements which are beams of an external horizontal additional
 * element in a cached frame. GetAdditionalExternal performs the lookup, the default predicate
 * wraps it, and GetFrame applies the same predicate to find the owning frame.
 */
using System;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters.FrameElements
{
	public class ExternalAdditionalElementInFrameSelectionFilter : CachedFramesFilterWithExistsInFramePredicate
	{
        /// <summary>
        /// Returns the first external horizontal additional element whose profile-curve beam
        /// manager lists the element's UniqueId. It returns null when the frame, its manager or the
        /// horizontal list is null, or when nothing matches.
        /// </summary>
        public static AdditionalElementCreateData GetAdditionalExternal(TotalFrame frame, Element element)
        {
            if (frame == null) return null;
            var m = frame.AdditionalElementsManager;
            if (m == null) return null;
            var ls = m.GetAllHorizontal();
            if (ls == null) return null;
            return
                ls.Where(x =>
                    x.HorizontalAdditionalElementType.IsExternal() && x.CreatedSegment?.ProfileCurve?.FramingBeamsMngr != null)
                    .Where(x => x.CreatedSegment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(element.UniqueId)).FirstOrDefault();
        }

        public ExternalAdditionalElementInFrameSelectionFilter() : this(_existInFrame)
        {

        }
        public ExternalAdditionalElementInFrameSelectionFilter(Func<TotalFrame, Element, bool> existInFrame) : base(existInFrame)
        {

        }
        /// <summary>
        /// Being static readonly, it is initialized before the parameterless constructor passes it
        /// to the base.
        /// </summary>
        private static readonly Func<TotalFrame, Element, bool> _existInFrame = (frame, element) =>
        {
            return frame?.AdditionalElementsManager?.Horizontal != null && GetAdditionalExternal(frame,element) != null;
        };
        public TotalFrame GetFrame(Element element)
        {
            // Flattens the frames of every cache entry and returns the first one holding the
            // element, or null.
            return Cache.Values.SelectMany(x => x).Where(x => _existInFrame(x,element)).FirstOrDefault();
        }
    }
}
