/*
 * Links nogging segments to openings through each segment's serialized NoggingIsOnlyThroughOpening
 * setting, which holds an opening UID. Only managers that insert noggings and whose placement
 * limits allow them only on some kind of opening are considered. GetAttachedNoggingThroughOpening
 * gathers the beams of segments naming a given opening. The second check reports whether any
 * segment names an opening that is found in the frame and that OpeningsFmModuleWriter treats as
 * preassembled.
 */
using System.Collections.Generic;
using Ac.Products;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark
{
    public class NoggingsThroughOpeningShouldBeInOpeningFmModule
    {
        public static List<FamilyInstance> GetAttachedNoggingThroughOpening(
            FrameOpening fOpening,
            TotalFrame frame, Document doc)
        {
            // If anything throws, the beams gathered up to that point are still returned.
            var attachedNoggings = new List<FamilyInstance>();
            try
            {
                var nms =
                    frame.NoggingManagers.Managers.FindAll(
                        nm => NoggingManagerShouldBeInModuleWithOpening(nm, frame));
                foreach (var nm in nms)
                {
                    nm.GetAllSegments().ForEach(x =>
                    {
                        string uidOpening;
                        // Segments without the setting are skipped; the UID match is an exact
                        // ordinal string comparison.
                        if (x.GetSerializedSetting("NoggingIsOnlyThroughOpening", out uidOpening) &&
                            fOpening.OpeningInfo.OpeningUID == uidOpening)
                        {
                            attachedNoggings.AddRange(x.GetAllBeams(doc));
                        }
                    });
                }
            }
            catch
            {
                // ignored
            }

            return attachedNoggings;
        }

        public static bool NoggingManagerShouldBeInModuleWithOpening(NoggingsManager nm, TotalFrame frame)
        {
            return
                (DataClasses.DefaultConfig.ViewModel.Noggings.NoggingPlacementLimitsUtils.AllowsOnlyOnSomeKindOfOpening(
                    nm.Settings.Settings.Limits.PlacementLimits) && nm.Settings.Settings.InsertNoggings);
        }

        public static bool NoggingManagerShouldBeInModuleWithOpening2(NoggingsManager nm, TotalFrame frame)
        {
            try
            {
                if (NoggingManagerShouldBeInModuleWithOpening(nm, frame))
                {
                    // Returns true at the first segment whose opening is found and preassembled.
                    // Segments with no setting or an unknown UID are passed over, and any
                    // exception gives false.
                    foreach (var horizontalFrameSegment in nm.GetAllSegments())
                    {
                        string uidOpening;
                        if (horizontalFrameSegment.GetSerializedSetting(
                                "NoggingIsOnlyThroughOpening", out uidOpening))
                        {
                            var opening = FrameOpeningUtils.FindOpening(frame, uidOpening);
                            if (opening != null && OpeningsFmModuleWriter.IsOpeningPreassembled(opening))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            return false;
        }
    }
}
