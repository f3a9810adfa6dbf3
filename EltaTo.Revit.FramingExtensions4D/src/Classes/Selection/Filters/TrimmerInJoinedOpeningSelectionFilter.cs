/*
 * Accepts studs that the trimmer search finds in a frame of their host, and keeps every frame of
 * each host it loads. AllowElement fills the cache, keyed by host UniqueId, on demand.
 * GetFromCache then walks that cache and returns the host with the single frame that holds the
 * picked trimmer, along with the joined opening found for it. It therefore sees only hosts that
 * AllowElement has already loaded.
 */
using System;
using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.ElementUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using EltaTo.Utilities.Extensions;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class TrimmerInJoinedOpeningSelectionFilter
        : CachedFramesFilter, ISelectionFilter
    {
        public TrimmerInJoinedOpeningSelectionFilter()
                :base(existInFrame: (frame, element) => {
                    return SearchInOpeningUtils.SearchTrimmerStuds(frame, element.UniqueId, isVertical : true,
                        joinedOpeningMostLeftOrRight:false) != null;
                })
        {
        }


        public bool AllowElement(Element element)
        {
            if (element != null)
            {
                if (element.Category == null)
                    return false;

                if (!GLOBAL_PARAMETERS.allowedCategoriesInt.Contains(element.Category.Id.IntOrLong())) return false;

                if (element is FamilyInstance)
                {
                    FamilyInstance stud = element as FamilyInstance;
                    try
                    {
                        var stInfo = StudInfo.GetStudInfoFromElement(stud);
                        if (!string.IsNullOrWhiteSpace(stInfo?.OpeningUID))
                        {
                            // A cache match answers at once. A host is loaded only when it is not
                            // cached yet, and a null frame list leaves it uncached, so it is tried
                            // again on the next check.
                            if (CheckInCache(element))
                                return true;

                            var host = stInfo.GetFrameHost(element.Document);
                            if (host != null && !IsInCache(host.UniqueId))
                            {
                                var frames = host.GetTotalFramesFromElement();
                                if (frames != null)
                                {
                                    AddToCache(host.UniqueId, frames);
                                    if (CheckInCache(element))
                                        return true;
                                }
                            }
                        }
                    }
                    catch { }

                    return false;
                }

                return false;
            }
            return false;
        }

        /// <summary>
        /// this function has the least performance because it's for outert cases that it's not for the main algorithm.
        /// thus it is accepted
        /// </summary>
        public WallAndFrames GetFromCache(Element elem, out FrameOpening joinedOpening)
        {
            joinedOpening = null;
            try
            {
                // Frames are scanned host by host, and the first frame whose trimmer search finds
                // the element wins. The host is then fetched from the document by its cached key.
                foreach (var keyValuePair in Cache)
                {
                    foreach (var totalFrame in keyValuePair.Value)
                    {
                        var trStuds =
                          totalFrame.SearchTrimmerStuds(elem.UniqueId, out joinedOpening, isVertical:true, joinedOpeningMostLeftOrRight: false);
                        if (trStuds != null)
                        {
                            var wallAndFrames = new WallAndFrames(new FramingHost(CollectorUtils.GetElement(elem.Document, keyValuePair.Key)));
                            wallAndFrames.AddFrame(totalFrame);
                            return wallAndFrames;
                        }
                    }
                }
            }
            catch { }
            return null;
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }
}
