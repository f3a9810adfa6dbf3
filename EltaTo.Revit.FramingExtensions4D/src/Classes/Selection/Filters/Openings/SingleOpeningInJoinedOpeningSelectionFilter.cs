/*
 * Lets the user pick either a stud at the far left or right of a joined opening, or an opening
 * element whose host has a main frame, and later maps that pick back to its frame and opening.
 * Studs are tested by the base class with IsMostLeftOrRightVerticalElementOfJoinedOpening.
 * Openings go through an OpeningSelectionFilter that admits joined openings. Both paths fill the
 * frame cache keyed by host UniqueId, and GetSelectedOpeningAndFrame searches only that cache, so
 * it finds frames only for hosts that AllowElement has already seen.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters.Openings
{
    public class SingleOpeningInJoinedOpeningSelectionFilter : ElementHasOpeningInfoBase
    {
        /// <summary>
        /// DontAllowJoinedOpenings is false, so openings that belong to a joined opening can also
        /// be picked.
        /// </summary>
        private readonly OpeningSelectionFilter _openingFilter = new OpeningSelectionFilter(true) { DontAllowJoinedOpenings = false };

        public SingleOpeningInJoinedOpeningSelectionFilter() : base(IsMostLeftOrRightVerticalElementOfJoinedOpening)
        {

        }

        public override bool AllowElement(Element element)
        {
            if (base.AllowElement(element))
                return true;

            // so it's an element
            if (_openingFilter.AllowElement(element))
            {
                var host = element.GetHostObjectFromOpening();
                if (host != null)
                {
                    if (!IsInCache(host.UniqueId))
                    {
                        // Only the first frame whose configuration type is a main frame is cached
                        // for the host. When there is none, the host stays uncached and is queried
                        // again on the next check.
                        var totalFrame = host.GetTotalFramesFromElement().FirstOrDefault(
                            x => x.GetConfigurationType().IsMainFrame());
                        if (totalFrame is not null)
                            AddToCache(host.UniqueId, new List<TotalFrame>() { totalFrame });
                    }

                    
                    if (IsInCache(host.UniqueId))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// If the element is a far-left or far-right stud of a cached frame, openingUid is that
        /// stud's opening. Otherwise the element is treated as the opening itself and openingUid is
        /// its UniqueId, even when no frame is found and null is returned.
        /// </summary>
        public WallAndFrames GetSelectedOpeningAndFrame(Element selectedElement, out string openingUid)
        {
            TotalFrame frame = Cache.Values.SelectMany(x => x)
                .FirstOrDefault(x => IsMostLeftOrRightVerticalElementOfJoinedOpening(x, selectedElement));

            if (frame is null)
            {
                openingUid = selectedElement.UniqueId;
                frame = Cache.Values.SelectMany(x => x)
                    .FirstOrDefault(x => x.SearchOpening(selectedElement.UniqueId) != null);
            }
            else
            {
                IsMostLeftOrRightVerticalElementOfJoinedOpening(frame, selectedElement, out openingUid);
            }

            if (frame is not null)
            {
                // The result holds the frame host taken from the frame's common wall info and
                // exactly one frame, the one that matched.
                return new WallAndFrames(frame.CommonWallFrameInfo.GetFrameHost(selectedElement.Document))
                {
                    Frames = new List<TotalFrame>() { frame }
                };
            }

            return null;
        }

        private static bool IsMostLeftOrRightVerticalElementOfJoinedOpening(TotalFrame frame, Element element)
        {
            return IsMostLeftOrRightVerticalElementOfJoinedOpening(frame, element, out _);
        }

        private static bool IsMostLeftOrRightVerticalElementOfJoinedOpening(TotalFrame frame, Element element, out string openingUid)
        { 
            FrameOpening leftOpening = null, rightOpening = null;
            // The || short-circuits: when the trimmer search succeeds, the king-stud search is
            // skipped and rightOpening stays null. When both outputs are set, rightOpening's uid
            // wins because it is assigned last.
            bool result = SearchInOpeningUtils.SearchJoinedOpeningMostLeftRightTrimmerStuds(frame, element.UniqueId, out leftOpening) != null
                              ||
                              SearchInOpeningUtils.SearchKingStudsByBeamUid(frame, element.UniqueId, out rightOpening) != null;

            openingUid = null;
            if (leftOpening is not null) openingUid = leftOpening.OpeningInfo.OpeningUID;
            if (rightOpening is not null) openingUid = rightOpening.OpeningInfo.OpeningUID;

            return result;
        }
    }
}
