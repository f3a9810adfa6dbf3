/*
 * Orients placed framing members (joins, plates, studs, sills, noggings, frame ends, T joins) from
 * a join item's Rotate90, Rotate180 and Flip settings. Most methods first clear any facing flip,
 * then rotate through CommonTypeInfoBase or UtilsWallPlus, and finally call Flip, so the flip
 * state is decided last against a known starting state. The bool results carry whether the
 * top/bottom slope must be set with a minus sign. That value starts from the rotation step and is
 * toggled by Flip whenever it actually flips the facing. Which rotation routine is used also
 * depends on the GLOBAL_STATE checks for wall and steel tool.
 */
using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Geometry;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using EltaTo.GeometryAnalyzer.Analyzers;
namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class BeamRotator
    {
        /// <summary>
        /// Any failure while rotating is swallowed, including a null item reaching the try block,
        /// so Flip still runs. Unlike most methods here, this one does not clear an existing flip
        /// before rotating.
        /// </summary>
        public static void Rotate(FamilyInstance beam,CustomJoinItemAnalyzed item, TotalFrame frame)
        {
            try
            {
                if (item.Item.JoinItemDefinition.Rotate90)
                {
                    CommonTypeInfoBase.RotateBeamByParameterToRotate90Possition(frame.GetCreateBeamData(), beam, item.Item.JoinItemDefinition.Rotate180, true);

                }
                else
                {
                    CommonTypeInfoBase.RotateBeamByParameter(frame.GetCreateBeamData(), beam, item.Item.JoinItemDefinition.Rotate180);

                }
            }catch { }
            Flip(beam, item?.Item?.JoinItemDefinition);
        }
        public static void Flip(FamilyInstance beam, ItemInJoinVm item)
        {
            Flip(beam, item, false, false);
        }


        /// <summary>
        /// Returns the incoming sign flag, inverted once if a facing flip was actually performed.
        /// For example, input false, item.Flip true and a successful flip give true. With a null
        /// item or beam the flag comes back unchanged and nothing is touched.
        /// </summary>
        public static bool Flip(FamilyInstance beam, ItemInJoinVm item, bool setTopBottomSlopeWithMinusSign, bool otherIndependentFlipOccuredBeforeThisFlip)
        {
            if (item != null && beam != null)
            {
                // When an earlier independent flip has already happened, this branch only adds a
                // flip and never unflips. Otherwise the beam's facing is made to match item.Flip
                // in both directions.
                if (otherIndependentFlipOccuredBeforeThisFlip)
                {
                    if (item.Flip)
                    {
                        if (beam.FlipFacing())
                        {
                            setTopBottomSlopeWithMinusSign = !setTopBottomSlopeWithMinusSign;
                        }

                    }// else dont remove flip because this flip happened when we were processing first independent rotation, flip or mirror rotation eg in join Top bottom + ? Stud + ?
                }
                else
                {
                    if (item.Flip)
                    {
                        if (beam.FlipFacingIfNeeded())
                        {
                            setTopBottomSlopeWithMinusSign = !setTopBottomSlopeWithMinusSign;
                        };

                    }
                    else
                    {

                        beam.UnFlipFacingIfNeeded();
                    }
                }

            }
            return setTopBottomSlopeWithMinusSign;
        }

        private static void RemoveFlip(FamilyInstance beam)
        {
            CommonTypeInfoBase.RemoveFacingFlip(beam);
        }

        public static bool RotateTopBottomPlate(WallFramingManager frameManager,ItemInJoinVm item,FamilyInstance beam, 
            TotalFrame.CreateBeamSettings settings, FrameVectorBase fv, bool top = true)
        {
            bool flipHappened = false;
            try
            {
                {

                    if (beam != null)
                    {
                        // Read before RemoveFlip clears the state. The result reports whether a
                        // flip was requested and possible, not what the later Flip call did.
                        flipHappened = item.Flip && beam.CanFlipFacing;
                        RemoveFlip(beam);

                        XYZ locHorizontal = LocationUtils.GetVectorOfElementLocationLine(beam); // beam top point is on right side // we will rotate beam from left to right so we know that is for sure we get this beam proper side


                        // A plate whose location line runs along the frame's bottom-to-top axis is
                        // oriented like a stud rather than by the beam rotation parameter.
                        if (VectorUtils.IsCollinearVectors(fv.BottomToTop, locHorizontal))
                        {
                            if (!item.Rotate90)
                            {
                                CommonTypeInfoBase.RotateStudLikeElementToFaceOutsideOfFrame(beam, top, locHorizontal, fv, settings);
                                Flip(beam, item);
                            }
                            else
                            {
                                // fb is null here, so the Rotate180 value passed to
                                // FlipStudService comes without framing beam settings.
                                RotateStud(frameManager,beam, null, item);
                            }
                        }
                        else
                        {
                            if (item.Rotate90)
                            {
                                CommonTypeInfoBase.RotateBeamByParameterToRotate90Possition(settings, beam, item.Rotate180, true);
                            }
                            else
                            {
                                CommonTypeInfoBase.RotateBeamByParameter(settings, beam, item.Rotate180);
                            }
                            Flip(beam, item);
                        }


                    }
                }
            }
            catch
            {

            }
            // If any step throws, the value computed before the failure is still returned.
            return flipHappened;
        }

        public static void RotateSillSillHeader(WallFramingManager frameManager,CustomJoinItemAnalyzed item, XYZ pushToSideVec,
                                                FamilyInstance beam, bool isCustomSill)
        {
            RemoveFlip(beam);
            if (item.Item.JoinItemDefinition.Rotate90)
            {
                    RotateRotatedSillHeader(frameManager,item, pushToSideVec, beam);

            }
            else
            {
                bool rotat180 = item.Item.JoinItemDefinition.Rotate180;

                if (GLOBAL_STATE.IsSteelTool() & isCustomSill)
                {
                    // Only applies when both the steel tool is active and the sill is custom; in
                    // that case a Rotate180 of true becomes false before rotating.
                    rotat180 = !rotat180;  // frames are mirrored in steel tool so we need to invert this parameter
                }

                CommonTypeInfoBase.RotateBeamByParameter(frameManager.Frame.GetCreateBeamData(), beam, rotat180);

                Flip(beam, item?.Item?.JoinItemDefinition);
            }
        }

        public static void RotateRotatedSillHeader(WallFramingManager frameManager, CustomJoinItemAnalyzed item, XYZ pushToSideVec,
                                                   FamilyInstance beam)
        {
            CommonTypeInfoBase.RotateBeamByParameterToRotate90Possition(frameManager.Frame.GetCreateBeamData(), beam,
                                                                          item.Item.JoinItemDefinition.Rotate180, true);
            Flip(beam, item?.Item?.JoinItemDefinition);
        }

        public static bool RotateStud(WallFramingManager frameManager, FamilyInstance beam, FramingBeam fb, ItemInJoinVm item)
        {

            RemoveFlip(beam);
            var flipHappened = false;
            // The effective 180 degree rotation may differ from item.Rotate180 depending on what
            // FlipStudService derives from fb.
            bool rotate180 = FlipStudService.CalculateFlipIfHasSettings(fb,item.Rotate180);

            if (item.Rotate90)
            {
                // The rotate routine depends on the tool: the wall path hands the negated frame
                // normal to RotateBeamY, and the other path negates it again, so RotateBeamRevit
                // receives the normal itself.
                var normalNegated = frameManager.FrameHost.Fv.Normal.Negate();
                if (GLOBAL_STATE.IsWall())
                {
                    UtilsWallPlus.RotateBeamY(frameManager.Frame.Get180(), null, beam, rotate180, normalNegated);
                }
                else
                {
                    CommonTypeInfoBase.RotateBeamRevit(frameManager.Frame.GetCreateBeamData(), beam, normalNegated.Negate(), rotate180);
                }
            }
            else
            {
                // to rotate stud we can use beams curve arc to get teh rotate vector - need to do this because and RotateBeamRevit because we use RotateBeamRevit to have actual distance of stud and the true vector to local X on beam we do not care so much
                XYZ rotateVec = frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight;

                // On a curved datum plane a fixed left-to-right vector would not follow the arc,
                // so the vector is taken at the beam's start point instead.
                var arc = frameManager.DatumPlane.CurrentArc;
                if (arc != null)
                {
                    rotateVec = frameManager.DatumPlane.GetRotateVector(CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(beam), 0));
                }

                
                CommonTypeInfoBase.RotateBeamRevit(frameManager.Frame.GetCreateBeamData(), beam, rotateVec, rotate180);
                // Only in this branch does a 180 degree rotation seed the slope sign that Flip may
                // toggle; in the Rotate90 branch Flip starts from false.
                flipHappened = rotate180;
            }

            return Flip(beam, item, flipHappened, false);
        }

        public static bool RotateOpeningVertical(WallFramingManager frameManager, FamilyInstance beam,
            FramingBeam fb, ItemInJoinVm item, FrameSide side)
        {
            // The Rotate90 case reuses the stud logic, including its RemoveFlip. The other branch
            // keeps the current facing state until Flip runs.
            if (item.Rotate90)
            {
                return RotateStud(frameManager, beam, fb, item);
            }
            else
            {
                bool realRotatePerformed;
                // realRotatePerformed tells Flip that an earlier flip already happened, so Flip
                // will not undo it. The value returned by Flip is the one returned here.
                var flip = CommonTypeInfoBase.RotateByRightSideRotateType( frameManager.Frame, beam, side, item.Rotate180, out realRotatePerformed);
                return Flip(beam, item, flip , realRotatePerformed);
            }
        }


        public static void RotateVerticalNogging(WallFramingManager frameManager,FamilyInstance beam, FramingBeam fb,CustomJoinItemAnalyzed item, Curve insertLine)
        {
            RemoveFlip(beam);

            // The vector is sampled at the insert line's start. With Rotate90 it is crossed with
            // the plane's bottom-to-top vector, which gives a direction perpendicular to both.
            XYZ rotateVec = frameManager.DatumPlane.GetRotateVector(CurveUtils.GetEndPoint(insertLine, 0));
            if (item.Item.JoinItemDefinition.Rotate90)
            {
                rotateVec = rotateVec.CrossProduct( frameManager.DatumPlane.BottomToTop);
            }

            CommonTypeInfoBase.RotateBeamRevit(frameManager.Frame.GetCreateBeamData(), beam,
                                               rotateVec, 
                                               item.Item.JoinItemDefinition.Rotate180, fb);
            Flip(beam, item?.Item?.JoinItemDefinition);

        }

        public static bool RotateFrameEnds(TotalFrame frame,FamilyInstance beam,ItemInJoinVm item, XYZ rotateYDirection, Document doc,
            EndFrameSegment segment)
        {
            var flipHappened = false;
            CommonTypeInfoBase.RemoveFacingFlip(beam);
            // In the Rotate90 branch the result of Flip is discarded, so this method returns false
            // for it.
            if (item.Rotate90)
            {
                
                if (GLOBAL_STATE.IsWall())
                {
                    UtilsWallPlus.RotateBeamY(frame.Get180(), null, beam, item.Rotate180, rotateYDirection );
                }
                else
                {
                    CommonTypeInfoBase.RotateBeamRevit(frame.GetCreateBeamData(), beam, rotateYDirection.Negate(), item.Rotate180);
                }

                Flip(beam, item);
            }
            else
            {
                // When this roof setting is on, the document is regenerated before the side-based
                // rotation runs.
                if (RoofUtilities.RotateRoofSpanDirection90DegreeClockwise)
                {
                    DocumentRefreshUtils.RegenerateDocument(doc);
                }

                bool realRotatePerformed;
                flipHappened = CommonTypeInfoBase.RotateByRightSideRotateType(frame, beam, segment.Side, item.Rotate180, out realRotatePerformed);
                flipHappened = Flip(beam, item, flipHappened, realRotatePerformed);
            }
            return flipHappened;
        }





        public static bool RotateTJoin(TotalFrame frame, FamilyInstance beam, VerticalFrameSegment segment,
            CustomJoinItemAnalyzed item, XYZ rotateDirection, XYZ rotateYDirection, XYZ vectorFromThisToJoiner, Wall wall)
        {
            RemoveFlip(beam);
            var flipHappened = false;
            if (!item.Item.JoinItemDefinition.Rotate90)
            {

                // The direction can be negated twice: once for Rotate180 and once in the steel
                // tool when the joiner direction equals the wall orientation. With both true the
                // original rotateDirection is used.
                XYZ relocVertical = rotateDirection;
                if (item.Item.JoinItemDefinition.Rotate180)
                {
                    relocVertical = relocVertical.Negate();
                }
                if (GLOBAL_STATE.IsSteelTool() && vectorFromThisToJoiner.IsVectorsEqual(wall.Orientation))
                {
                    relocVertical = relocVertical.Negate(); // frames are flipped in steel tool
                }
                UtilsWallPlus.RotateBeam(beam, relocVertical, frame.Get180());
                // A 180 degree rotation here seeds the slope sign flag that is passed to Flip; in
                // the Rotate90 branch it stays false.
                flipHappened = item?.Item?.JoinItemDefinition?.Rotate180 ?? false;

            }
            else
            {
                UtilsWallPlus.RotateBeamY(frame.Get180(), wall, beam, item.Item.JoinItemDefinition.Rotate180, rotateYDirection);

            }

            flipHappened = Flip(beam, item?.Item?.JoinItemDefinition, flipHappened, false);

            return flipHappened;

        }

        public static bool RotateIfRidgeIsPartOfProfile(bool rotateBySlope, ProfileSegment leftSegment, FrameVectors fv,
            bool isBottom, ProfileSegment rightSegment, FamilyInstance beam, 
            TotalFrame.CreateBeamSettings settings)
        {
            var flipHappened = false;
            var leftPerpendicular = ProfileSegment.CurrentPitchIsPerpendicular(leftSegment.GetRealPitch(rotateBySlope, fv.BottomToTop));
            var rightPerpendicular = ProfileSegment.CurrentPitchIsPerpendicular(rightSegment.GetRealPitch(rotateBySlope, fv.BottomToTop));
            if (leftPerpendicular || rightPerpendicular)
            {
                // When both segments are perpendicular, the right segment's direction overrides
                // the left, because it is assigned last.
                var dir = fv.BottomToTop;
                if (leftPerpendicular)
                {
                    dir = leftSegment.ProfileCurve.GetVector();
                }
                if (rightPerpendicular)
                {
                    dir = rightSegment.ProfileCurve.GetVector();
                }
                // The top flag is the inverse of isBottom. No Flip call follows, and true is
                // returned only when this rotation happened.
                CommonTypeInfoBase.RotateStudLikeElementToFaceOutsideOfFrame(beam, !isBottom, dir, fv, settings);

                flipHappened = true;
            }

            return flipHappened;

        }


    }
}
