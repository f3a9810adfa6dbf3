/*
 * Performs a shortened update of the framing around one opening and runs a fixed order of steps.
 * First, opening changes are collected and this opening's info is refreshed. Next,
 * OpeningUpdater.UpdateOpenings rebuilds the opening. Then come the post-steps: clashing cripples
 * and supports are deleted, and support-nogging top cripples, header and sill extension, start/end
 * data, numbering and slope data are updated. After that come regeneration and formula filling,
 * followed by layer widths, coping and framing marks. The user's cancel request is checked between
 * the later stages.
 */
using System.Collections.Generic;
using System.Linq;
using EltaTo.ElementUtils;
using EltaTo.ProgressBar;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;

using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FrameIntersections;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Bottom;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Extend;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.AdditionalOpeningUpdaters
{
    public class SingleOpeningShortUpdater
    {
        private readonly FramingUpdater _updater;
        private readonly WallFramingManager _framingManager;
        public SingleOpeningShortUpdater(FramingUpdater updater)
        {
            _updater = updater;
            // The framing manager is read from the updater, so both fields refer to the same
            // manager.
            _framingManager = updater._frameManager;
        }

        /// <summary>
        /// Returns Failed when UpdateOpenings reports true, when the user cancels, or when an exception
        /// reaches the outer handler. Exceptions in the inner guarded steps are swallowed.
        /// </summary>
        public Autodesk.Revit.UI.Result UpdateSingleOpening(FrameOpening fOpening)
        {
            Autodesk.Revit.UI.Result result = Autodesk.Revit.UI.Result.Succeeded;

            try
            {
                try
                {
                    // Opening changes are compared between the host's openings and the frame's
                    // openings in the profile plane. Then this opening's info is refreshed. A
                    // failure here does not stop the update.
                    OpeningUpdater.GetOpeningChanges(_framingManager.FrameHostOpenings.ToList(), _framingManager.Frame.FrameOpenings, out var added, out var updated, out var removed, _framingManager.FrameHost.Document, _framingManager.FrameHost, _framingManager.Frame, _framingManager.FrameHostProfile.ProfilePlane);
                    OpeningUpdater.RefreshOpeningInfo(fOpening, _framingManager.FrameHost.Document, _framingManager.Frame, _framingManager);
                }
                catch { }


                // A one-item list lets the list-based helpers below touch only this opening.
                List<FrameOpening> openingsToUpdate = new List<FrameOpening>() { fOpening };

                if (OpeningUpdater.UpdateOpenings(_framingManager.FrameHost, _framingManager.FrameHost.Document, openingsToUpdate, _framingManager.FramingSymbols.VerticalStudSymbol.Symbol, _framingManager.FrameHostLevel, _framingManager.Frame, _updater, _framingManager.FrameHostProfile, _updater._frameManager, false))
                {
                    return Autodesk.Revit.UI.Result.Failed;
                }

                try
                {
                    // Cripples crossing ridge beams and top supports crossing additional
                    // horizontal beams are deleted before the support-nogging cripples are
                    // rebuilt.
                    new EltaTo.Revit.FramingExtensions4D.Classes.Features.DeleteTopBottomCrippleIfIntersectsRidge().Delete(_framingManager.Frame.GetAllRidgeBeams(_framingManager.FrameHost.Document, _framingManager.Frame, RidgeType.Any));
                    new EltaTo.Revit.FramingExtensions4D.Classes.Features.DeleteTopSupportIfItersectsExternalAdditionalHorizontalElements().Delete(_framingManager.Frame.GetAdditionalHorizontalBeams(_framingManager.FrameHost.Document, _framingManager.Frame));


                    OpeningUpdaterSupportNoggingsOnTop support = new OpeningUpdaterSupportNoggingsOnTop(_framingManager.Frame, _framingManager.FrameHost, _framingManager);
                    support.UpdateTopCripplesIfHasSupportNoggingsAbove(openingsToUpdate);


                    if (Progress.IsShown && Progress.WasTerminatedByUser) return Autodesk.Revit.UI.Result.Failed;

                    // Studs are rebuilt across all frame boxes only when a header or sill was
                    // actually extended. The same flag tells RecalculateStartEndData whether
                    // extension happened.
                    bool wasExtended = new ExtendOpeningUtils(_framingManager.Frame, _framingManager.FrameHostProfile.ProfilePlane, openingsToUpdate, _framingManager.FrameHost, _updater).ExtendHeaderSillIfNeeded(true);
                    if (wasExtended)
                    {
                        StudUpdaterFactory.Create(_framingManager, FrameBoxes.GetBoxes(_framingManager)).UpdateStuds();
                    }
                    FrameIntersector frameIntersector = new FrameIntersector(_framingManager.Frame, _framingManager.FrameHost.Document);
                    frameIntersector.RecalculateStartEndData(wasExtended);




                    new VerticalElementNumbering().SortVerticalElements(_framingManager.Frame, _framingManager.FrameHost.Document);


                    // The sloped-floor section rotation fix is limited to members of this opening
                    // by its UID.
                    BeamCreator.FixSlopedFloorHorizontalsSectionRotationParameter(_framingManager.Frame, _framingManager.FrameHost.Document, true, fOpening.OpeningInfo.OpeningUID);

                    SlopeAngleCalculator.SetSlopeWithGround(_framingManager, _framingManager.FrameHost.Document);
                }
                catch { }

                // Regeneration before the formula fill lets it read the geometry left by the steps
                // above.
                DocumentRefreshUtils.RegenerateDocument(_framingManager.FrameHost.Document);

                // Formulas are filled for every beam of this opening at both ends, using the
                // frame's left-to-right direction.
                BeamAutoParameterFiller.AutoCalculateFormulas(_framingManager.FrameHost.Document, _framingManager.Frame, openingsToUpdate.SelectMany(x => x.GetAllBeams(_framingManager.FrameHost.Document, false, false)).ToList(), _framingManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight, CalculateFormulasForEnds.Both, true);

                DocumentRefreshUtils.RegenerateDocument(_framingManager.FrameHost.Document);

                // A cancel here returns Failed, but the changes already made remain in the
                // document.
                if (Progress.IsShown && Progress.WasTerminatedByUser) return Autodesk.Revit.UI.Result.Failed;

                // Layer widths are applied to vertical beams before coping, and marks are set last
                // for this opening.
                _framingManager.SetCurrentlayerWidthToVerticalBeams();
                OpeningCutter.UpdateOpeningCoping(_framingManager.Frame, _framingManager.FrameHost.Document);

                if (Progress.IsShown && Progress.WasTerminatedByUser) return Autodesk.Revit.UI.Result.Failed;

                _updater.GetFrameMarker().SetFramingMark(openingsToUpdate, _updater._frame);
            }
            catch { result = Autodesk.Revit.UI.Result.Failed; }
            return result;
        }



    }



}
