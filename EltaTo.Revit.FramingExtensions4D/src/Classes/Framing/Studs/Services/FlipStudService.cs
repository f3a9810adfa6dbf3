/*
 * Flips the facing of picked vertical studs by rotating the family instance and recording a flip
 * flag on its framing beam, so the flip can be reapplied or undone later. PromtToFlipStuds
 * collects studs per frame and flips each with FlipStud. It then either runs a full frame update
 * or only refreshes the rotation, and persists every frame once. CalculateFlipIfHasSettings
 * applies the stored flag to a computed rotation, and UnflipStudIfFlipped clears the flag and
 * rotates back. The segment lookup is shared with DeleteStudService.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services
{
    public class FlipStudService
    {
        /// <summary>
        /// Settings key for the flip flag. It is private, so only this class sets, reads and
        /// removes it.
        /// </summary>
        private const string FlipStudSettingKey = "FlipThisElement";

        public static Result PromtToFlipStuds(UIDocument uiDoc)
        {
            var selectedStudsByFrame = WallStudSelectionManager.GetSelectedStudsWithFramePairs(
                uiDoc, new VerticalJoistOrStudLineSelectionFilter(uiDoc.Document), FramingLocalizationUtils.GetString("messageSelectStud"));

            foreach (var frameHostData in selectedStudsByFrame)
            {
                foreach (var studGroup in frameHostData.StudsInFrames)
                {
                    var selectedFrame = studGroup.Item2;
                    if (selectedFrame != null)
                    {
                        foreach (var selectedStud in studGroup.Item1)
                        {
                            // persistFrame is false here because the frame is persisted once,
                            // after all of its studs are flipped.
                            FlipStud(selectedFrame, selectedStud, frameHostData.FrameHost, false);
                            if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible)
                            {
                                // A true result from the full update ends the command with Failed
                                // at once, before this frame is persisted.
                                if (FramingUpdater.GetUpdaterForFrame(frameHostData.FrameHost, studGroup.Item2).UpdateFrame(studGroup.Item2, true))
                                {
                                    return Result.Failed;
                                }
                            }
                            else
                            {
                                // With short updates, only the picked element's rotation is
                                // refreshed instead of regenerating the frame.
                                UtilsWallPlus.RefreshSteelElementRotate(selectedStud);
                            }
                        }
                        selectedFrame.PersistOn(frameHostData.FrameHost, selectedFrame.LayerInfo.MainLayer);
                    }
                }
            }

            if (selectedStudsByFrame.Any()) return Result.Succeeded;
            return Result.Failed;
        }

        /// <summary>
        /// Looks up the stud's segment with split beams accepted and flags the matching beam, or
        /// every beam of the profile curve when none matches the element id. It then rotates the
        /// element and optionally persists the frame. Returns false, leaving the element untouched,
        /// when frame is null or no segment is found.
        /// </summary>
        public static bool FlipStud(TotalFrame frame, FamilyInstance selectedStud, FramingHost frameHost, bool persistFrame = true)
        {
            if (frame != null)
            {
                var seg = DeleteStudService.GetVerticalFrameSegment(frame, selectedStud, out var isSimpleMoveAndPin, true);
                if (seg != null)
                {
                    var fb = seg.ProfileCurve.FramingBeamsMngr.Find(selectedStud.UniqueId);
                    if (fb != null)
                    {
                        fb.SetSetting(FlipStudSettingKey, true);
                    }
                    else
                    {
                        seg.ProfileCurve.FramingBeamsMngr.FramingBeams.ForEach(x => { x.SetSetting(FlipStudSettingKey, true); });
                    }

                    FlipRotate(frame.GetCreateBeamData(), selectedStud);
                    if (persistFrame) frame.PersistOn(frameHost, frame.LayerInfo.MainLayer);
                    if (isSimpleMoveAndPin)
                    {
                        // Elements found as split beams are pinned after rotating.
                        selectedStud.Pinned = true;
                    }
                    return true;

                }
            }
            return false;


        }


        /// <summary>
        /// The rotation direction is either the facing orientation or its negation, chosen by
        /// RotateFacingLeftToRight. unFlip picks the opposite of what a flip would use, so
        /// unflipping with the same settings turns the element back.
        /// </summary>
        private static void FlipRotate(TotalFrame.CreateBeamSettings settings, FamilyInstance selectedStud, bool unFlip = false)
        {
            if (!unFlip)
            {
                if (settings.RotateFacingLeftToRight)
                {
                    CommonTypeInfoBase.RotateBeam(selectedStud, selectedStud.FacingOrientation.Negate(), settings);
                }
                else
                {
                    CommonTypeInfoBase.RotateBeam(selectedStud, selectedStud.FacingOrientation, settings);
                }
            }
            else
            {
                if (settings.RotateFacingLeftToRight)
                {
                    CommonTypeInfoBase.RotateBeam(selectedStud, selectedStud.FacingOrientation, settings);
                }
                else
                {
                    CommonTypeInfoBase.RotateBeam(selectedStud, selectedStud.FacingOrientation.Negate(), settings);
                }
            }
        }

        /// <summary>
        /// Toggles a computed rotate-180 value when the beam carries a true flip flag: with the
        /// flag, true becomes false and false becomes true. Without the flag, or with a null beam,
        /// the input is returned unchanged.
        /// </summary>
        public static bool CalculateFlipIfHasSettings(FramingBeam fb, bool originalRotate180)
        {
            if (fb != null && fb.GetBoolSetting(FlipStudSettingKey))
            {
                return !originalRotate180;
            }
            return originalRotate180;
        }

        public static bool UnflipStudIfFlipped(FamilyInstance stud, TotalFrame frame)
        {
            // Split beams are accepted, matching the lookup FlipStud uses, so studs flipped
            // through that path are found again.
            var seg = DeleteStudService.GetVerticalFrameSegment(frame, stud, true);

            if (seg != null)
            {
                // Only the key's presence is checked, not its value. The flag is removed from
                // every beam of the curve before rotating back.
                if (seg.ProfileCurve.FramingBeamsMngr.FramingBeams.Any(x => x.HasSetting(FlipStudSettingKey)))
                {
                    seg.ProfileCurve.FramingBeamsMngr.FramingBeams.ForEach(x => { x.RemoveSetting(FlipStudSettingKey); });
                    FlipRotate(frame.GetCreateBeamData(), stud, true);
                    return true;
                }
            }
            return false;
        }
    }
}
