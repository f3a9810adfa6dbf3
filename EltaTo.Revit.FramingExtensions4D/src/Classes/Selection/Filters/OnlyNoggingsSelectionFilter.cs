/*
 * Selection filter for noggings. When built with a target frame, it tests only that frame and
 * skips the cache. When built without one, it checks cached frames first and loads the frames of
 * the element's framing host on a miss. It requires only stud info, not the stud filter.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class OnlyNoggingsSelectionFilter : CachedFramesFilter, ISelectionFilter
    {
        private readonly TotalFrame _neededFrame;

        /// <summary>
        /// Chains to the parameterless constructor for the nogging predicate, then fixes the frame.
        /// </summary>
        public OnlyNoggingsSelectionFilter(TotalFrame neededFrame) : this()
        {
            _neededFrame = neededFrame;
        }

        public OnlyNoggingsSelectionFilter() : base((frame, element) =>
            frame.FindNoggingsByBeamUid(element.UniqueId) != null)
        {
        }


        public bool AllowElement(Element elem)
        {
            try
            {
                var studInfo = StudInfo.GetStudInfoFromElement(elem);
                if (studInfo != null)
                {
                    // A fixed frame decides alone, so noggings of other frames are rejected.
                    if (_neededFrame != null)
                    {
                        return _neededFrame.FindNoggingsByBeamUid(elem.UniqueId) != null;
                    }


                    // Проверка, что элемент есть в кэше
                    if (CheckInCache(elem))
                    {
                        return true;
                    }


                    var host = studInfo.GetFrameHost(elem.Document);

                    if (host != null)
                    {
                        // если фрейм хоста отсутствует в кеше, то добавим
                        if (!IsInCache(host.UniqueId))
                        {
                            // A cached host means CheckInCache already scanned its frames without
                            // success, so the element is rejected.
                            var frames = host.GetTotalFramesFromElement();
                            if (frames != null)
                            {
                                AddToCache(host.UniqueId, frames);

                                // The frame holding any segment for the element is tested for
                                // noggings directly.
                                var frame = frames.FirstOrDefault(x => x.FindAnySegmentByBeamUid(elem.UniqueId, out _) != null);
                                if (frame != null)
                                {
                                    return frame.FindNoggingsByBeamUid(elem.UniqueId) != null;
                                }
                            }
                        }
                    }
                }
            }
            catch { }
            // Missing stud info, a missing host and any swallowed exception all end here.
            return false;
        }

        /// <summary>
        /// Фильтр выборки ссылки
        /// </summary>
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
