/*
 * Computes the line on which a top plate is placed for one profile segment. It projects the
 * segment's profile curve onto the frame's profile plane and moves it toward the bottom by the
 * applied top offset. For the last-connectable insert type it moves the line further by the height
 * to the connectable block's midpoint. It then lengthens the line to the segment's planes. The
 * static helpers measure the block taken from a segment's top-stud plate setting.
 */
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Utilities;
using Autodesk.Revit.DB;
using System;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    public class TopProfileInsertLineCalculator
    {
        private FrameVectors _fv;

        private Func<string, ProfileNode> _bottomNodeSearch;

        private readonly FrameDatumPlane _profilePlane;
        private readonly TotalFrame _frame;
        private readonly double _offset;
        private readonly WallFramingManager _frameManager;
        public TopProfileInsertLineCalculator(WallFramingManager frameManager, double bottomOffset = 0)
        {
            _frameManager = frameManager;
            _frame = frameManager.Frame;
            _profilePlane = frameManager.FrameHostProfile.ProfilePlane;
            // The frame's top offset, read once at construction; GetTopInsertCurve adjusts it per
            // segment.
            _offset = _frame.GetTopOffset(true);
            _fv = frameManager.FrameHost.Fv;
        }

        public Curve GetTopInsertCurve(ProfileSegment segment, PlateInsertLineType insertLineType)
        {
            // This points from top to bottom, so a positive offset moves the line down into the
            // wall.
            var vector = _profilePlane.BottomToTop.Negate();
            // The offset used depends on whether the top of this segment is rotated by slope.
            var offset = WallFramingManager.GetTopPlateAppliedOffset(segment, _offset, _frame.IsTopRotateBySlope(segment));

            // Arcs are moved as a whole and returned at once, with no last-connectable shift and
            // no lengthening to planes.
            if (segment.ProfileCurve.GetCurve() is Arc)
            {
                return segment.ProfileCurve.GetCurvePushed(vector, offset);
            }

            XYZ startpoint;
            XYZ endpoint;
            // A left segment is anchored at its start point and a right segment at its end point;
            // the other point lies segment.Length along the line. For example, start (0,0,10),
            // direction (1,0,0) and Length 4 give an end of (4,0,10) before projection.
            if (segment.Side == FrameSide.Left)
            {
                startpoint = _profilePlane.PushPointsOnPlane(segment.ProfileCurve.GetStartPoint());
                 endpoint = _profilePlane.PushPointsOnPlane(segment.ProfileCurve.GetStartPoint() + segment.ProfileCurve.GetLine().GetVectorOfCurve() * segment.Length);
            }
            else
            {
                endpoint = _profilePlane.PushPointsOnPlane(segment.ProfileCurve.GetEndPoint());
                startpoint = _profilePlane.PushPointsOnPlane(segment.ProfileCurve.GetEndPoint() + segment.ProfileCurve.GetLine().GetVectorOfCurve().Negate() * segment.Length);
            }
            // Both points move by the same vector, so the line keeps its direction and length.
            startpoint += vector * offset;
            endpoint += vector * offset;
            if (insertLineType == PlateInsertLineType.LastConnectableBeamCenter)
            {
                // The block is null when the segment has no top-stud plate setting.
                var block = PlateSegmentSeparateBlock.GetSegmentPlateSetting(segment, _frame, StudType.TopStud)?.Block;
                double GetTopplateAddedHeight()
                {
                    var toLastConnectableBlock = ProfileInsertLineCalculator.GetToLastConnectableMidPoint(_frame, _frameManager.FrameHost.Document, block);
                    var ret = BeamCreator.RecalculateBIfNotRotateBySlopeTopPlate(_frame.IsTopRotateBySlope(segment), _fv, segment, toLastConnectableBlock);
                    var pitch = segment.Pitch;
                    // Dividing by the cosine of the pitch gives a shift along the wall's height;
                    // with ret 2 and a pitch whose cosine is 0.5, the added offset is 4.
                    var additionalOffset = ret / DoubleUtilities.SafeCos(pitch);
                    return additionalOffset;
                }

                var additionalOffset = GetTopplateAddedHeight();
                startpoint += vector * additionalOffset;
                endpoint += vector * additionalOffset;
            }

            var line = LineUtils.NewLineBound(startpoint, endpoint);

            var line2 = ProfileInsertLineCalculator.LengthenToPlanes(line, segment);
            // The as cast gives null if the lengthened curve is not a Line.
            return line2 as Line;
        }

        /// <summary>
        /// Measures the top-stud block of a segment along the X and Y basis directions; any
        /// exception, including a null block, yields 0.
        /// </summary>
        public static double GetBlockHeight(TotalFrame frame, Document doc, ProfileSegment blockSegment, bool takeRealSizeNotRecalculated = true)
        {
            try
            {
                var analyzer = new CustomJoinDimensionAnalyzer(PlateSegmentSeparateBlock.GetSegmentPlateSetting(blockSegment, frame, StudType.TopStud)?.Block, frame.GetCurrentLayerWidth(), doc, null);
                return analyzer.GetCustomDimension(XYZ.BasisX, XYZ.BasisY);
            }
            catch
            {
            }

            return 0;
        }

        /// <summary>
        /// Looks up the segment's top-stud block and lets ProfileInsertLineCalculator read the
        /// flange from it.
        /// </summary>
        public static double GetLastConnectableElementFlange(TotalFrame frame, Document doc, ProfileSegment blockSegment, bool takeRealSizeNotRecalculated = true)
        {
            // A segment without a plate setting passes a null block on, as in GetTopInsertCurve.
            return ProfileInsertLineCalculator.GetLastConnectableElementFlange(frame, doc, PlateSegmentSeparateBlock.GetSegmentPlateSetting(blockSegment, frame, StudType.TopStud)?.Block);
        }
    }
}
