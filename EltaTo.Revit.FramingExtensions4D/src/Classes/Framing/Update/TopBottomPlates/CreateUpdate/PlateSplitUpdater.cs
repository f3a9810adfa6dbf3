/*
 * Sets up the framing beams that stand for plate split pieces, and works out the insert curve each
 * split piece should follow. The instance methods walk the left and then the right segment group
 * of a bottom or top profile model. For each segment they add one framing beam per beam in the
 * segment's custom block definition, each placed on the curve that the caller-supplied delegate
 * returns. The static methods are used by plate updaters such as TopPlateUpdater: they cut a full
 * insert curve down to the span of one split beam by projecting that beam's endpoints onto the
 * unbound curve.
 */
using System;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using DoubleUtilities = EltaTo.Utilities.DoubleUtilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    public class PlateSplitUpdater
    {
        private readonly TotalFrame _frame;
        /// <summary>
        /// Supplied by the caller; maps a segment to the curve that every temporary beam added for
        /// that segment is placed on.
        /// </summary>
        private readonly Func<ProfileSegment, Curve> _getInsertCurve;
        private readonly Mark.StudType _plateType;


        public PlateSplitUpdater(TotalFrame frame, Mark.StudType plateType, Func<ProfileSegment, Curve> insertCurve)
        {
            _frame = frame;
            _plateType = plateType;
            _getInsertCurve = insertCurve;
        }

        /// <summary>
        /// Does nothing unless the call comes from frame creation. Any exception stops the walk
        /// silently, so segments after the one that failed get no temporary beams.
        /// </summary>
        public void AddTempFramingBeamsForSplit(BottomProfileModel neededBottomProfileModel, bool calledFromCreateFrame)
        {
            if (!calledFromCreateFrame)
            {
                return;
            }

            try
            {
                var i = 0;
                foreach (var segment in neededBottomProfileModel.LeftSegmentGroup.Segments)
                {
                    AddTempFramingBeamsForSplit(segment, i);
                }

                // Right-side segments are handled after all left-side segments, with the same
                // per-segment logic.
                foreach (var segment in neededBottomProfileModel.RightSegmentGroup.Segments)
                {
                    AddTempFramingBeamsForSplit(segment, i);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same walk as the bottom-profile overload, applied to the left and right segment groups
        /// of a top profile model.
        /// </summary>
        public void AddTempFramingBeamsForSplit(TopProfileModel neededBottomProfileModel, bool calledFromCreateFrame)
        {
            if (!calledFromCreateFrame)
            {
                return;
            }

            try
            {
                var i = 0;
                foreach (var segment in neededBottomProfileModel.LeftSegmentGroup.Segments)
                {
                    AddTempFramingBeamsForSplit(segment, i);
                }

                foreach (var segment in neededBottomProfileModel.RightSegmentGroup.Segments)
                {
                    AddTempFramingBeamsForSplit(segment, i);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The number of beams added equals the total beam count of the segment's plate-setting
        /// block definition. When the segment has no setting, block or definition, the count stays
        /// 0 and nothing is added. For example, a definition with 3 beams adds 3 beams that all
        /// share one insert curve.
        /// </summary>
        private void AddTempFramingBeamsForSplit(ProfileSegment bottomSegment, int i)
        {
            var insertCurve = _getInsertCurve(bottomSegment);

            var itemCounts = 0;
            var customConnection =
                PlateSegmentSeparateBlock.GetSegmentPlateSetting(bottomSegment, _frame, _plateType)?.Block
                    ?.Definition;
            if (customConnection != null)
            {
                itemCounts = customConnection.GetTotalBeamCount();
            }

            for (var j = 0; j < itemCounts; j++)
            {
                // Each beam gets its own SerializableCurve built from the same insert curve.
                var newSplitBeam = new FramingBeam
                {
                    LocationCurve = new SerializableCurve(insertCurve)
                };

                bottomSegment.ProfileCurve.FramingBeamsMngr.AddFramingBeam(newSplitBeam);
            }
        }

        /// <summary>
        /// Returns the part of the insert curve that one split beam covers. The split beam's start
        /// or end counts as split if it has either regular split info or simple T-join split info
        /// at that end.
        /// </summary>
        public static Curve GetSplitInsertCurve(Curve insertCurve, FramingBeam splitFramingBeam, FrameVectorBase fv)
        {
            try
            {
                var splitLine = splitFramingBeam.LocationCurve.GetLine();
                var isSplitAtStart = splitFramingBeam.HasStartSplitInfo() ||
                                     splitFramingBeam.HasTJoinSimpleStartSplitInfo();
                var isSplitAtEnd = splitFramingBeam.HasEndSplitInfo() ||
                                   splitFramingBeam.HasTJoinSimpleEndSplitInfo();

                // The unbound copy lets split points be projected even when they fall beyond the
                // ends of the bounded insert curve.
                var isUnbound = insertCurve.MakeUnbound();
                // Split at both ends, or at neither end: both endpoints come from projecting the
                // split line, so the result spans only the split beam.
                if (isSplitAtStart && isSplitAtEnd || !isSplitAtStart && !isSplitAtEnd)
                {
                    splitLine = LineUtils.NewLineBound(
                        ProjectSplitPoint(isUnbound, splitLine, 0, fv),
                        ProjectSplitPoint(isUnbound, splitLine, 1, fv)
                    );
                    return splitLine;
                }

                // Split at the start only: the piece runs from the projected split start to the
                // original end of the insert curve.
                if (isSplitAtStart)
                {
                    return LineUtils.NewLineBound(ProjectSplitPoint(isUnbound, splitLine, 0, fv), insertCurve.GetEndPoint(1));
                }

                // Split at the end only: the piece keeps the original start and ends at the
                // projected split end.
                return LineUtils.NewLineBound(insertCurve.GetEndPoint(0), ProjectSplitPoint(isUnbound, splitLine, 1, fv));
            }
            catch
            {
            }

            // If any step throws, the full insert curve is returned unchanged.
            return insertCurve;
        }

        /// <summary>
        /// Finds where one endpoint of the split line lands on the insert curve. splitLineEndPoint
        /// is 0 for the start and 1 for the end.
        /// </summary>
        private static XYZ ProjectSplitPoint(Curve unboundInsertCurve, Line splitLine, int splitLineEndPoint,
            FrameVectorBase fv)
        {
            // When the insert curve is not horizontal, the code intersects a line running along
            // BottomToTop through the split endpoint with the curve, on the wall plane. This keeps
            // the split's left-to-right position, whereas a perpendicular projection onto a sloped
            // curve would slide the point along it.
            if (!VectorUtils.IsVectorsEqualAnySide(unboundInsertCurve.GetVectorOfCurve(), fv.LeftToRight))
            {
                return unboundInsertCurve.GetPointProjected(
                    IntersectionUtils.GetCurvesIntersectionPointOnPlane(
                        Plane.CreateByNormalAndOrigin(fv.Normal, splitLine.GetEndPoint(0)),
                        LineUtils.NewLineUnbound(splitLine.GetEndPoint(splitLineEndPoint), fv.BottomToTop),
                        unboundInsertCurve));
            }

            // For a curve parallel to LeftToRight, a direct projection of the endpoint already
            // keeps its position along the wall.
            return unboundInsertCurve.GetPointProjected(splitLine.GetEndPoint(splitLineEndPoint));
        }
    }
}
