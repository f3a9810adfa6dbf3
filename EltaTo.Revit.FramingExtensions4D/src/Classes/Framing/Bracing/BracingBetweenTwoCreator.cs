/*
 * Lets the user pick two studs in a straight wall frame and creates one brace group between them.
 * The second pick is limited to the first frame of the wall from the first pick, and a cancelled
 * pick or an exception ends as Cancelled. CreateBracingBetweenTwo registers the group on the
 * frame, creates and cuts its beams, regenerates, fills beam formulas for both ends, sets brace
 * group marks and persists the frame.
 */
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing
{
    public class BracingBetweenTwoCreator
    {
        private readonly UIDocument _uiDoc;

        public BracingBetweenTwoCreator(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }


        public Result PromptToCreateBracingBetweenTwo()
        {
            try
            {
                FamilyInstance stud1 = StudSelectionManager.GetSingleStud(_uiDoc, out var walls, "");
                if (stud1 != null)
                {
                    // Arc walls cancel the command before the second stud is picked.
                    if (walls.IsArc()) return Result.Cancelled;
                    FamilyInstance stud2 = StudSelectionManager.GetSingleStud(_uiDoc, walls.Frames.FirstOrDefault());
                    if (stud2 != null)
                    {
                        // Only a false result yields Succeeded.
                        if (!CreateBracingBetweenTwo(walls.Frames.FirstOrDefault(), walls.FrameHost, stud1, stud2)) 
                            return Result.Succeeded;
                    }
                }
            }
            catch
            {
                // ignored
            }

            return Result.Cancelled;
        }

        /// <summary>
        /// Public so other code can create a two-stud brace group without prompting. Returns false
        /// once the group is made; true when no items are produced, an exception is caught or the
        /// user stops the frame update.
        /// </summary>
        public bool CreateBracingBetweenTwo(TotalFrame frame, FramingHost frameHost, FamilyInstance stud1, FamilyInstance stud2)
        {
            try
            {
                Document doc = stud1.Document;
                // Ensures the bracing group manager exists, since its Settings feed the group
                // lookup on the next line.
                frame.InitBracingGroupManagerIfEmpty(frame.GetDefaultFrameInfo());
                // The boundary is just the two studs, without the top and bottom trimming used in
                // the four-member case.
                BraceGroup group = BraceGroupUpdater.GetNeededBraceGroup(new BraceGroupBoundary(stud1, stud2), frame, frameHost, frame.BracingGroupManager.Settings, true);
                if (group.Items.Any())
                {
                    frame.InitBracingGroupManagerIfEmpty(frame.GetDefaultFrameInfo());

                    // Vertical and bridging symbols come from the group settings at the current
                    // layer width. The bridging symbol stays null unless nogging is enabled.
                    FamilySymbol verticalType = group.Settings.GetFramingSymbol(doc, frame.LayerInfo.GetCurrentLayerWidth());
                    FamilySymbol horizontalType = null;
                    if (group.Settings.AddBridgingNogging)
                        horizontalType = group.Settings.HorizontalType.GetFramingSymbol(doc, frame.LayerInfo.GetCurrentLayerWidth());
                    frame.BracingGroupManager.Groups.Add(group);
                    FamilySymbol commonVerticalType = frame.GetDefaultFrameInfo().DefaultVerticalStudsInfo.GetDefaultSymbol(doc, frame.LayerInfo.GetCurrentLayerWidth());
                    BraceGroupUpdater updater = new BraceGroupUpdater(frame, frameHost, commonVerticalType, true);
                    updater.CreateUpdate(group, verticalType, horizontalType);
                    updater.CutBraceGroup(group);
                    // Regeneration comes after creation and cutting so that the formula fill sees
                    // current beam geometry.
                    doc.RegenerateDocument();
                    BeamAutoParameterFiller.AutoCalculateFormulas(_uiDoc.Document, frame, group.GetAllBeams(_uiDoc.Document), frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), CalculateFormulasForEnds.Both, true);

                    // Marks are set after the formulas are filled and before the frame is
                    // persisted on its main layer.
                    frame.GetFrameMarker(frameHost).SetBraceGroupsMarks(frame);

                    frame.PersistOn(frameHost, frame.LayerInfo.MainLayer);
                    // When the short update setting is on, no frame update runs and false is
                    // returned.
                    if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible)
                        return FramingUpdater.GetUpdaterForFrame(frameHost, frame).UpdateFrame(frame);
                    return false;
                }
            }
            catch
            {
            }

            return true;
        }
    }
}
