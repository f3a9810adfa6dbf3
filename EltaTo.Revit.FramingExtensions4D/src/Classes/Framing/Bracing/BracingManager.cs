/*
 * Keeps a frame's bracing and corner bracing settings together with its diagonal brace segments.
 * It also offers static helpers that move a brace's two picked points by the configured offsets.
 * ApplyBraceOffsets works from the beam instances at each end, and ApplyBraceOffsetsForSupports
 * works from their curves. Both change the points through ref parameters and swallow any
 * exception, so a failure leaves the points wherever they had been moved so far.
 * BracingPickedPointInfo records what was picked at one end of a brace and resolves it to its
 * vertical and horizontal beams.
 */
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using JetBrains.Annotations;
using System.Collections.Generic;
using System.Xml.Serialization;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing
{
    public class BracingManager
    {
        public BracingInfo BracingSettings { get; set; }
        public BracingInfo CornerBracingSettings { get; set; }

        /// <summary>
        /// GetAllBeams and GetBraceByBeamUid both handle this list being null.
        /// </summary>
        public List<DiagonalFrameSegment> Braces { get; set; } = new List<DiagonalFrameSegment>();

        /// <summary>
        /// Leaves both settings null.
        /// </summary>
        public BracingManager()
        {
        }

        public BracingManager(BracingInfo bracingInfo, BracingInfo cornerBracingInfo)
        {
            BracingSettings = bracingInfo;
            CornerBracingSettings = cornerBracingInfo;
        }


        /// <summary>
        /// Moves startWithOffset off the member picked at the start, then sets or moves
        /// endWithOffset. For a plain brace each end is shifted along its own member. For a corner
        /// brace the end is placed from the offset start, either at a fixed offset or at the height
        /// given by CornerBraceSlope.
        /// </summary>
        public static void ApplyBraceOffsets(TotalFrame totalWallFrame, XYZ vectorBetweenPicked,XYZ vectorBetweenPicked2D, 
            BracingPickedPointInfo startInfo, BracingPickedPointInfo endInfo,
            ref XYZ startWithOffset, ref XYZ endWithOffset,
            FamilyInstance startBeamV, FamilyInstance startBeamH, FamilyInstance endBeamV, FamilyInstance endBeamH,
            BracingInfo bracingSettings, bool braceDrawDirectionIsFromTopToBottom)
        {
            try
            {
                // Plain braces move a vertical-plate pick by VerticalOffset; corner braces move it
                // by HorizontalOffset.
                double resultOffset = bracingSettings.VerticalOffset;
                XYZ bottomToTop = totalWallFrame.CommonWallFrameInfo.FrameV.BottomToTop;
                BracePickedType pickedType = startInfo.PickedSegmentType;

                if (bracingSettings.IsCornerBrace)
                {
                    resultOffset = bracingSettings.HorizontalOffset;
                }

                // isUp holds when vectorBetweenPicked points against bottom-to-top, or for a
                // corner brace drawn from top to bottom. Example: bottomToTop (0,0,1) and
                // vectorBetweenPicked (1,0,-2) give a dot product of -2, so isUp is true.
                bool isUp = bottomToTop.DotProduct(vectorBetweenPicked) < 0 || 
                            (bracingSettings.IsCornerBrace && 
                             braceDrawDirectionIsFromTopToBottom);
                // A horizontal pick moves along its member's line, turned to point the same way as
                // vectorBetweenPicked2D.
                if (pickedType == BracePickedType.Horizontal)
                {
                    XYZ vectorBeam = startBeamH.GetVectorOfElementLocationLine();
                    if (vectorBeam.DotProduct(vectorBetweenPicked2D) < 0)
                        vectorBeam = vectorBeam.Negate();

                    // If corner brace, always offset moving toward the opposite of the brace start insertion point 
                    if (bracingSettings.IsCornerBrace)
                    {
                        // A corner brace instead starts from the reverse of the side vector stored
                        // for the stud pick, and VectorUtils.PickVector reconciles it with the
                        // member's line.
                        vectorBeam = startInfo.VerticalStudPickedToSideVector.GetXYZ().Negate();
                        vectorBeam = VectorUtils.PickVector(startBeamH.GetVectorOfElementLocationLine(), vectorBeam);
                    }
                    startWithOffset += vectorBeam * bracingSettings.HorizontalOffset;
                }
                else if (pickedType == BracePickedType.VerticalPlate)
                {
                    // For a plain brace a vertical-plate start moves up by default and down when
                    // isUp, which is the reverse of what a vertical-plate end does further below.
                    XYZ vectorBeam = bottomToTop;
                    if (isUp)
                        vectorBeam = bottomToTop.Negate();

                    if (bracingSettings.IsCornerBrace)
                        vectorBeam = startInfo.HorizontalPlatePickedToSideVector.GetXYZ().Negate();

                    startWithOffset += vectorBeam * resultOffset;
                }

                // For a corner brace the end is not offset on its own member but placed from the
                // offset start.
                if (bracingSettings.IsCornerBrace)
                {
                    if (bracingSettings.CornerBracePlacementType == CornerBracePlacementType.FixedSlope)
                    {
                        // Fixed slope: the run is the distance from the offset start to the
                        // unbounded line of the end's vertical member, and the rise is that run
                        // times tan(CornerBraceSlope). Example: a run of 2 with a slope whose
                        // tangent is 1 gives a rise of 2.
                        Curve curve = endBeamV.GetLocationCurveCurve();
                        var projectedEnd = curve.MakeUnbound()
                            .GetPointProjected(startWithOffset);
                        var distance = startWithOffset.GetDistance(projectedEnd) *
                                       bracingSettings.CornerBraceSlope.SafeTan();
                        var newHorizontalCurveC = endBeamV.GetLocationCurveCurve().MakeUnbound();
                        var intersectionPointCorrector = startBeamH.GetLocationCurveCurve().MakeUnbound()
                            .GetCurvesIntersectionPoint(newHorizontalCurveC);
                        // The intersection of the start's horizontal line with the end's vertical
                        // line is null when the lines do not meet; in that case no correction
                        // distance is added.
                        if (intersectionPointCorrector != null)
                        {
                            var distIntCorrector = intersectionPointCorrector.GetDistance(projectedEnd);
                            distance += distIntCorrector;
                        }

                        XYZ vector = bottomToTop;
                        if (isUp) vector = bottomToTop.Negate();
                        // A stored horizontal-plate side vector overrides the up/down choice made
                        // from isUp.
                        if (startInfo.HorizontalPlatePickedToSideVector != null)
                            vector = startInfo.HorizontalPlatePickedToSideVector.GetXYZ().Negate();

                        // The end is projected onto the unbounded line of the start's horizontal
                        // member, then moved off that line by the computed distance.
                        endWithOffset = startBeamH.GetLocationCurveCurve().MakeUnbound().GetPointProjected(endWithOffset)
                                        + vector * distance;
                    }
                    else
                    {
                        // Without a fixed slope, the same placement uses VerticalOffset as the
                        // distance.
                        XYZ vector = bottomToTop;
                        if (isUp) vector = bottomToTop.Negate();
                        if (startInfo.HorizontalPlatePickedToSideVector != null)
                            vector = startInfo.HorizontalPlatePickedToSideVector.GetXYZ().Negate();

                        endWithOffset = startBeamH.GetLocationCurveCurve().MakeUnbound()
                            .GetPointProjected(endWithOffset)
                                        + vector * bracingSettings.VerticalOffset;
                    }
                }
                else
                {
                    // Plain brace: a horizontal end moves along its member in the direction of the
                    // negated 2D pick vector. A vertical-plate end moves down by default and up
                    // when isUp.
                    if (endInfo.PickedSegmentType == BracePickedType.Horizontal)
                    {
                        XYZ vectorBeam = endBeamH.GetVectorOfElementLocationLine();
                        if (vectorBeam.DotProduct(vectorBetweenPicked2D.Negate()) < 0)
                            vectorBeam = vectorBeam.Negate();
                        endWithOffset += vectorBeam * bracingSettings.HorizontalOffset;
                    }
                    else if (endInfo.PickedSegmentType == BracePickedType.VerticalPlate)
                    {
                        XYZ vectorBeam = bottomToTop.Negate();
                        if (isUp)
                            vectorBeam = bottomToTop;
                        endWithOffset += vectorBeam * resultOffset;
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Works like ApplyBraceOffsets but from member curves, and always in the corner style.
        /// Both picks move against their stored side vectors, and the draw direction alone can set
        /// isUp. The fixed-slope placement applies whenever CornerBracePlacementType is FixedSlope,
        /// whether or not IsCornerBrace is set.
        /// </summary>
        public static void ApplyBraceOffsetsForSupports(TotalFrame totalWallFrame, XYZ vectorBetweenPicked,XYZ vectorBetweenPicked2D, 
            BracingPickedPointInfo startInfo, BracingPickedPointInfo endInfo,
            ref XYZ startWithOffset, ref XYZ endWithOffset,Curve startBeamV, Curve startBeamH, Curve endBeamV, Curve endBeamH,
            BracingInfo bracingSettings, bool braceDrawDirectionIsFromTopToBottom)
        {
            try
            {
                double resultOffset = bracingSettings.VerticalOffset;
                XYZ bottomToTop = totalWallFrame.CommonWallFrameInfo.FrameV.BottomToTop;
                BracePickedType pickedType = startInfo.PickedSegmentType;
                if (bracingSettings.IsCornerBrace)
                {
                    resultOffset = bracingSettings.HorizontalOffset;
                }

                bool isUp = bottomToTop.DotProduct(vectorBetweenPicked) < 0 ||
                            braceDrawDirectionIsFromTopToBottom;
                if (pickedType == BracePickedType.Horizontal)
                {
                    // If corner brace, always offset moving toward the opposite of the brace start insertion point 
                    XYZ vector = startInfo.VerticalStudPickedToSideVector.GetXYZ().Negate();
                    vector = VectorUtils.PickVector(startBeamH.GetVectorOfCurve(), vector);
                    startWithOffset += vector * bracingSettings.HorizontalOffset;
                }
                else if (pickedType == BracePickedType.VerticalPlate)
                {
                    var vector = startInfo.HorizontalPlatePickedToSideVector.GetXYZ().Negate();
                    startWithOffset += vector * resultOffset;
                }

                if (bracingSettings.CornerBracePlacementType == CornerBracePlacementType.FixedSlope)
                {
                    Curve curve = endBeamV;
                    var projectedEnd = curve.MakeUnbound()
                        .GetPointProjected(startWithOffset);
                    var distance = startWithOffset.GetDistance(projectedEnd) *
                                    bracingSettings.CornerBraceSlope.SafeTan();
                    var newHorizontalCurveC = endBeamV.MakeUnbound();
                    var intersectionPointCorrector = startBeamH.MakeUnbound()
                        .GetCurvesIntersectionPoint(newHorizontalCurveC);
                    if (intersectionPointCorrector != null)
                    {
                        var distIntCorrector = intersectionPointCorrector.GetDistance(projectedEnd);
                        distance += distIntCorrector;
                    }

                    XYZ vector = bottomToTop;
                    if (isUp)
                    {
                        vector = bottomToTop.Negate();
                    }

                    if (startInfo.HorizontalPlatePickedToSideVector != null)
                        vector = startInfo.HorizontalPlatePickedToSideVector.GetXYZ().Negate();

                    endWithOffset = startBeamH.MakeUnbound()
                        .GetPointProjected(endWithOffset) + vector * distance;
                }
                else if (endInfo.PickedSegmentType == BracePickedType.Horizontal)
                {
                    // Both non-slope end branches move the end by VerticalOffset, even when the
                    // end is horizontal.
                    XYZ vector = endInfo.VerticalStudPickedToSideVector.GetXYZ().Negate();
                    vector = VectorUtils.PickVector(endBeamH.GetVectorOfCurve(), vector);
                    endWithOffset += vector * bracingSettings.VerticalOffset;
                }
                else
                {
                    // Any end type other than Horizontal, including a vertical plate, takes this
                    // branch.
                    var vector = endInfo.HorizontalPlatePickedToSideVector.GetXYZ().Negate();
                    endWithOffset += vector * bracingSettings.VerticalOffset;
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Never returns null. A null Braces list or an outer exception gives an empty or partial
        /// list.
        /// </summary>
        [NotNull]
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            List<FamilyInstance> result = new List<FamilyInstance>();
            try
            {
                if (Braces != null)
                {
                    foreach (DiagonalFrameSegment brace in Braces)
                    {
                        // Each brace has its own try, so one failing brace keeps the beams already
                        // collected and does not stop later braces.
                        try
                        {
                            result.AddRange(brace.GetAllBeams(doc));
                        }catch
                        {
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            return result;
        }

        /// <summary>
        /// braceUid is matched as a beam id against each brace's beam manager, and the first brace
        /// holding it is returned. Braces with a null profile curve or a null manager are skipped.
        /// Null is returned when nothing matches or an exception occurs.
        /// </summary>
        public DiagonalFrameSegment GetBraceByBeamUid(string braceUid)
        {
            try
            {
                return 
                    Braces?.Find(x=>x?.ProfileCurve?.FramingBeamsMngr!=null && x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(braceUid)  );
            }
            catch
            {
            }
            return null;
        }
    }

    /// <summary>
    /// Describes one end of a picked brace: the picked member, the closest member crossing it, the
    /// type of each, and the side vectors that the offset helpers negate to choose a move
    /// direction. IntersectionPoint is not written to XML.
    /// </summary>
    public class BracingPickedPointInfo
    {
        public LineBeamAndSegmentUID ClosestIntersectingSegment { get; set; }
        public BracePickedType ClosestIntersectingSegmentType { get; set; } = BracePickedType.Horizontal;
        /// <summary>
        /// Stored as serializable XYZ values and converted to Revit XYZ with GetXYZ when used.
        /// </summary>
        public Extentions.Serialization.XYZ VerticalStudPickedToSideVector { get; set; }
        public Extentions.Serialization.XYZ HorizontalPlatePickedToSideVector { get; set; }
        public LineBeamAndSegmentUID PickedSegment { get; set; }
        public BracePickedType PickedSegmentType { get; set; } = BracePickedType.Horizontal;

        /// <summary>
        /// Both segment types stay Horizontal until they are set.
        /// </summary>
        public BracingPickedPointInfo(LineBeamAndSegmentUID pickedSegment)
        {
            PickedSegment = pickedSegment;
        }

        [XmlIgnore]
        public XYZ IntersectionPoint { get; set; }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to read this class back.
        /// </summary>
        public BracingPickedPointInfo()
        {
        }

        /// <summary>
        /// A vertical pick (a stud or a vertical plate) is the vertical beam and the closest
        /// crossing member is the horizontal one; a horizontal pick is the reverse. The elements
        /// are null when they are missing or are not FamilyInstances.
        /// </summary>
        public void GetCornerBeams(Document doc, out FamilyInstance beamV,
            out FamilyInstance beamH)
        {
            if (PickedSegmentType != BracePickedType.Horizontal)
            {
                beamV = CollectorUtils.GetElement(doc,
                    PickedSegment.SegmentBeamUID) as FamilyInstance;
                beamH = CollectorUtils.GetElement(doc,
                    ClosestIntersectingSegment.SegmentBeamUID) as FamilyInstance;
            }
            else
            {
                beamH = CollectorUtils.GetElement(doc,
                    PickedSegment.SegmentBeamUID) as FamilyInstance;
                beamV = CollectorUtils.GetElement(doc,
                    ClosestIntersectingSegment.SegmentBeamUID) as FamilyInstance;
            }
        }
    }
}
