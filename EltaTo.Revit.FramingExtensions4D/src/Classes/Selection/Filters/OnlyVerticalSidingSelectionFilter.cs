/*
 * Selection filter for vertical noggings. An element must pass the stud filter, and is then
 * accepted if a cached frame satisfies the constructor's predicate. On a miss, the frames of its
 * framing host are loaded once and cached by host UniqueId. The frame holding the element then
 * gets the static ExistInFrame test.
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
    public class OnlyVerticalSidingSelectionFilter : CachedFramesFilter, ISelectionFilter
    {
        /// <summary>
        /// Default test: the frame finds a vertical nogging whose beam UID is the element's
        /// UniqueId.
        /// </summary>
        public static readonly Func<TotalFrame, Element, bool> ExistInFrame =
            (frame, element) =>
                frame.SearchVerticalNoggingsByBeamUid(element.UniqueId) != null;


        private readonly ISelectionFilter _frameStudFilter;

        public OnlyVerticalSidingSelectionFilter() : this(ExistInFrame)
        {
        }

        public OnlyVerticalSidingSelectionFilter(
            Func<TotalFrame, Element, bool> existInFrame) : base(existInFrame)
        {
            _frameStudFilter = new StudSelectionFilter();
        }


        public bool AllowElement(Element elem)
        {
            try
            {
                if (_frameStudFilter.AllowElement(elem))
                {
                    // Проверка, что элемент есть в кэше
                    if (CheckInCache(elem))
                    {
                        return true;
                    }

                    // Stud info is checked for null before the host lookup, so elements without it
                    // reach the false return without an exception.
                    var localHost = StudInfo.GetStudInfoFromElement(elem);

                    FramingHost host = null;
                    if (localHost != null)
                    {
                        host = localHost.GetFrameHost(elem.Document);
                    }

                    if (host != null)
                    {
                        // если фрейм хоста отсутствует в кеше, то добавим
                        if (!IsInCache(host.UniqueId))
                        {
                            // Hosts already cached are not reloaded, because CheckInCache has
                            // covered their frames.
                            var frames = host.GetTotalFramesFromElement();
                            if (frames != null)
                            {
                                AddToCache(host.UniqueId, frames);

                                // The first frame with any segment for the element is the one
                                // tested.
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

            // Any exception along the way is swallowed and gives false.
            return false;
        }

        /// <summary>
        /// Фильтр выборки ссылки
        /// </summary>
        public bool AllowReference(Reference reference, XYZ position)
        {
            // References are never selectable.
            return false;
        }
    }
}
