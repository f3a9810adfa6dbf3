/*
 * Places one brace interactively and returns a Revit Result. AddBrace takes a start member and
 * point from the caller and asks the user for an end member, using a selection filter chosen by
 * the corner brace setting. Both picks are projected onto their member curves and turned into
 * BracingPickedPointInfo ends, which are then offset. The resulting line is checked against
 * openings and angle limits. A beam is then created, registered as a DiagonalFrameSegment in the
 * frame's BracingManager, coped, marked, sloped and parameterised before the frame is persisted
 * and the global transaction committed. The smaller helpers handle horizontal detection, brace
 * symbol, signed angle and left/right insert flags.
 */
using EltaTo.Common;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.CreateElementUtils;
using EltaTo.Geometry;
using EltaTo.Geometry.Comparers;
using EltaTo.ProgressBar;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.Extentions.InsertElements;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameSupport.Controller;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Revit.UnitUtilities;
using EltaTo.Utilities.GenericUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using EltaTo.CommonControls.UI.MessageBoxEx;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing
{
    /// <summary>
    /// Holds no state of its own; AddBrace reads and changes frame state only through the
    /// TotalFrame it takes from WallAndFrames and through the Revit document.
    /// </summary>
    public static class BraceUtils
    {
        /// <summary>
        /// Main function to add brace
        /// </summary>
        public static Autodesk.Revit.UI.Result AddBrace(UIDocument _uidoc, WallAndFrames frameAndHost,
            FamilyInstance startStudPicked,
            XYZ startStudPickedPointPicked,
            out FamilyInstance finalEndStud,
            out XYZ finalEndStudPickedPoint,
            Brace.BraceAddPossiton bracePossition,
            BracingInfo braceSettings)
        {
            // The end pick stays null when the user picks nothing, and the method then falls
            // through to Result.Failed.
            XYZ endStudPickedPoint = null;
            FamilyInstance endStud = null;

            // The out values must be set before any return, including the catch. From the point
            // where the end member is known, they hold the user's pick even if a later check
            // returns Failed.
            finalEndStud = null;
            finalEndStudPickedPoint = null;

            // Every exception below, including one raised inside the inner try after its finally
            // has run, ends as Result.Failed and skips the commit.
            try
            {
                Document document = _uidoc.Document;
                // Copied into locals because the start and end may be swapped further down, while
                // the caller's arguments stay untouched.
                FamilyInstance startStud = startStudPicked;
                XYZ startStudPickedPoint = startStudPickedPointPicked;

                // Only the first entry of Frames is used; a null frameAndHost goes straight to
                // Result.Failed.
                if (frameAndHost != null)
                {
                    var frame = frameAndHost.Frames[0];
                    var host = frameAndHost.FrameHost;

                    var studType = StudType.INVALID;
                    // Evaluated here for the picked start member and evaluated again if the start
                    // and end are swapped, so it always describes the current start.
                    bool isStartHorizontal = IsHorizontal(startStud, frame);

                    if (frame != null)
                    {
                        // Makes sure the frame has a bracing manager before the user is asked to
                        // pick, since the brace is later added to frame.BracingManager.Braces.
                        frame.InitBracingManagerIfEmpty(frame.GetDefaultFrameInfo());
                    }

                    // If reading IsCornerBrace throws, the default true keeps the code on the
                    // corner brace selection path.
                    bool isCornerBrace = true;
                    try
                    {
                        isCornerBrace = braceSettings.IsCornerBrace;
                    }
                    catch
                    {
                    }

                    // Non-corner braces accept any stud or plate of this frame, but the filter is
                    // told to reject existing brace beams as end members.
                    if (!isCornerBrace)
                    {
                        var stddInNeededFrameSelector = new StudInNeededFrameSelectionFilter(frame, new StudSelectionFilter());
                        stddInNeededFrameSelector.DontAcceptBraceBeams = true;

                        endStud = StudSelectionManager.GetSingleStud(_uidoc, frame, out endStudPickedPoint, FramingLocalizationUtils.GetString("messageSelectStudOrPlate"), stddInNeededFrameSelector);
                    }
                    else
                    {
                        if (isStartHorizontal && !braceSettings.IsCornerBrace)
                        {
                            endStud = StudSelectionManager.GetSingleStud(_uidoc, frame, out endStudPickedPoint, FramingLocalizationUtils.GetString("messageSelectStudOrPlate"), new OnlyHorizontalStudSelectionFilter(frame));
                        }
                        else if (braceSettings.IsCornerBrace)
                        {
                            // Corner braces only accept vertical studs, and the prompt is switched
                            // to the stud-only message to match that filter.
                            string pick = FramingLocalizationUtils.GetString("messageSelectStudOrPlate");
                            if (braceSettings.IsCornerBrace)
                            {
                                pick = FramingLocalizationUtils.GetString("messageSelectStud");
                            }
                            endStud = StudSelectionManager.GetSingleStud(_uidoc, frame, out endStudPickedPoint, pick, new OnlyVerticalStudSelectionFilter(document, frame));
                        }
                    }

                    // The selection is cleared right after picking, so the picked member is not
                    // left selected whatever the outcome.
                    SelectionUtils.ClearSelection(_uidoc);

                    if (endStud != null)
                    {
                        XYZ vUp = frame.CommonWallFrameInfo.FrameV.BottomToTop;
                        // Vector from the start pick to the end pick; it decides below whether the
                        // picks come in bottom-to-top order.
                        XYZ fs = VectorUtils.GetVector(startStudPickedPoint, endStudPickedPoint);

                        finalEndStud = endStud;
                        finalEndStudPickedPoint = endStudPickedPoint;

                        bool braceDrawDirectionEqualToWallDrawBottomTopDirection = false;

                        bool vectorPoinitingToSameAsFrameDirectionBottomToTop = VectorUtils.IsVectorPointingToSide(fs, vUp);

                        // When the pick vector is not on the BottomToTop side of the frame,
                        // non-corner picks are swapped, including their points. The old end
                        // becomes the start, and the start's horizontal flag is refreshed. Corner
                        // braces keep the pick order, but the flag is set in both cases.
                        if (!vectorPoinitingToSameAsFrameDirectionBottomToTop)
                        {
                            if (!braceSettings.IsCornerBrace)
                            {
                                SwapUtills.Swap(ref endStudPickedPoint, ref startStudPickedPoint);
                                SwapUtills.Swap(ref startStud, ref endStud);

                                isStartHorizontal = IsHorizontal(startStud, frame);
                            }

                            braceDrawDirectionEqualToWallDrawBottomTopDirection = true;
                        }

                        if (frame != null)
                        {
                            frame.InitBracingManagerIfEmpty(frame.GetDefaultFrameInfo());

                            // The user has already picked both members at this point, yet nothing
                            // has been created, so returning here leaves the model as it was.
                            if (!braceSettings.InsertBraces)
                            {
                                MessageBoxUtilities.ShowMessage1(Localization.GetString("messageBracingIsNotAllowed"), MessageBoxIcon.Warning, true, false);
                                return Result.Failed;
                            }

                            // The symbol must be known before any geometry work; a user cancel in
                            // the progress window is checked right after and also aborts with
                            // nothing created.
                            FamilySymbol braceSym = GetBraceSymbol(braceSettings, frame, startStud, isStartHorizontal);

                            if (Progress.IsShown && Progress.WasTerminatedByUser)
                            {
                                return Result.Failed;
                            }

                            var tbl = frame.CommonWallFrameInfo.FrameV;

                            // LeftToRight is kept as the reference direction for the brace angle
                            // measured further down.
                            XYZ currentLayerStartToLeftVector = tbl.LeftToRight;

                            var isEndHorizontal = IsHorizontal(endStud, frame);

                            var curveStartOriginal = LocationUtils.GetLocationCurveCurve(startStud);
                            var curveEndOriginal = LocationUtils.GetLocationCurveCurve(endStud);

                            // For corner braces, a horizontal member's curve comes from
                            // IntersectingVerticalElementsProvider instead of its location curve,
                            // and the pick point is projected onto that curve.
                            if (braceSettings.IsCornerBrace && isStartHorizontal)
                            {
                                curveStartOriginal = IntersectingVerticalElementsProvider.GetHorizontalCurve(startStud);
                            }

                            if (braceSettings.IsCornerBrace && isEndHorizontal)
                            {
                                curveEndOriginal = IntersectingVerticalElementsProvider.GetHorizontalCurve(endStud);
                            }

                            // The working plane passes through the first endpoint of the start
                            // curve and uses the host face normal, so both picks are compared in
                            // one layer plane after being projected onto their member curves.
                            var originPoint = curveStartOriginal.GetEndPoint(0);
                            var plnAtLayer = PlaneUtils.NewPlane(host.Fv.Normal, originPoint);

                            startStudPickedPoint = ProjectionUtils.GetPointProjected(curveStartOriginal, startStudPickedPoint);
                            endStudPickedPoint = ProjectionUtils.GetPointProjected(curveEndOriginal, endStudPickedPoint);

                            var stdStudPickedPointToEndStudPickedPoint = VectorUtils.GetVectorOnPlane(startStudPickedPoint, endStudPickedPoint, plnAtLayer);

                            // Direction built by PickVector from the frame's LeftToRight and the
                            // pick vector. The start end receives its negation and the end
                            // receives it unchanged when the brace end infos are computed.
                            var currentLayerLeftStartToRightVector = VectorUtils.PickVector(frame.CommonWallFrameInfo.FrameV.LeftToRight, stdStudPickedPointToEndStudPickedPoint);

                            var startStudSegment = frame.FindAnySegmentByBeamUid(startStud.UniqueId, out studType);
                            var endStudSegment = frame.FindAnySegmentByBeamUid(endStud.UniqueId, out studType);
                            // Each end bundles its member curve, cast to Line, with the frame
                            // segment found by the member's UniqueId and the member itself, for
                            // GetBraceEndInfo.
                            var startLBRT = new LineBeamAndSegmentUID(curveStartOriginal as Line, startStudSegment, startStud);
                            var endVerticalStudLT = new LineBeamAndSegmentUID(curveEndOriginal as Line, endStudSegment, endStud);

                            BracingPickedPointInfo startPoint = startPoint = BracingPickedPointInfoUtils.GetBraceEndInfo(document, startStudPickedPoint, frame, curveStartOriginal, isStartHorizontal, plnAtLayer, currentLayerLeftStartToRightVector.Negate(), startLBRT, braceSettings);

                            BracingPickedPointInfo endPoint = BracingPickedPointInfoUtils.GetBraceEndInfo(document, endStudPickedPoint, frame, curveEndOriginal, isEndHorizontal, plnAtLayer, currentLayerLeftStartToRightVector, endVerticalStudLT, braceSettings);

                            // Initial brace endpoints are the intersection points of the two end
                            // infos; ApplyBraceOffsets then moves them in place through ref.
                            XYZ startEndPoint = startPoint.IntersectionPoint;
                            XYZ endStartPoint = endPoint.IntersectionPoint;

                            FamilyInstance cornerBeam_StartAtEndPoint = null;
                            FamilyInstance cornerBeam_EndAtEndPoint = null;

                            // Corner beams at the brace end are only looked up when both corner
                            // beams at the start were found; otherwise they stay null and are
                            // passed on as null to the offsets, start/end data and top slope.
                            startPoint.GetCornerBeams(document, out FamilyInstance cornerStart, out FamilyInstance cornerEnd);

                            if (cornerEnd != null && cornerStart != null)
                            {
                                endPoint.GetCornerBeams(document, out cornerBeam_StartAtEndPoint, out cornerBeam_EndAtEndPoint);
                            }

                            var braceDrawDirectionIsFromTopToBottom = braceDrawDirectionEqualToWallDrawBottomTopDirection;

                            BracingManager.ApplyBraceOffsets(frame, stdStudPickedPointToEndStudPickedPoint, currentLayerLeftStartToRightVector, startPoint, endPoint, ref startEndPoint, ref endStartPoint, cornerStart, cornerEnd, cornerBeam_StartAtEndPoint, cornerBeam_EndAtEndPoint, braceSettings, braceDrawDirectionIsFromTopToBottom);

                            Line bracingLine = LineUtils.NewLineBound(startEndPoint, endStartPoint);

                            // When the tools settings forbid crossing openings, the line is tested
                            // against the frame's opening boxes; one intersecting box is enough to
                            // warn and fail before any beam exists.
                            if (bracingLine != null && !frame.CommonWallFrameInfo.ToolsSettings.AllowBraceAnOpeningIntersection)
                            {
                                List<OrientedXYZBox> opens = OrientedXyzBoxUtils.GetOpeningBoxes(frame, host.Document, false, false, false, true, null);

                                if (opens != null && opens.Count > 0 && opens.Any(x => x.IsIntersecting(bracingLine, true)))
                                {
                                    MessageBoxUtilities.ShowMessage1(Localization.GetString("messageBracingIntersectOpening"), MessageBoxIcon.Warning, true, false);
                                    return Result.Failed;
                                }
                            }


                            // The angle is in API units and compared with MinimumAngle and
                            // MaximumAngle as is; conversion to display units happens only for the
                            // message. A brace rising 1 over a run of 1 along LeftToRight gives
                            // π/4, which passes limits of π/6 and π/3.
                            var bracingVector = VectorUtils.GetVector(startEndPoint, endStartPoint);
                            double angle = bracingVector.GetMinAngle(currentLayerStartToLeftVector);
                            if (angle < braceSettings.MinimumAngle)
                            {
                                MessageBoxUtilities.ShowMessage1(Localization.GetString("messageBracingAngleLessThanMin", MyUnit.ConvertAngleFromApiWithRounding(angle, document).ToString(), MyUnit.ConvertAngleFromApiWithRounding(braceSettings.MinimumAngle, document).ToString()), MessageBoxIcon.Warning, true, false);
                                return Result.Failed;
                            }
                            if (angle > braceSettings.MaximumAngle)
                            {
                                MessageBoxUtilities.ShowMessage1(Localization.GetString("messageBracingAngleMoreThanMax", MyUnit.ConvertAngleFromApiWithRounding(angle, document).ToString(), MyUnit.ConvertAngleFromApiWithRounding(braceSettings.MaximumAngle, document).ToString()), MessageBoxIcon.Warning, true, false);
                                return Result.Failed;
                            }

                            // The brace is created as a structural beam along the final line, on
                            // the level of the start member. The same level is set again as
                            // reference level after a regeneration.
                            FamilyInstance braceBeam = CreateFamilyInstanceUtils.NewFamilyInstance(document, bracingLine, braceSym, startStud.GetLevel(), StructuralType.Beam);

                            if (frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins == true)
                            {
                                BeamCreator.DisallowJoins(braceBeam);
                            }

                            // Tags the new beam with the host's UniqueId, and regenerates so the
                            // following parameter setters see the created instance.
                            StudInfo.PersistOn(braceBeam, host.UniqueId);
                            document.RegenerateDocument();
                            BeamCreator.SetReferenceLevel(braceBeam, startStud.GetLevel());
                            FamilyInstance leftBeam = braceBeam;

                            TotalFrame.CreateBeamSettings cbrbs = frame.GetCreateBeamData();
                            BeamCreator.SetCenterAndOtherCommonParameters(leftBeam, cbrbs, null);

                            document.RegenerateDocument();

                            // Clears any left/right insert flags the new instance carries, so that
                            // only the brace updater's positioning call sets them.
                            ResetBraceInsertLeftRightParameter(braceBeam);

                            // The segment records the line, the left side, the requested position
                            // and the build-in-place choice. It gets both end infos and the draw
                            // direction flag, and owns the new beam through its FramingBeamsMngr.
                            var diagonalSegment = new DiagonalFrameSegment(bracingLine, 0, FrameSide.Left, bracePossition, braceSettings.BuildInPlace, braceSettings);
                            diagonalSegment.StartInfo = startPoint;
                            diagonalSegment.EndInfo = endPoint;
                            diagonalSegment.BraceDrawDirectionIsFromTopToBottom = braceDrawDirectionIsFromTopToBottom;

                            diagonalSegment.ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(braceBeam));

                            // The segment is added to the bracing manager before the updater
                            // steps, so marking and persisting include the new brace.
                            frame.BracingManager.Braces.Add(diagonalSegment);

                            var updater = FramingUpdater.GetUpdaterForFrame(host, frame);

                            // Whatever happens in these steps, the finally writes the frame state
                            // onto the host with the updater's main layer. An exception still
                            // reaches the outer catch and yields Failed without a commit.
                            try
                            {
                                Brace.BraceUpdater.SetBraceStartEndData(diagonalSegment, braceBeam, cornerEnd, cornerStart, cornerBeam_EndAtEndPoint, cornerBeam_StartAtEndPoint, frame);
                                Brace.BraceUpdater.SetLeftRightAndSideOffsetAndRotate(braceBeam, diagonalSegment, frame, startStud.Symbol, braceSettings);
                                document.RegenerateDocument();
                                BeamCreator.SetExtended(braceBeam, false);
                                if (frame.BracingManager != null)
                                {
                                    document.RegenerateDocument();
                                    // Marks are assigned through the frame's marker for the
                                    // bracing manager as a whole, with the bracing stud type.
                                    updater.GetFrameMarker().SetFramingMark(frame.BracingManager, StudType.BracingStud);
                                }
                                document.RegenerateDocument();

                                var distance = frame.CommonWallFrameInfo.ToolsSettings.CopingDistance;
                                var noggingBeamsFIs = frame.GetCutOpeningNoggingBeams(document);
                                var bracingBeams = frame.GetBracingBeams(document);

                                // Copes the new brace against the frame's cut opening nogging and
                                // bracing beams, within the coping distance and the frame's end
                                // search distance. It then finds the brace's left and right plates
                                // and refreshes its parameters.
                                TotalFrameCutUtils.CopeBracingWithSearch(document, braceBeam, distance, PlateFrameExtensionUtils.GetCutOnEndsSearchDistance(frame), braceSettings, frame, noggingBeamsFIs, bracingBeams);
                                Brace.BraceUpdater.FindLeftRightPlatesForBrace(frame, diagonalSegment, document);
                                Brace.BraceUpdater.UpdateBraceParameters(braceBeam, diagonalSegment, frame, frame.CommonWallFrameInfo.FrameV);
                            }
                            finally
                            {
                                frame.PersistOn(host, updater.MainLayer);
                            }

                            // A brace picked on a horizontal member takes its bottom slope from the
                            // start corner, and otherwise from the end corner. The top slope follows the
                            // same rule at the far end.
                            if (startPoint.PickedSegmentType == BracePickedType.Horizontal)
                            {
                                Brace.BraceUpdater.SetBracingBottomSlope(braceBeam, cornerStart, frame);
                            }
                            else
                            {
                                Brace.BraceUpdater.SetBracingBottomSlope(braceBeam, cornerEnd, frame);
                            }

                            if (endPoint.PickedSegmentType == BracePickedType.Horizontal)
                            {
                                Brace.BraceUpdater.SetBracingTopSlope(braceBeam, cornerBeam_StartAtEndPoint, frame);
                            }
                            else
                            {
                                Brace.BraceUpdater.SetBracingTopSlope(braceBeam, cornerBeam_EndAtEndPoint, frame);
                            }

                            // Parameters are copied first from the vertical stud symbol, then from
                            // the joined corner beam chosen by the same start-corner or end-corner
                            // rule used for the bottom slope.
                            NoggingUpdaterUtils.CopyParameters(updater._frameManager.FramingSymbols.VerticalStudSymbol.Symbol, null, braceBeam);

                            if (startPoint.PickedSegmentType == BracePickedType.Horizontal)
                            {
                                NoggingUpdaterUtils.CopyParameterFromJoinedElement(braceBeam, cornerStart);
                            }
                            else
                            {
                                NoggingUpdaterUtils.CopyParameterFromJoinedElement(braceBeam, cornerEnd);
                            }

                            // The measured angle is written with a sign, and build-in-place is set
                            // from the settings before the final regeneration and formula
                            // calculation for both beam ends.
                            SetBraceAngle(angle, bracingLine, tbl, braceBeam);
                            BeamCreator.SetBuildInPlace(braceBeam, braceSettings.BuildInPlace);

                            document.RegenerateDocument();
                            BeamAutoParameterFiller.AutoCalculateFormulas(document, frame, new List<FamilyInstance>() { braceBeam }, frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), CalculateFormulasForEnds.Both, true);

                            // A full frame update runs only when short updates are not preferred
                            // globally, the brace is not a corner brace, and brace operations are
                            // not forced to a short update.
                            if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible && !braceSettings.IsCornerBrace && !GLOBAL_SETTINGS.BraceOperationsAlwaysForceShortUpdate)
                            {
                                updater.UpdateFrame(frame);
                            }

                            // Committing the global transaction happens only on this success path;
                            // every earlier return leaves it uncommitted.
                            GlobalTransaction.CommitTransactionWallPlus();
                            return Result.Succeeded;
                        }
                    }
                }
                return Result.Failed;
            }
            catch
            {
                return Result.Failed;
            }
        }

        /// <summary>
        /// A member counts as horizontal when the frame finds it among its horizontal studs. For an
        /// added external free frame element the geometry decides instead: it is horizontal unless
        /// its curve is parallel to BottomToTop either way, so a run along (1,0,0) is horizontal
        /// and (0,0,-1) is not.
        /// </summary>
        private static bool IsHorizontal(FamilyInstance endStud, TotalFrame frame)
        {
            StudType endStudType;
            bool isEndHorizontal = frame.FindAnyHorizontalStudByBeamUid(endStud.UniqueId, out endStudType) != null;

            if (endStudType == StudType.AddedExternalFreeFrameElement)
            {
                isEndHorizontal = !endStud.GetVectorOfElementLocationCurve().IsVectorsEqualAnySide(frame.CommonWallFrameInfo.FrameV.BottomToTop);
            }

            return isEndHorizontal;
        }

        /// <summary>
        /// Stores the brace angle in ROOF_SLOPE with a sign. Angles equal to π or π/2 are stored as
        /// 0, and the value is negated when the brace runs against LeftToRight. For example, π/4
        /// along (-1,0,1) has a negative dot product with (1,0,0) and is stored as -π/4.
        /// </summary>
        public static void SetBraceAngle(double angle, Line bracingLine, FrameVectors frameVectors, FamilyInstance bracing)
        {
            try
            {
                if (angle.IsDoublesEqual(Math.PI) || angle.IsDoublesEqual(Math.PI / 2))
                {
                    angle = 0;
                }

                // If reading the brace direction fails, the unsigned angle is still written; a
                // failure while writing is ignored and leaves the parameter as it was.
                try
                {
                    XYZ bracingVector = bracingLine.GetVectorOfCurve();

                    if (frameVectors.LeftToRight.DotProduct(bracingVector) < 0)
                    {
                        angle = -angle;
                    }
                }
                catch { }

                bracing.SetParameterValue(GLOBAL_PARAMETERS.ROOF_SLOPE, angle);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Turns off whichever of the two insert flags is on, and regenerates only when at least
        /// one flag was changed, so an instance with both flags off costs no regeneration.
        /// </summary>
        public static void ResetBraceInsertLeftRightParameter(FamilyInstance bracing)
        {
            bool isLeft = bracing.GetParameterValueAsBooleanNotNullable(GLOBAL_PARAMETERS.BRACE_INSERT_LEFT);
            bool isRight = bracing.GetParameterValueAsBooleanNotNullable(GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT);

            if (isLeft)
            {
                bracing.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, false);
            }
            if (isRight)
            {
                bracing.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, false);
            }
            if (isLeft | isRight)
            {
                bracing.Document.RegenerateDocument();
            }
        }

        public static void SetBraceInsertLeftRight(FamilyInstance bracing, Brace.BraceAddPossiton bracePossition, XYZ brace2DDirection, XYZ startDirection)
        {
            if (RotateBracesInFloorRoofSimmilarLogicAsWall() == false)
            {
                if (bracePossition ==
                    Brace.BraceAddPossiton.ToExternalSide)
                {
                    if (VectorUtils.IsVectorPointingToSide(brace2DDirection, startDirection))
                    {
                        bracing.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, true);
                        FramingExtensions4D.Classes.Framing.Update.Nogging.NoggingUpdaterUtils.SetIsExternal(bracing, true);
                    }
                    else
                    {
                        bracing.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, true);
                        FramingExtensions4D.Classes.Framing.Update.Nogging.NoggingUpdaterUtils.SetIsInternal(bracing, true);
                    }
                }
                else if (bracePossition ==
                        Brace.BraceAddPossiton.ToInternalSide)
                {
                    if (VectorUtils.IsVectorPointingToSide(brace2DDirection, startDirection))
                    {
                        bracing.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, true);
                        FramingExtensions4D.Classes.Framing.Update.Nogging.NoggingUpdaterUtils.SetIsInternal(bracing, true);
                    }
                    else
                    {
                        bracing.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, true);
                        FramingExtensions4D.Classes.Framing.Update.Nogging.NoggingUpdaterUtils.SetIsExternal(bracing, true);
                    }
                }
            }
            else
            {
                // With RotateBracesInFloorRoofSimmilarLogicAsWall returning true, this branch
                // decides the flags. The external side sets the insert-right flag and marks the
                // brace external, and the internal side sets insert-left and internal. Any other
                // position sets nothing.
                if (bracePossition == Brace.BraceAddPossiton.ToExternalSide)
                {
                    bracing.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, true);
                    FramingExtensions4D.Classes.Framing.Update.Nogging.NoggingUpdaterUtils.SetIsExternal(bracing, true);
                }
                else if (bracePossition == Brace.BraceAddPossiton.ToInternalSide)
                {
                    bracing.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, true);
                    FramingExtensions4D.Classes.Framing.Update.Nogging.NoggingUpdaterUtils.SetIsInternal(bracing, true);
                }
            }
        }

        public static bool RotateBracesInFloorRoofSimmilarLogicAsWall()
        {
            return true;
        }

        /// <summary>
        /// The symbol comes from the brace settings for this document and the frame's current layer
        /// width, so braces in layers of different width can get different symbols.
        /// </summary>
        public static FamilySymbol GetBraceSymbol(BracingInfo braceSettings, TotalFrame frame, FamilyInstance startStud, bool isStartHorizontal)
        {
            Document doc = startStud.Document;
            return braceSettings.GetFramingSymbol(doc, frame.LayerInfo.GetCurrentLayerWidth());
        }
    }
}
