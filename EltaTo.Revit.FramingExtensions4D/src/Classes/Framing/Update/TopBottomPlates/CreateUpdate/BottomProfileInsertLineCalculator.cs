/*
 * Computes the line on which a bottom plate segment is inserted in the frame's profile plane, and
 * reads sizes from the segment's bottom-stud block. The constructor takes the frame, profile
 * plane, bottom offset and frame vectors from a WallFramingManager. GetBottomSegmentInsertCurve2
 * uses them to build the segment line on the plane and push it toward the top by the applied
 * bottom offset. It can also add the distance to the last connectable element's middle, then
 * lengthens the line through ProfileInsertLineCalculator. The static helpers need no instance and
 * read the block through PlateSegmentSeparateBlock.
 */
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Utilities;
using Autodesk.Revit.DB;
using System;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate {
    public class BottomProfileInsertLineCalculator {
        
        
        
        public Autodesk.Revit.DB.Curve GetBottomSegmentInsertCurve2(ProfileSegment segment, PlateInsertLineType insertLineType) {
            XYZ outward = plane.BottomToTop;
            
            // The offset depends on whether this segment's bottom is rotated by slope, and it is
            // added to both points below so the line moves parallel along BottomToTop.
            var bottomPlateAppliedOffset = WallFramingManager.GetBottomPlateAppliedOffset(segment, bottomOffset,
                _frame.IsBottomRotateBySlope(segment));
            // Arcs return early: the whole curve is pushed by the offset and is never lengthened
            // to the end planes.
            if (segment.ProfileCurve.GetCurve() is Autodesk.Revit.DB.Arc) {
                return segment.ProfileCurve.GetCurvePushed(outward, bottomPlateAppliedOffset);
            }
            XYZ p0;
            XYZ p1;
            // A left-side segment is anchored at its start and runs forward by segment.Length; any
            // other side is anchored at its end and runs backward, so the anchored end stays put
            // when Length differs from the curve's own length.
            if (segment.Side == FrameSide.Left) {
                p0 = plane.PushPointsOnPlane(segment.ProfileCurve.GetStartPoint());
                p1 = plane.PushPointsOnPlane(segment.ProfileCurve.GetStartPoint() + segment.ProfileCurve.GetLine().GetVectorOfCurve() * segment.Length);
            }
            else {
                p1 = plane.PushPointsOnPlane(segment.ProfileCurve.GetEndPoint());
                p0 = plane.PushPointsOnPlane(segment.ProfileCurve.GetEndPoint() + segment.ProfileCurve.GetLine().GetVectorOfCurve().Negate() * segment.Length);
            }
            p0 += outward * (bottomPlateAppliedOffset);
            p1 += outward * (bottomPlateAppliedOffset);
            if (insertLineType == PlateInsertLineType.LastConnectableBeamCenter) {
                var block=PlateSegmentSeparateBlock.GetSegmentPlateSetting(segment, _frame, StudType.BottomStud)?.Block;
                var toLastConnectableMidPoint =
                    ProfileInsertLineCalculator.GetToLastConnectableMidPoint(_frame, frameManager.FrameHost.Document,
                        block);
                toLastConnectableMidPoint = BeamCreator.RecalculateBIfNotRotateBySlope(_frame.IsBottomRotateBySlope(segment), _fv, segment, toLastConnectableMidPoint);
                var pitch = segment.Pitch;
                // Dividing by the cosine of the pitch turns the distance into an offset along
                // BottomToTop; for example, 0.1 at a pitch whose cosine is 0.5 becomes 0.1 / 0.5 =
                // 0.2.
                var addedLength = toLastConnectableMidPoint / DoubleUtilities.SafeCos(pitch);
                p0 += outward * (addedLength);
                p1 += outward * (addedLength);
            }
            return ProfileInsertLineCalculator.LengthenToPlanes(LineUtils.NewLineBound(p0, p1), segment) as Autodesk.Revit.DB.Line;
        }

        private FrameVectors _fv;
        public BottomProfileInsertLineCalculator(WallFramingManager frameManager, double bottomOffset = 0) {
            this.frameManager = frameManager;
            _frame = frameManager.Frame;
            plane = frameManager.FrameHostProfile.ProfilePlane;
            // The stored bottom offset is read from the frame with GetBottomOffset(true).
            this.bottomOffset = _frame.GetBottomOffset(true);
            _fv = frameManager.FrameHost.Fv;
        }
        Func<string, ProfileNode> bottomNodeSearch;
        private FrameDatumPlane plane;
        private TotalFrame _frame;
        private double bottomOffset;
        private WallFramingManager frameManager;

        /// <summary>
        /// Measures the bottom-stud block of the segment in the X/Y basis at the frame's current
        /// layer width; any exception while building or querying the analyzer gives 0.
        /// </summary>
        public static double GetBlockHeight(TotalFrame frame, Document doc, ProfileSegment blockSegment, bool takeRealSizeNotRecalculated=true)
        {
            try {
                var customJoinAnalyzer = new CustomJoinDimensionAnalyzer(
                    PlateSegmentSeparateBlock.GetSegmentPlateSetting(blockSegment, frame, StudType.BottomStud)?.Block,
                    frame.GetCurrentLayerWidth(), doc, null);
                return customJoinAnalyzer.GetCustomDimension(XYZ.BasisX, XYZ.BasisY,
                    false);
            }
            catch
            {
            }
            return 0;
        }
        

        public static double GetLastConnectableElementFlange(
            TotalFrame frame,
            Document doc,
            ProfileSegment blockSegment, bool takeRealSizeNotRecalculated=true)
        {
            // Delegates to the shared analysis using the segment's bottom-stud block.
            return ProfileInsertLineCalculator.GetLastConnectableElementFlange(frame, doc, PlateSegmentSeparateBlock.GetSegmentPlateSetting(blockSegment, frame,StudType.BottomStud)?.Block);
        }
    }
}
