/*
 * Shared element filter for the frame selection filters built from a predicate. An element that
 * passes the stud filter is accepted at once if any cached frame satisfies the predicate.
 * Otherwise the frames of its framing host are loaded and cached, and the frame containing the
 * element is tested with the same predicate. AllowElement is virtual, so subclasses can replace
 * the whole path.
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
    public class CachedFramesFilterWithExistsInFramePredicate : CachedFramesFilter, ISelectionFilter
    {
        private readonly ISelectionFilter _frameStudFilter;
        
        public CachedFramesFilterWithExistsInFramePredicate(
            Func<TotalFrame, Element, bool> existInFrame) : base(existInFrame)
        {
            _frameStudFilter = new StudSelectionFilter();
        }

        public virtual bool AllowElement(Element elem)
        {
            try
            {
                // Elements the stud filter rejects never reach the cache.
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
                            // Only an uncached host is loaded. When the host is cached, the scan
                            // above already covered its frames, so the element is rejected.
                            var frames = host.GetTotalFramesFromElement();
                            if (frames != null)
                            {
                                AddToCache(host.UniqueId, frames);
                                // The element's own frame is found first, by any segment or
                                // element it holds (added and copied ones too). The narrower
                                // predicate then decides.
                                var frame = frames.FirstOrDefault(x => x.ContainsElement(elem.UniqueId));
                                if (frame != null)
                                {
                                    // Calls the base ExistInFrame, which runs the predicate passed
                                    // to the constructor.
                                    return ExistInFrame(frame, elem);
                                }
                            }
                        }
                    }
                }
            }
            catch { }

            // Reached on every miss and after any swallowed exception.
            return false;
        }

        /// <summary>
        /// Фильтр выборки ссылки
        /// </summary>
        public bool AllowReference(Reference reference, XYZ position)
        {
            // References are always rejected.
            return false;
        }
    }
}
