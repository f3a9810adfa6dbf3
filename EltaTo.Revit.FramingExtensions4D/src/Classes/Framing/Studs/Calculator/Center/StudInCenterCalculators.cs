/*
 * Stud calculators that adjust the spacing-based layout of BySpacingStudCalculator at the frame
 * ends or around its center. StudInCenterCalculator first sets the start spacing through the
 * alignment utility, using a line through a center point, and then runs the base layout.
 * SpacingInCenterCalculator moves that center point and requests a different spacing type.
 * LastCenteredCalculator and FirstCenteredCalculator run the base layout, sort all the studs along
 * a direction, and then add, move or re-centre the end-most stud. They use the end member's half
 * width from GetFrameEndBeamOffset to do this.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Allign;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils.Comparers;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Utilities;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.Center;

public class LastCenteredCalculator : FirstLastCenteredCalculatorBase, IStudsCalculator
{
    public LastCenteredCalculator(WallFramingManager frameManager) :
        base(frameManager)
    {
    }

    /// <summary>
    /// Declared with new, so calls typed as BySpacingStudCalculator run the base layout only; calls
    /// through this type or its re-listed IStudsCalculator get the adjustment.
    /// </summary>
    public new void GetLeftRightStudGroups(out VerticalFrameSegmentGroup leftVerticalSegmentGroup,
        out VerticalFrameSegmentGroup rightVerticalSegmentGroup)
    {
        base.GetLeftRightStudGroups(out leftVerticalSegmentGroup, out rightVerticalSegmentGroup);
        var totalGroup = new List<VerticalFrameSegment>(leftVerticalSegmentGroup.Segments);
        totalGroup.AddRange(rightVerticalSegmentGroup.Segments);

        // At least two studs are needed because the next-to-last one is read.
        if (totalGroup.Count > 1)
        {
            var oV = _frameManager.FrameHost.Fv;
            XYZ frameDir = oV.LeftToRight;
            // Sorted along LeftToRight; the last item is taken as the stud nearest the right end.
            totalGroup.Sort(new VerticalFrameSegmentByDirectionComparer(frameDir, _frameManager.FrameHost.Document));
            var lastSegment = totalGroup[totalGroup.Count - 1];
            XYZ rightOrigin =
                TotalFrameUtils.GetLeftRightOrigin(_frameManager, FrameSide.Right);
            // Distance along frameDir from the last stud's start point to the right origin.
            double frameEndRightToStudCenterDistance =
                Geometry.PointUtils.GetDistance(
                    lastSegment.ProfileCurve.GetStartPoint(), rightOrigin, frameDir);

            double frameEndBeamWidthOffset = GetFrameEndBeamOffset(FrameSide.Right);

            VerticalFrameSegment nextToLastSegment = totalGroup[totalGroup.Count - 2];
            // Half the distance from the next-to-last stud to the right origin, compared against
            // the spacing below.
            double distanceBetweenLastTwoSegments =
                Geometry.PointUtils.GetDistance(
                    nextToLastSegment.ProfileCurve.GetStartPoint(),
                    rightOrigin, frameDir) / 2;
            var spacing = _frameManager.Frame.CommonWallFrameInfo.Spacing;

            XYZ newPosition = null;
            // Worked example with spacing 0.6 and end offset 0.05. If the last stud is 0.9 from
            // the end, a new stud goes at (0.9+0.05)/2 = 0.475. Otherwise, if the next-to-last
            // stud is 1.2 away (half is 0.6, which is at least the spacing), the last stud moves
            // to 0.6. Otherwise, with the next-to-last stud 1.0 away, it moves to 0.525. All
            // distances are measured inward from the right origin.
            bool alignStudOnTheRight =
                frameEndRightToStudCenterDistance.IsMoreAndNotEqual(spacing);
            if (alignStudOnTheRight)
            {
                newPosition = rightOrigin + frameDir.Negate() *
                              ((frameEndRightToStudCenterDistance +
                                frameEndBeamWidthOffset) / 2);
            }
            else if (distanceBetweenLastTwoSegments.IsMoreOrEqual(spacing))
            {
                newPosition = rightOrigin + frameDir.Negate() * spacing;
            }
            else
            {
                var distanceForNewStud = Geometry.PointUtils.GetDistance(
                    nextToLastSegment.ProfileCurve.GetStartPoint(), rightOrigin,
                    frameDir);
                newPosition = rightOrigin + frameDir.Negate() *
                              ((distanceForNewStud + frameEndBeamWidthOffset) /
                               2);
            }

            if (newPosition != null)
            {
                // Signed offset along frameDir from the stud's current start point to the target;
                // MoveLine receives frameDir times this offset, so the shift stays on the frame
                // axis.
                var changeElementStudPos =
                    Geometry.PointUtils.GetDistanceInVerctorWithSign(
                        lastSegment.ProfileCurve.GetStartPoint(), newPosition, frameDir);

                var newLocation = Geometry.LineUtils.MoveLine(
                    lastSegment.ProfileCurve.Curve.GetLine(),
                    frameDir * changeElementStudPos);

                // In the first case the existing last stud stays and a new right-side segment is
                // added; otherwise the last stud itself is moved.
                if (alignStudOnTheRight)
                    AddNewSegment(newLocation, rightVerticalSegmentGroup, FrameSide.Right);
                else
                    Relocate(lastSegment, newLocation);
            }
        }
    }
}

public class FirstLastCenteredCalculatorBase : BySpacingStudCalculator
{
    public FirstLastCenteredCalculatorBase(WallFramingManager frameManager) :
        base(frameManager)
    {
    }

    /// <summary>
    /// Returns half the width of the end member on the given side. It uses the first beam of a
    /// custom connection at the current layer width, or else the B size of the side cut-out
    /// opening's family symbol. It returns 0 when there is neither.
    /// </summary>
    protected double
        GetFrameEndBeamOffset(
            FrameSide side)
    {
        double frameEndBeamWidthOffset = 0;
        EndFrameSegment endSegment =
            _frameManager.Frame.GetSideSegment(side);
        if (endSegment.ConnectionConfig.CustomConnection.HasDefinedBeams())
        {
            frameEndBeamWidthOffset =
                endSegment.ConnectionConfig.CustomConnection.Definition.GetFirstItemSideWidth(
                    _frameManager.FrameHost.Document,
                    _frameManager.Frame.GetCurrentLayerWidth()) / 2;
        }
        else
        {
            // The cut-out opening on whichever side is requested.
            var sideCutOutOpening =
                _frameManager.Frame.FrameOpenings.FirstOrDefault(
                    x => x.OpeningInfo.IsSideCutOutOpening(side, false));
            if (sideCutOutOpening != null)
                frameEndBeamWidthOffset = Utils.FramingBeamUtils.GetB(Update.Openings.SideCutOutOpening.SideCutOutOpeningManager.GetFamilySymbolOnFrameSide(sideCutOutOpening, _frameManager.FrameHost.Document, _frameManager.Frame)) / 2;
        }

        return frameEndBeamWidthOffset;
    }
}

public class FirstCenteredCalculator :
    FirstLastCenteredCalculatorBase, IStudsCalculator
{
    public FirstCenteredCalculator(WallFramingManager frameManager) :
        base(frameManager)
    {
    }

    /// <summary>
    /// Mirror of LastCenteredCalculator for the left end; see the notes there for the three
    /// placement cases.
    /// </summary>
    public new void GetLeftRightStudGroups(out VerticalFrameSegmentGroup leftVerticalSegmentGroup,
        out VerticalFrameSegmentGroup rightVerticalSegmentGroup)
    {
        base.GetLeftRightStudGroups(out leftVerticalSegmentGroup, out rightVerticalSegmentGroup);
        var totalGroup = new List<VerticalFrameSegment>(leftVerticalSegmentGroup.Segments);
        totalGroup.AddRange(rightVerticalSegmentGroup.Segments);

        if (totalGroup.Count > 1)
        {
            var oV = _frameManager.FrameHost.Fv;
            // Reversing the direction makes the last item after sorting the stud nearest the left
            // end, and frameDir.Negate() then places new positions inward from the left origin.
            var frameDir = oV.LeftToRight.Negate();
            totalGroup.Sort(new VerticalFrameSegmentByDirectionComparer(frameDir, _frameManager.FrameHost.Document));
            var firstSegment = totalGroup[totalGroup.Count - 1];
            var leftOrigin =
                TotalFrameUtils.GetLeftRightOrigin(_frameManager, FrameSide.Left);
            var frameEndLeftToStudCenterDistance =
                Geometry.PointUtils.GetDistance(
                    firstSegment.ProfileCurve.GetStartPoint(), leftOrigin, frameDir );

            var frameEndBeamWidthOffset = GetFrameEndBeamOffset(FrameSide.Left);

            var preNextToFirstSegment = totalGroup[totalGroup.Count - 2];
            var distanceBetweenLastTwoSegments =
                Geometry.PointUtils.GetDistance(
                    preNextToFirstSegment.ProfileCurve.GetStartPoint(),
                    leftOrigin, frameDir ) / 2;
            var spacing = _frameManager.Frame.CommonWallFrameInfo.Spacing;

            XYZ newPosition = null;
            var alignStudLeft =
                frameEndLeftToStudCenterDistance.IsMoreAndNotEqual(spacing);
            if (alignStudLeft)
            {
                newPosition = leftOrigin + frameDir.Negate() * (
                    (frameEndLeftToStudCenterDistance +
                     frameEndBeamWidthOffset) / 2);
            }
            else if (distanceBetweenLastTwoSegments.IsMoreOrEqual(spacing))
            {
                newPosition = leftOrigin + frameDir.Negate() * spacing;
            }
            else
            {
                var distanceForNewStud = Geometry.PointUtils.GetDistance(
                    preNextToFirstSegment.ProfileCurve.GetStartPoint(), leftOrigin,
                    frameDir );
                newPosition = leftOrigin + frameDir.Negate() * (
                    (distanceForNewStud + frameEndBeamWidthOffset) / 2);
            }

            if (newPosition != null)
            {
                var changeElementStudPos =
                    Geometry.PointUtils.GetDistanceInVerctorWithSign(
                        firstSegment.ProfileCurve.GetStartPoint(), newPosition, frameDir );

                var newLocation = Geometry.LineUtils.MoveLine(
                    firstSegment.ProfileCurve.Curve.GetLine(),
                    frameDir * changeElementStudPos );

                // A new stud joins the left group and the existing first stud stays in place.
                if (alignStudLeft)
                    AddNewSegment(newLocation, leftVerticalSegmentGroup, FrameSide.Left);
                else
                    Relocate(firstSegment, newLocation);
            }
        }
    }
}

public class SpacingInCenterCalculator : StudInCenterCalculator
{
    public SpacingInCenterCalculator(WallFramingManager frameManager) : base(frameManager)
    {
    }

    /// <summary>
    /// Moves the center against LeftToRight by half of SPLM; for example, an SPLM of 0.6 moves it
    /// 0.3.
    /// </summary>
    protected override XYZ GetCenterPoint()
    {
        return base.GetCenterPoint() + _frameManager.FrameHost.Fv.LeftToRight.Negate() * _frameManager.Frame.CommonWallFrameInfo.SPLM / 2;
    }

    protected override DataClasses.DefaultConfig.Config.SpacingType GetExplicitSpacingType()
    {
        return DataClasses.DefaultConfig.Config.SpacingType.SpacingInCenter;
    }
}

public class StudInCenterCalculator : BySpacingStudCalculator, IStudsCalculator
{
    public StudInCenterCalculator(WallFramingManager frameManager) : base(frameManager)
    {
    }

    public new void GetLeftRightStudGroups(out VerticalFrameSegmentGroup leftVerticalSegmentGroup,
        out VerticalFrameSegmentGroup rightVerticalSegmentGroup)
    {
        leftVerticalSegmentGroup = new VerticalFrameSegmentGroup(FrameSide.Left, 0);
        rightVerticalSegmentGroup = new VerticalFrameSegmentGroup(FrameSide.Right, 0);
        // Without AddStuds both groups stay empty and the base layout is skipped.
        if (!_frameManager.Frame.DefaultFrameInfo.DefaultVerticalStudsInfo.AddStuds)
            return;

        // The setting is saved, forced off while the start spacing is aligned, then restored.
        // SetStartSpacingSuchThatStudWouldBePlacedInCenter swallows its own exceptions, so the
        // restore line is always reached.
        var allowFirstLastSpacingBiggerThenStudSpacing =
            _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.AllowFirstLastSpacingBiggerThenStudSpacing;
        _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.AllowFirstLastSpacingBiggerThenStudSpacing =
            false;
        SetStartSpacingSuchThatStudWouldBePlacedInCenter();
        _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.AllowFirstLastSpacingBiggerThenStudSpacing =
            allowFirstLastSpacingBiggerThenStudSpacing;
        // The base layout then runs with the start spacing that the alignment call set.
        base.GetLeftRightStudGroups(out leftVerticalSegmentGroup, out rightVerticalSegmentGroup);
    }

    private void SetStartSpacingSuchThatStudWouldBePlacedInCenter()
    {
        try
        {
            var frameCenter = GetCenterPoint();
            // A reference line from the center point running 10 units along the frame normal,
            // passed to the alignment utility.
            var centerLine = Geometry.LineUtils.NewLineBound(frameCenter,
                frameCenter + _frameManager.FramesVectors.Normal * 10);
            var spacingType = GetExplicitSpacingType();
            FrameAllignUtils.UpdateStudAllignement(null, _frameManager.FrameHost.Document, _frameManager.Frame,
                null, "", _frameManager, _frameManager.FrameHostProfile.ProfilePlane, centerLine, null, spacingType);
        }
        catch
        {
            //ignored
        }
    }

    /// <summary>
    /// Virtual, so that SpacingInCenterCalculator can supply a shifted point and its own spacing
    /// type.
    /// </summary>
    protected virtual XYZ GetCenterPoint()
    {
        return TotalFrameUtils.GetFrameCenter(_frameManager);
    }


    protected virtual DataClasses.DefaultConfig.Config.SpacingType GetExplicitSpacingType()
    {
        return DataClasses.DefaultConfig.Config.SpacingType.ElementInCenter;
    }
}
