/*
 * Places one brace between a member to be supported and a frame stud, records it in the frame's
 * bracing data, and runs the follow-up steps the brace needs. Add works in a support plane built
 * by GetSupportPlaneAndFakeLeftDirection, which also swaps in a left-to-right direction taken from
 * the supported member. Both picked points are projected onto their members. Both brace end
 * records receive the same crossing of the two unbounded member lines, and offsets then move the
 * end points apart. After the family instance is created, parameters, joins, marks, coping, slopes
 * and formulas are set in sequence with regenerations in between. The global transaction is
 * committed only when every step succeeds.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.CreateElementUtils;
using EltaTo.ProgressBar;
using EltaTo.Revit.Extentions;
using EltaTo.Revit.Extentions.InsertElements;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameSupport.Controller;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using EltaTo.Geometry;
using static EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrame;
using static EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace.BraceUpdater;
using static EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common.PlateFrameExtensionUtils;
using static EltaTo.Revit.FramingExtensions4D.Classes.Utils.BeamCreator;
using Result = Autodesk.Revit.UI.Result;
using EltaTo.Revit.Extentions.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing
{
    /// <summary>
    /// Each call to Add places a single brace in the document held by this instance.
    /// </summary>
    public class FrameSupportBraceCreator
    {
        private UIDocument _uidoc;
        /// <summary>
        /// Document used for every placement, regeneration and beam search; it is read from the
        /// UIDocument once, in the constructor.
        /// </summary>
        private readonly Document _doc;
        
        public FrameSupportBraceCreator(UIDocument uidoc)
        {
            _uidoc = uidoc;
            _doc = uidoc.Document;
        }

        /// <summary>
        /// Returns Failed when bracing is switched off, when frameAndHost is null, when the user
        /// cancels progress, or when any step throws; it returns Succeeded only after the commit.
        /// Only the first frame of frameAndHost is used.
        /// </summary>
        public Result Add(WallAndFrames frameAndHost, FamilyInstance elementToSupport, XYZ elementToSupportPickedPoint, FamilyInstance frameStud, XYZ frameStudPickedPoint, Brace.BraceAddPossiton bracePosition, BracingInfo braceSettings, bool disableFullUpdate = false)
        {
            try
            {
                //switch the QR window to allow braces
                if (!braceSettings.InsertBraces)
                {
                    // Refuses before anything in the document is touched.
                    MessageBoxUtilities.ShowMessage1(
                        Ac.Mui.Localization.GetString("messageBracingIsNotAllowed"),
                        MessageBoxIcon.Warning, true, false);
                    return Result.Failed;
                }

                if (frameAndHost != null)
                {
                    // Works on a copy, so the two flags set next do not change the caller's
                    // settings object.
                    braceSettings = ObjectCopier.CloneXML(braceSettings);
                    braceSettings.IsFrameSupportBrace = true;
                    braceSettings.IsCornerBrace = true;
                    var frame = frameAndHost.Frames[0];
                    var frameHost = frameAndHost.FrameHost;

                    // The bracing manager must exist before the new brace is appended to its
                    // Braces list further down.
                    frame.InitBracingManagerIfEmpty(frame.GetDefaultFrameInfo());

                    XYZ normo = frame.CommonWallFrameInfo.FrameV.BottomToTop;

                    // True when the vector from the supported member's pick to the stud's pick is
                    // not judged to point toward BottomToTop, with tolerance 0. It later decides
                    // the offset side and the draw-direction flag.
                    var firstPickedInBottom = !VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(elementToSupportPickedPoint, frameStudPickedPoint), normo, 0);

                    //type
                    var typeOfBrace = BraceUtils.GetBraceSymbol(braceSettings, frame, elementToSupport, true);

                    // Cancel check before any element is created, so nothing is committed on this
                    // path.
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return Result.Failed;
                    }


                    // Starts as the frame's vectors; it receives the replaced LeftToRight from the
                    // call below, and the brace angle near the end is measured against it.
                    var vectors = frame.CommonWallFrameInfo.FrameV;
                    //Important: Due to different Displaces (bottom and top) in the frame, geometrically the horizontal lines are not parallel - so we fake them has
                    var elementToSupportLc = IntersectingVerticalElementsProvider.GetHorizontalCurve(elementToSupport);
                    var frameStudLc = frameStud.GetLocationCurveCurve();
                    // Builds the plane used for every 2D projection that follows.
                    var supportPlane = GetSupportPlaneAndFakeLeftDirection(elementToSupportLc, frameStudLc, ref vectors);
                    //we project to fake interpretation of 2D since the frame might have displaces
                    elementToSupportPickedPoint = ProjectionUtils.GetPointProjected(elementToSupportLc, elementToSupportPickedPoint);
                    // Each pick is moved onto its own member's line, so later vectors and
                    // distances ignore how far off the line the click was.
                    frameStudPickedPoint = ProjectionUtils.GetPointProjected(frameStudLc, frameStudPickedPoint);

                    // Direction between the two picks within the support plane. The next line
                    // reduces it by PickVector against the frame's own LeftToRight.
                    var vectorBetweenPicked2D = VectorUtils.GetVectorOnPlane(elementToSupportPickedPoint, frameStudPickedPoint, supportPlane);

                    var pickedVectorBetween2D = VectorUtils.PickVector(frame.CommonWallFrameInfo.FrameV.LeftToRight, vectorBetweenPicked2D);

                    //we search is any of the picked segment
                    var lineBeamAndSegmentUIDOfSupportBrace = SegmentsInFameExtensions.FindAnySegmentByBeamUid(frame, elementToSupport.UniqueId, out StudType studType);
                    var lineBeamAndSegmentUIDFrameStud = SegmentsInFameExtensions.FindAnySegmentByBeamUid(frame, frameStud.UniqueId, out studType);


                    // The "as Line" casts give null segment lines when a location curve is not a
                    // straight line.
                    var startStudDummy = new LineBeamAndSegmentUID(elementToSupportLc as Line, lineBeamAndSegmentUIDOfSupportBrace, elementToSupport);
                    var endStudDummy = new LineBeamAndSegmentUID(frameStudLc as Line, lineBeamAndSegmentUIDFrameStud, frameStud);
                    // frameStudProjected holds the unbounded line of the element to support, and
                    // elementToSupportProjected that of the frame stud.
                    var frameStudProjected = CurveUtils.MakeUnbound(elementToSupportLc);
                    var elementToSupportProjected = CurveUtils.MakeUnbound(frameStudLc);
                    // The first 3D intersection is overwritten. The lines are intersected again
                    // after projection onto the support plane, because members with different
                    // displaces may not meet in 3D.
                    var middleIntersectionPoint =
                        Geometry.IntersectionUtils.GetCurvesIntersectionPoint(frameStudProjected, elementToSupportProjected);

                    //for vertical, and horizontal one lines is not in the plane- we project them
                    middleIntersectionPoint = Geometry.IntersectionUtils.GetCurvesIntersectionPoint(ProjectionUtils.CurveProjectionOnPlane(frameStudProjected, supportPlane), ProjectionUtils.CurveProjectionOnPlane(elementToSupportProjected, supportPlane));

                    // The supported member is treated as the horizontal pick, crossed by the frame
                    // stud as vertical; the stud entry is given an empty segment UID. Its side
                    // vector points from the supported member's pick to that pick's projection on
                    // the stud's unbounded line.
                    var startPickedInfo = new BracingPickedPointInfo(startStudDummy)
                    {
                        PickedSegmentType = BracePickedType.Horizontal,
                        IntersectionPoint = middleIntersectionPoint,
                        ClosestIntersectingSegment = new LineBeamAndSegmentUID(frameStudLc as Line, string.Empty, frameStud),
                        ClosestIntersectingSegmentType = BracePickedType.Vertical,
                        VerticalStudPickedToSideVector = new Revit.Extentions.Serialization.XYZ(VectorUtils.GetVectorOnPlane(elementToSupportPickedPoint, ProjectionUtils.GetPointProjected(elementToSupportProjected, elementToSupportPickedPoint), supportPlane)),
                    };

                    // Mirror of the start record: the stud is the vertical pick, crossed by the
                    // supported member. Its side vector runs from the stud's pick to that pick's
                    // projection on the supported member's unbounded line.
                    var endPickedInfo = new BracingPickedPointInfo(endStudDummy)
                    {
                        PickedSegmentType = BracePickedType.Vertical,
                        IntersectionPoint = middleIntersectionPoint,
                        ClosestIntersectingSegment = new LineBeamAndSegmentUID(elementToSupportLc as Line, string.Empty, elementToSupport),
                        ClosestIntersectingSegmentType = BracePickedType.Horizontal,
                        HorizontalPlatePickedToSideVector = new Revit.Extentions.Serialization.XYZ(VectorUtils.GetVectorOnPlane(
                            VectorUtils.GetVector(frameStudPickedPoint, ProjectionUtils.GetPointProjected(frameStudProjected, frameStudPickedPoint)), supportPlane)),
                    };

                    // Both end points are the same crossing point here; only
                    // ApplyBraceOffsetsForSupports, which takes them by ref, can move them apart
                    // before the brace line is built.
                    var braceStartPoint = startPickedInfo.IntersectionPoint;
                    var braceEndPoint = endPickedInfo.IntersectionPoint;

                    // Left and right corner beams for the bottom come from the start record, and
                    // those for the top from the end record. They feed the offsets, end data,
                    // slopes and parameter copying below.
                    startPickedInfo.GetCornerBeams(_doc, out var lCornerBeamBottomArr, out var rCornerBeamBottomArr);
                    endPickedInfo.GetCornerBeams(_doc, out var lCornerBeamTopArr, out var rCornerBeamTopArr);

                    // The same flag is stored later as BraceDrawDirectionIsFromTopToBottom.
                    var hasInsertLeft = firstPickedInBottom;

                    //Create a new line, to define the draw direction
                    BracingManager.ApplyBraceOffsetsForSupports(
                        frame, vectorBetweenPicked2D, pickedVectorBetween2D,
                        startPickedInfo, endPickedInfo,
                        ref braceStartPoint, ref braceEndPoint,
                        lCornerBeamBottomArr.GetLocationCurveCurve(),
                        rCornerBeamBottomArr.GetLocationCurveCurve(),
                        lCornerBeamTopArr.GetLocationCurveCurve(),
                        rCornerBeamTopArr.GetLocationCurveCurve(),
                        braceSettings,
                        hasInsertLeft);

                    // Built from the offset end points; it is both the placement line of the
                    // instance and the line held in the brace data.
                    Line bracingLine = LineUtils.NewLineBound(braceStartPoint, braceEndPoint);
                    // The level comes from the supported member; the same level is set again as
                    // the reference level after the first regeneration.
                    var levelOnFace = LevelUtils.GetLevel(elementToSupport);






                    //place in project
                    var placedBrace = CreateFamilyInstanceUtils.NewFamilyInstance(_doc, bracingLine, typeOfBrace, levelOnFace, StructuralType.Beam);

                    // Joins are disallowed only when the frame's tool settings ask for it.
                    if (frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value)
                    {
                        DisallowJoins(placedBrace);
                    }



                    //Set parameters

                    StudInfo.PersistOn(placedBrace, frameHost.UniqueId);
                    // Regenerates so the new instance is up to date before its level and common
                    // parameters are written.
                    DocumentRefreshUtils.RegenerateDocument(placedBrace.Document);


                    SetReferenceLevel(placedBrace, LevelUtils.GetLevel(elementToSupport));

                    SetCenterAndOtherCommonParameters(placedBrace, frame.GetCreateBeamData());

                    DocumentRefreshUtils.RegenerateDocument(placedBrace.Document);

                    BraceUtils.ResetBraceInsertLeftRightParameter(placedBrace);

                    //create the data
                    var singleBrace = new DiagonalFrameSegment(bracingLine, 0, FrameSide.Left, bracePosition, braceSettings.BuildInPlace, braceSettings);
                    // The brace data is built with index 0 and the Left side. It keeps both end
                    // records, the draw-direction flag and the placed instance, and is appended to
                    // the bracing manager before end data and offsets are set.
                    singleBrace.StartInfo = startPickedInfo;
                    singleBrace.EndInfo = endPickedInfo;
                    singleBrace.BraceDrawDirectionIsFromTopToBottom = hasInsertLeft;
                    singleBrace.ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(placedBrace));
                    frame.BracingManager.Braces.Add(singleBrace);




                    //Connect to other beams (cut, join wall)
                    //we assign the ends of the braces to intersecting beams
                    SetBraceStartEndData(singleBrace, placedBrace, rCornerBeamBottomArr, lCornerBeamBottomArr, rCornerBeamTopArr, lCornerBeamTopArr, frame);

                    // Offsets and rotation are derived with the supported member's symbol, not the
                    // brace type.
                    SetLeftRightAndSideOffsetAndRotate(placedBrace, singleBrace, frame, elementToSupport.Symbol, braceSettings);

                    DocumentRefreshUtils.RegenerateDocument(_doc);

                    SetExtended(placedBrace, false);

                    // The frame's updater supplies the marker used next, the main layer for
                    // persisting the frame, and the optional full update at the end.
                    var updater = FramingUpdater.GetUpdaterForFrame(frameHost, frame);

                    if (frame.BracingManager != null)
                    {

                        DocumentRefreshUtils.RegenerateDocument(_doc);
                        // Marks are assigned to the bracing manager's members as bracing studs,
                        // after a regeneration.
                        updater.GetFrameMarker().SetFramingMark(frame.BracingManager, StudType.BracingStud);
                    }

                    DocumentRefreshUtils.RegenerateDocument(placedBrace.Document);

                    //Cutting off Braces and Coping
                    var copingDist = frame.CommonWallFrameInfo.ToolsSettings.CopingDistance;
                    // Both beam lists are read after the new brace was added to the bracing
                    // manager, and are passed to the coping search along with the copy distance.
                    var noggingAndCutsBeams = frame.GetCutOpeningNoggingBeams(_doc);
                    var bracingBeams = frame.GetBracingBeams(_doc);
                    TotalFrameCutUtils.CopeBracingWithSearch(_doc, placedBrace, copingDist, GetCutOnEndsSearchDistance(frame), braceSettings, frame, noggingAndCutsBeams, bracingBeams);

                    //Find plate connection for struts connecting to plates
                    FindLeftRightPlatesForBrace(frame, singleBrace, _doc);
                    //Update the formulas for length and set length
                    UpdateBraceParameters(placedBrace, singleBrace, frame, frame.CommonWallFrameInfo.FrameV);

                    //here because it needs model update
                    frame.PersistOn(frameHost, updater.MainLayer);




                    //cut and coping
                    if (startPickedInfo.PickedSegmentType == BracePickedType.Horizontal)
                    {
                        // startPickedInfo was set to Horizontal above, so the bottom slope is
                        // taken from the left bottom corner beam.
                        SetBracingBottomSlope(placedBrace, lCornerBeamBottomArr, frame);
                    }
                    else
                    {
                        SetBracingBottomSlope(placedBrace, rCornerBeamBottomArr, frame);
                    }

                    // endPickedInfo was set to Vertical above, so the top slope is taken from the
                    // right top corner beam.
                    if (endPickedInfo.PickedSegmentType == BracePickedType.Horizontal)
                    {
                        SetBracingTopSlope(placedBrace, lCornerBeamTopArr, frame);
                    }
                    else
                    {
                        SetBracingTopSlope(placedBrace, rCornerBeamTopArr, frame);
                    }

                    // Copies parameters from the frame's vertical stud symbol onto the brace.
                    NoggingUpdaterUtils.CopyParameters(updater._frameManager.FramingSymbols.VerticalStudSymbol.Symbol, null, placedBrace);


                    if (startPickedInfo.PickedSegmentType == BracePickedType.Horizontal)
                    {
                        // As with the bottom slope, the start record's Horizontal type selects the
                        // left bottom corner beam as the parameter source.
                        NoggingUpdaterUtils.CopyParameterFromJoinedElement(placedBrace, lCornerBeamBottomArr);
                    }
                    else
                    {
                        NoggingUpdaterUtils.CopyParameterFromJoinedElement(placedBrace, rCornerBeamBottomArr);
                    }


                    //Find an angle, set a supplementary angle as angle rotate parameter
                    BraceUtils.SetBraceAngle(AngleUtils.GetMinAngle(VectorUtils.GetVector(braceStartPoint, braceEndPoint), vectors.LeftToRight), bracingLine, vectors, placedBrace);

                    // Build-in-place is written from the copied settings, which keep the caller's
                    // value.
                    SetBuildInPlace(placedBrace, braceSettings.BuildInPlace);

                    DocumentRefreshUtils.RegenerateDocument(_doc);
                    // Recalculates formulas for both ends of the new brace only, using the frame's
                    // start-to-end direction.
                    BeamAutoParameterFiller.AutoCalculateFormulas(_doc, frame,
                      new List<FamilyInstance>() { placedBrace },
                      frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(),
                      CalculateFormulasForEnds.Both,
                      true);

                    // The full frame update runs only when none of the two global short-update
                    // settings and the disableFullUpdate argument asks to skip it.
                    if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible && !disableFullUpdate && !GLOBAL_SETTINGS.BraceOperationsAlwaysForceShortUpdate)
                        updater.UpdateFrame(frame);

                    // Reached only after every step above succeeded; the failure paths return
                    // without committing.
                    GlobalTransaction.CommitTransactionWallPlus();

                    return Result.Succeeded;
                }
            }
            catch
            {
                // ignored
            }

            // Reached when frameAndHost is null or any exception was swallowed.
            return Result.Failed;
        }
        /// <summary>
        /// Returns a plane through the supported member's middle, its end point, and a point along
        /// the frame stud. It also overwrites frameVectors.LeftToRight with the supported member's
        /// direction flattened onto the plane normal to BottomToTop. The three points must not lie
        /// on one line, or they define no plane.
        /// </summary>
        public static Plane GetSupportPlaneAndFakeLeftDirection(Curve elementToSupportLc, Curve frameStudLc, ref FrameVectors frameVectors)
        {
            var middlePoint = elementToSupportLc.GetMiddlePointOfCurve();
            var endPoint = elementToSupportLc.GetEndPoint(1);
            // The offset along the stud keeps this third point off the supported member's line.
            // Example: support from (0,0,0) to (4,0,0) with middle point (2,0,0), and a stud along
            // (0,0,1) through x=2. The projection is (2,0,0), the same as the middle point; with a
            // unit stud vector the offset gives (2,0,10), and the plane is the XZ plane.
            var endPointProjectedOnFrameStud = frameStudLc.GetPointProjected(middlePoint) + frameStudLc.GetVectorOfCurve() * 10;
            // Removing the BottomToTop component means the new LeftToRight lies across the frame
            // even when the supported member slopes.
            var vectorPointedOnFrame = elementToSupportLc.GetVectorOfCurve().GetVectorOnPlane(Plane.CreateByNormalAndOrigin(frameVectors.BottomToTop, XYZ.Zero));
            frameVectors.LeftToRight = vectorPointedOnFrame;
            return Plane.CreateByThreePoints(middlePoint, endPoint, endPointProjectedOnFrameStud);
        }
    }
}
