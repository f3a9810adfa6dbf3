/*
 * Selection filter for bracing members. An element must pass the stud filter, and is then accepted
 * if a cached frame holds it as a bracing segment. Otherwise its host's frames are loaded once,
 * cached under the host UniqueId, and the frame holding the element is tested. ExistInBraceGroup
 * is a second ready-made test that callers can pass to the constructor.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class BraceSelectionFilter : CachedFramesFilter, ISelectionFilter
    {
        public static readonly Func<TotalFrame, Element, bool> ExistInFrame =
            (frame, element) =>
                frame.FindBracingSegmentByBeamUid(element.UniqueId) != null;

        /// <summary>
        /// The same test for the members of the frame's brace groups.
        /// </summary>
        public static readonly Func<TotalFrame, Element, bool> ExistInBraceGroup =
            (frame, element) =>
                frame.FindBracingGroupSegmentByBeamUid(element.UniqueId) != null;

        private readonly ISelectionFilter _frameStudFilter;

        public BraceSelectionFilter()
            :this( ExistInFrame  )
        {           
        }

        public BraceSelectionFilter(
            Func<TotalFrame, Element, bool> existInFrame) : base(existInFrame)
        {
            _frameStudFilter = new StudSelectionFilter();
        }

        public bool AllowElement(Element elem)
        {
            try
            {
                // Only elements the stud filter accepts go further; everything else is rejected
                // without touching the cache.
                if (_frameStudFilter.AllowElement(elem))
                {
                    // Проверка, что элемент есть в кэше
                    if (CheckInCache(elem))
                    {
                        return true;
                    }

                    var host = StudInfo.GetStudInfoFromElement(elem).GetFrameHost(elem.Document);

                    if (host != null)
                    {
                        // если фрейм хоста отсутствует в кеше, то добавим
                        if (!IsInCache(host.UniqueId))
                        {
                            // When the host is already cached, CheckInCache has just scanned its
                            // frames without success, so the element is rejected without a reload.
                            var frames = host.GetTotalFramesFromElement();
                            if (frames != null)
                            {
                                AddToCache(host.UniqueId, frames);

                                // The first frame with any segment for the element's UniqueId is
                                // picked, and the static ExistInFrame brace test then decides for
                                // it.
                                var frame = frames.FirstOrDefault(x => x.FindAnySegmentByBeamUid(elem.UniqueId, out _) != null);
                                if (frame != null)
                                {
                                    return ExistInFrame(frame, elem);
                                }
                            }
                        }
                    }
                }
            }
            catch { }
            // Any exception thrown on the way is swallowed and also yields false.
            return false;
        }

        /// <summary>
        /// Фильтр выборки ссылки
        /// </summary>
        public bool AllowReference(Reference reference, XYZ position)
        {
            // References are never selectable; only whole elements pass.
            return false;
        }
    }
}
