/*
 * Picks the updater that builds an opening's top cripples. If the cripple manager's diagonal
 * placement flag is set, the standard updater from TopCrippleUpdater is returned. Otherwise a
 * TopCrippleUpdaterCustom is built from the opening's top cripple block, the shared overlay
 * manager and the shared alignment list, so its top lines are added to that list for the bottom
 * cripples.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Intersect;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top
{
    /// <summary>
    /// Chooses the top cripple updater for one opening.
    /// </summary>
    public static class TopCrippleUpdaterFactory
    {
        /// <summary>
        /// The trimmer type given to the custom updater is the first item of the left custom top
        /// trimmer definition, or null when any link in that chain is null.
        /// </summary>
        public static ITopCrippleUpdater Create(
            WallFramingManager frameManager,
            FrameOpening fOpening, IProfileIntersectionProvider intersectManager, FamilySymbol topCrippleSymbol,
            SharedSegmentAndHeader openingHeader, CrippleStudManager topCrippleStudsManager,
            string openingUid, double topOffset, bool useVerticalSegments,
            List<VerticalFrameSegment> verticalSegments)
        {
            // With diagonal placement, the standard updater is used, and topCrippleSymbol applies
            // only there.
            if (topCrippleStudsManager.DiagonalPlacingCripple)
            {
                // The uid, offset and vertical segment arguments are not passed on this path.
                return TopCrippleUpdater.GetTopCrippleUpdater(frameManager.FrameHost, frameManager.Frame, fOpening,
                    intersectManager, frameManager.FrameHostLevel, topCrippleSymbol, openingHeader, topCrippleStudsManager);
            }

            // The shared alignment list is passed so that the top lines accumulate for the bottom
            // cripples.
            return new TopCrippleUpdaterCustom(
                    frameManager,
                    OpeningUpdater.OverlayManagerSingelton, fOpening, intersectManager,
                    openingHeader, topCrippleStudsManager,
                    openingUid, topOffset, fOpening.OpeningSettings.TopCrippleBlock.CustomConnection,
                    verticalSegments,
                    useVerticalSegments, OpeningUpdater._topCripplesFroBottomCrippleAllign,
                    fOpening?.OpeningSettings?.CustomTopTrimmerType?.Left?.Definition?.Items?.FirstOrDefault()
                        ?.TypeDefinition);
        }
    }
}
