/*
 * Runs the short update of a wall frame after additional vertical elements change. The steps are:
 * commit the pending transaction, cope and cut beams, update bracing, cut support studs, set slope
 * and formula parameters, then persist the frame on its host and reapply the layer width. Update
 * returns true only when the update block and the persist block both finish without throwing.
 */
using System.Collections.Generic;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.Extentions.InsertElements;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical
{
    public class AdditionalVerticalElementShortUpdater : IFrameUpdate
    {
        private readonly WallFramingManager _frameManager;
        private readonly List<OrientedXYZBox> _openingBoxes;

        public AdditionalVerticalElementShortUpdater(WallFramingManager frameManager,
            List<OrientedXYZBox> openingBoxes)
        {
            _frameManager = frameManager;
            _openingBoxes = openingBoxes;
        }

        public bool Update(TotalFrame frame)
        {
            var updated = true;
            try
            {
                var doc = _frameManager.FrameHost.Document;
                GlobalTransaction.CommitTransactionWallPlus();
                // Coping between the top and bottom plates is applied only when the tools setting
                // enables it.
                if(frame.CommonWallFrameInfo.ToolsSettings.UseCopingOrCutting)
                    frame.CopeBeamsBetweenTopAndBottom(doc);
                frame.CopeBridgingAndNogging(doc, _frameManager.Frame.GetAllFrameBeamsParticipatingInNoggingsCut(doc));
                // Bracing is updated only when at least one brace exists. The opening boxes from
                // the constructor are passed along.
                if (frame.BracingManager?.Braces != null && frame.BracingManager.Braces.Count > 0)
                    new BraceUpdater(_frameManager).UpdateBracing(_frameManager.Frame, _openingBoxes);
                // A failure while cutting support studs is swallowed and does not mark the update
                // as failed.
                try
                {
                    frame.CutSupportStuds(doc, frame.GetAllFrameBeamsParticipatingInNoggingsCut(doc),
                        frame.GetTopBottomPlateBeamsForCoping(doc));
                }
                catch 
                {
                    // ignored
                }

                // Slope and formula parameters are filled after all cutting steps.
                SlopeAngleCalculator.SetSlopeWithGround(_frameManager, doc);
                BeamAutoParameterFiller.AutoCalculateFormulas(doc,
                    frame,
                    frame.GetAllAditionalElementsVerticalAndHorizontal(doc), 
                    _frameManager.DatumPlane.LeftToRight);
            }
            catch
            {
                // Any other failure marks the update as failed, but execution still goes on to
                // persist the frame.
                updated = false;
            }

            // Persisting runs even after a failed update. A failure here returns false at once,
            // without reapplying the layer width.
            try
            {
                frame.PersistOn(_frameManager.FrameHost, frame.LayerInfo.MainLayer);
                _frameManager.SetCurrentlayerWidthToVerticalBeams();
            }
            catch 
            {
                return false;
            }

            // Reports success only when every step above succeeded.
            return updated;
        }
    }
}
