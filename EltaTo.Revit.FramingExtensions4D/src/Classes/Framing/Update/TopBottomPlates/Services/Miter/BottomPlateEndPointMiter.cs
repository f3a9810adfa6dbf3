/*
 * Computes the end cuts for a wall's bottom plate segments. The left and right profile groups are
 * merged into one ordered sequence, and the ends of neighbouring segments are mitered. Unless the
 * profile belongs to an opening, a plate-to-plate miter chosen by plate type is applied next.
 * Finally, when bottom corner ridges are enabled or the profile is an opening, the segments are
 * trimmed against a stepped ridge. Each step receives the same segment list after the earlier
 * steps have handled it, and an exception at any step ends the call without reaching the caller.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter
{
    /// <summary>
    /// Bottom-plate variant of the end-point miter; the constructor flags decide which of the later
    /// steps in FillPlanes run and with what ridge and stud type.
    /// </summary>
    public class BottomPlateEndPointMiter : PlatesEndPointMiterBase
    {
        private readonly Document _doc;
        private readonly bool _isOpeningProfile;
        private readonly RidgeBlock _externalRidgeBlock;
        /// <summary>
        /// When true, the stepped-ridge step passes TopStud instead of BottomStud.
        /// </summary>
        private bool _isSillFrame;

        public BottomPlateEndPointMiter(TotalFrame frame, Document doc, RidgeBlock externalRidgeBlock = null, bool isOpeningProfile = false, bool isSillFrame = false) : base(frame)
        {
            _isSillFrame = isSillFrame;
            _externalRidgeBlock = externalRidgeBlock;
            _isOpeningProfile = isOpeningProfile;
            _doc = doc;
        }

        public void FillPlanes(LeftProfileSegmentGroup<BottomProfileSegment> leftSegments, RightProfileSegmentGroup<BottomProfileSegment> rightSegments, StudType plateType)
        {
            try
            {
                // The slope flag is read once and passed to every step, so all steps agree on
                // whether bottom plates follow the slope.
                bool bottomRotateBySlope = _totalFrame.IsBottomRotateBySlope();
                var segs = GetSegmentsInSequence(leftSegments, rightSegments);
                EndPointToEndPointMiter(segs, bottomRotateBySlope);
                
                if (!_isOpeningProfile)
                {
                    // The factory picks the mitering strategy for the given plate type; opening
                    // profiles skip this step.
                    PlateMiterFactory.Create(_totalFrame, _doc, plateType).Miter(segs, bottomRotateBySlope);
                }

                // Ridge trimming runs when the frame's settings enable bottom corner ridges, and
                // also for any opening profile whatever that setting says.
                if (_totalFrame.GetDefaultFrameInfo().RidgeSettings.IsBottomCornerRidges() || _isOpeningProfile)
                {
                    var ridgeBlock = _totalFrame.DefaultFrameInfo.RidgeSettings.SteppedBottomPlateRidge;
                    // An external ridge block replaces the frame's stepped bottom-plate ridge only
                    // for opening profiles; for wall profiles it is ignored. For example, an
                    // opening profile with a null external block still uses the frame's ridge.
                    if (_isOpeningProfile && _externalRidgeBlock != null)
                    {
                        ridgeBlock = _externalRidgeBlock;
                    }

                    if (_isSillFrame)
                    {
                        new MiterToSteppedRidge(_totalFrame, ridgeBlock, _doc, StudType.TopStud).FillPlanesHorInPerpendicularToRidge(segs, bottomRotateBySlope);
                    }
                    else
                    {
                        new MiterToSteppedRidge(_totalFrame, ridgeBlock, _doc, StudType.BottomStud).FillPlanesHorInPerpendicularToRidge(segs, bottomRotateBySlope);
                    }
                }
            }
            catch
            {
            }
        }
    }
}
