/*
 * Registers copied stud elements with the frame whose segment stud they still reference, then
 * saves that frame and rebuilds it when needed. PromtToAddCopiedElement gets host, frame and stud
 * groups from the selection, using CopiedElementBelongsToFrame as the test for each element, and
 * passes each stud to AddCopiedElement. Each frame is persisted on its host's main layer after its
 * studs are handled. A full frame update follows only when the short-update setting is off and
 * something was added; otherwise one count message is shown at the end.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.Extentions;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.UI;
using Ac.Mui;
using System.Linq;
using System.Windows.Forms;
using static EltaTo.Revit.FramingExtensions4D.Classes.Selection.WallStudSelectionManager;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services
{
    public class AddCopiedElementService
    {
        public static Result PromtToAddCopiedElement(UIDocument uiDoc)
        {
            // Each candidate element and frame pair is tested with CopiedElementBelongsToFrame,
            // which returns false instead of throwing when an element has no readable stud info.
            var hostsAndStudsWithFrames = GetSelectedStudsWithFramePairs(uiDoc, new CopiedFrameElementFilter(), Localization.GetString("globalMessageSelectCopiedElement"), (frame, element) => CopiedElementBelongsToFrame(frame, element), appendSelectionFilter: false);
            if (hostsAndStudsWithFrames.Any())
            {
                int copiedElementsAdded = 0;
                foreach (var hostsAndStudsWithFrame in hostsAndStudsWithFrames)
                {
                    foreach (var item in hostsAndStudsWithFrame.StudsInFrames)
                    {
                        var frame = item.Item2;
                        if (frame != null)
                        {
                            bool frameUpdate = false;
                            foreach (var stud in item.Item1)
                            {
                                if (AddCopiedElement(frame, stud))
                                {
                                    copiedElementsAdded++;
                                    frameUpdate = true;
                                }
                            }

                            // The frame is persisted even when no stud was added, so every
                            // non-null frame in the selection is written back.
                            frame.PersistOn(hostsAndStudsWithFrame.FrameHost, frame.LayerInfo.MainLayer);

                            // A true result from UpdateFrame ends the command with Failed at once.
                            // Frames not yet visited are neither persisted nor updated, while
                            // frames already persisted stay written.
                            if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible && frameUpdate && FramingUpdater.GetUpdaterForFrame(hostsAndStudsWithFrame.FrameHost, frame).UpdateFrame(frame, true))
                            {
                                return Result.Failed;
                            }
                        }
                    }
                }

                if (GLOBAL_SETTINGS.UseShortUpdateWerePossible)
                {
                    // The count covers all hosts and frames; for example, three studs added across
                    // two frames shows 3.
                    MessageBoxUtilities.ShowMessage1(string.Format(FramingLocalizationUtils.GetString("messageCopiedElementsAddedToFrame", ""), copiedElementsAdded), MessageBoxIcon.Information);
                }

                return Result.Succeeded;
            }
            // Returns Failed when the selection yields no host groups at all.
            return Result.Failed;
        }
        
        /// <summary>
        /// Returns true only when the element's stored StudUid matches a segment beam in the frame.
        /// The element is then filed under that segment's stud type, and its StudUid is rewritten
        /// to its own UniqueId and saved on it, so it no longer points at the matched beam.
        /// </summary>
        private static bool AddCopiedElement(TotalFrame frame, FamilyInstance copiedFrameElement)
        {
            StudInfo studInfo = StudInfo.GetStudInfoFromElement(copiedFrameElement);
            var foundSegment = frame.FindAnySegmentByBeamUid(studInfo.StudUid, out StudType studType);
            if (foundSegment != null)
            {

                frame.ExternalAdditionalFrameElements.CopiedFrameElements.Add(copiedFrameElement, studType);
                studInfo.StudUid = copiedFrameElement.UniqueId;
                studInfo.PersistOn(copiedFrameElement);

                return true;
            }

            return false;
        }
        public static bool CopiedElementBelongsToFrame(TotalFrame frame,Element element)
        {
            // Any exception, such as one from reading stud info, counts as not belonging.
            try
            {
                StudInfo studInfo = StudInfo.GetStudInfoFromElement(element);
                var foundSegment = frame.FindAnySegmentByBeamUid(studInfo.StudUid, out StudType studType);
                if (foundSegment != null)
                    return true;
            }
            catch { }
            return false;
        }
    }
}
