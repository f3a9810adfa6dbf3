/*
 * Works out vertical bounding planes on the left and right of each frame opening. For one side,
 * GetMostOutsidePlane picks a reference curve. It uses the opening's offset side curve when no
 * outermost trimmer or king stud is found, or when the options ask to align with opening sides.
 * Otherwise it uses that stud's location curve, which is optionally shifted by half its section
 * size. The midpoint of the curve becomes the origin of a plane whose normal is the frame's
 * left-to-right direction. The per-opening results come back either as StudBound pairs or as
 * TwoBoundingPlanes. An opening is included only when both of its sides resolve.
 */
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.WorkshopDrawings.Model;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using PointUtils = EltaTo.Geometry.PointUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.Bounds;

public class HorizontalOpeningBoundsProvider : IHorizontalOpeningBoundsProvider
{
    private readonly TotalFrame _frame;
    private readonly Document _doc;
    /// <summary>
    /// Sets the alignment type and whether zero-volume elements count when looking for the
    /// outermost stud.
    /// </summary>
    private readonly StudsBetweenOpeningOptions _options;

    public HorizontalOpeningBoundsProvider( TotalFrame frame, Document doc, StudsBetweenOpeningOptions options)
    {
        _options = options;
        _frame = frame;
        _doc = doc;
    }

    public List<StudBound> GetOpeningPlanes()
    {
        List<StudBound> openingPlanes = new List<StudBound>();
        try
        {
            foreach (var fOpening in _frame.FrameOpenings)
            {
                // Each opening adds either exactly two bounds, left then right, or none, so the
                // list length is always even.
                openingPlanes.AddRange(GetOpeningPlanes(fOpening));
            }
        }
        catch
        {
            //ignored
        }

        return openingPlanes;
    }

    private List<StudBound> GetOpeningPlanes(FrameOpening fOpening)
    {
        List<StudBound> openingPlanes = new List<StudBound>();
        try
        {
            var leftPlane = GetMostOutsidePlane(fOpening, FrameSide.Left);
            var rightPlane = GetMostOutsidePlane(fOpening, FrameSide.Right);
            // Both sides are required, so callers can read the list in left/right pairs without a
            // missing partner.
            if (leftPlane != null && rightPlane != null)
            {
                openingPlanes.Add(leftPlane);
                openingPlanes.Add(rightPlane);
            }
        }
        catch
        {
            //ignored
        }

        return openingPlanes;
    }

    public List<TwoBoundingPlanes> GetOpeningBounds()
    {
        List<TwoBoundingPlanes> openingPlanes = new List<TwoBoundingPlanes>();
        try
        {
            foreach (var fOpening in _frame.FrameOpenings)
            {
                var plane = GetOpeningBound(fOpening);
                if (plane != null)
                    openingPlanes.Add(plane);
            }
        }
        catch
        {
            //ignored
        }

        return openingPlanes;
    }

    public TwoBoundingPlanes GetOpeningBound(FrameOpening fOpening)
    {
        TwoBoundingPlanes bound = null;
        try
        {
            var leftPlane = GetMostOutsidePlane(fOpening, FrameSide.Left);
            var rightPlane = GetMostOutsidePlane(fOpening, FrameSide.Right);
            if (leftPlane != null && rightPlane != null)
            {
                bound = new TwoBoundingPlanes(leftPlane.Plane, rightPlane.Plane);
            }
        }
        catch
        {
            //ignored
        }

        return bound;
    }

    private StudBound GetMostOutsidePlane(FrameOpening fOpening, FrameSide side)
    {
        Plane? plane = null;
        try
        {
            // By default only family instances with non-zero volume are candidates.
            // IncludeZeroVolumeElements swaps in a filter that accepts every element.
            Func<FamilyInstance, bool> volumeCheck = EltaTo.ElementUtils.VolumeUtils.IsNonZeroVolume;
            if (_options.IncludeZeroVolumeElements)
                volumeCheck = e => true;
            
            var trimmerOrKingStud = (Element)fOpening.GetMostOutsideTrimmerOrKingStud(_doc, side, volumeCheck);
            Curve curve;
            // Opening geometry is used both when there is no stud to align to and when alignment
            // with the opening sides is requested, even if a stud exists.
            if (trimmerOrKingStud == null || _options.AlignmentType == BetweenOpeningsStudAlignmentType.AlignWithOpeningSides)
            {
                // For a joined opening, the left bound comes from its leftmost member and the
                // right bound from its rightmost member, so one bound spans the whole group.
                if (fOpening.IsJoinedOpening())
                {
                    if (side == FrameSide.Left)
                    {
                        var leftOpening = fOpening.JoinedOpening.GetMostLeftOpening();
                        curve = leftOpening.OpeningInfo.GetLeftCurveWithOpeningOffset(
                            _frame.CommonWallFrameInfo.FrameV, leftOpening);
                    }
                    else
                    {
                        var righOpening = fOpening.JoinedOpening.GetMostRightOpening();
                        curve = righOpening.OpeningInfo.GetRightCurveWithOpeningOffset(
                            _frame.CommonWallFrameInfo.FrameV, righOpening);
                    }
                }
                else
                {
                    if (side == FrameSide.Left)
                        curve = fOpening.OpeningInfo.GetLeftCurveWithOpeningOffset(
                            _frame.CommonWallFrameInfo.FrameV, fOpening);
                    else
                        curve = fOpening.OpeningInfo.GetRightCurveWithOpeningOffset(
                            _frame.CommonWallFrameInfo.FrameV, fOpening);
                }
            }
            else
            {
                curve = trimmerOrKingStud.GetLocationCurveCurve();

                // AlignWithOpeningKinAxis keeps the stud's own axis. Any other stud-based
                // alignment moves the curve by half the stud's section.
                if (_options.AlignmentType != BetweenOpeningsStudAlignmentType.AlignWithOpeningKinAxis)
                {
                    // Half of B is the default. H is used instead when the stud does not connect
                    // on its B side relative to the frame axes. For example, with B 0.15 and H 0.3
                    // the shift is 0.075 or 0.15.
                    var halfDepth = trimmerOrKingStud.GetB() / 2;
                    if (!BeamCreator.IsConnectingToBSide(
                            trimmerOrKingStud as FamilyInstance,
                            _frame.CommonWallFrameInfo.FrameV.LeftToRight, _frame.CommonWallFrameInfo.FrameV.Normal))
                    {
                        halfDepth = trimmerOrKingStud.GetH() / 2;
                    }

                    // A left-side stud moves along LeftToRight and a right-side stud moves against
                    // it.
                    if (side == FrameSide.Left)
                        curve = curve.CreateTransformed(Transform.CreateTranslation(
                            _frame.CommonWallFrameInfo.FrameV.LeftToRight * halfDepth));
                    else
                        curve = curve.CreateTransformed(Transform.CreateTranslation(
                            _frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate() * halfDepth));
                }
            }

            // Only the midpoint's position along LeftToRight matters, because the plane's normal
            // is that direction.
            var pl = curve.GetMiddlePointOfCurve();
            if (pl != null)
                plane = Plane.CreateByNormalAndOrigin(_frame.CommonWallFrameInfo.FrameV.LeftToRight, pl);
        }
        catch
        {
            //ignored
        }

        // Any exception above leaves plane null and returns null. When a bound is created, it is
        // tagged as KingStud even if its curve came from a trimmer or from the opening side.
        if (plane != null)
            return new StudBound(plane, StudType.KingStud, side);
        return null;
    }
}
