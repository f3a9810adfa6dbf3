/*
 * Lets the user pick four framing members in a straight wall frame (two sides, then a bottom and a
 * top) and builds one brace group in the area they enclose. Each pick after the first is narrowed
 * by a direction filter built from an earlier pick. A cancelled pick or any exception ends the
 * command as Cancelled. Create then registers the group on the frame, creates and cuts its beams,
 * regenerates, fills beam formulas, sets marks and persists the frame, with an optional full frame
 * update at the end.
 */
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing
{
    public class BracingBetweenFourCreator
    {
        private readonly UIDocument _uiDoc;

        public BracingBetweenFourCreator(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }


        public Result PromptToCreate()
        {
            try
            {
                FamilyInstance side1 = StudSelectionManager.GetSingleStud(_uiDoc, out WallAndFrames wall, "");
                if (side1 != null)
                {
                    // Arc walls are not supported, so the command stops before the second pick.
                    if (wall.IsArc()) return Result.Cancelled;

                    // The filter vector is side1's direction crossed with the frame face normal,
                    // which is the in-plane direction at right angles to side1; it is used for the
                    // pick of the opposite side.
                    LocationLineNonParallelToVectorsFilter filter = new LocationLineNonParallelToVectorsFilter(
                        new XYZ[] { side1.GetVectorOfElementLocationCurve()
                            .CrossProduct(wall.FrameHost.Fv.Normal) });

                    // The second side is picked within the first frame of the wall returned by the
                    // first pick.
                    FamilyInstance side2 = StudSelectionManager.GetSingleStud(_uiDoc,
                        wall.Frames.FirstOrDefault(), filter, null);
                    if (side2 != null)
                    {
                        filter = new LocationLineNonParallelToVectorsFilter(new XYZ[]
                            {side2.GetVectorOfElementLocationCurve()});

                        // Bottom and top use a filter built from side2's direction. Each of these
                        // picks overwrites wall, so the frame and host passed to Create come from
                        // the top pick.
                        FamilyInstance bottom = StudSelectionManager.GetSingleStud(_uiDoc, out wall, filter, "");

                        if (bottom != null)
                        {
                            FamilyInstance top = StudSelectionManager.GetSingleStud(_uiDoc,
                                out wall, filter, "");
                            if (top != null)
                            {
                                // Only a false result from Create yields Succeeded; anything else
                                // falls through to Cancelled.
                                if (!Create(wall.Frames.FirstOrDefault(), wall.FrameHost, side1, side2, bottom, top)) return Result.Succeeded;
                            }
                        }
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
        /// The group is only registered, built, cut, marked and saved when the boundary yields at
        /// least one brace item. Returns false once the group is made; true when nothing is made,
        /// creation fails or the user stops the frame update.
        /// </summary>
        private bool Create(TotalFrame frame, FramingHost frameHost, FamilyInstance side1, FamilyInstance side2, FamilyInstance bottom, FamilyInstance top)
        {
            try
            {
                Document doc = side1.Document;
                // The manager must exist here because its Settings are read when the group is
                // derived.
                frame.InitBracingGroupManagerIfEmpty(frame.GetDefaultFrameInfo());
                FourSidesBraceGroupBoundary boundary = new FourSidesBraceGroupBoundary(side1, side2, bottom, top);
                // The side boundaries are cut back to the top and bottom members within the frame
                // face before the group is derived from them.
                boundary.TrimSideBoundariesToTopBottom(frameHost.Fv);
                BraceGroup group = BraceGroupUpdater.GetNeededBraceGroup(boundary, frame, frameHost, frame.BracingGroupManager.Settings, true);
                if (group.Items.Any())
                {
                    frame.InitBracingGroupManagerIfEmpty(frame.GetDefaultFrameInfo());

                    // Symbols are chosen for the current layer width. The horizontal symbol is
                    // looked up only when bridging nogging is on.
                    FamilySymbol verticalType = group.Settings.GetFramingSymbol(doc, frame.LayerInfo.GetCurrentLayerWidth());
                    FamilySymbol horizontalType = null;
                    if (group.Settings.AddBridgingNogging)
                        horizontalType = group.Settings.HorizontalType.GetFramingSymbol(doc, frame.LayerInfo.GetCurrentLayerWidth());
                    // The group is added to the frame's manager before its beams are created and
                    // cut.
                    frame.BracingGroupManager.Groups.Add(group);
                    FamilySymbol commonVerticalType = frame.GetDefaultFrameInfo().DefaultVerticalStudsInfo.GetDefaultSymbol(doc, frame.LayerInfo.GetCurrentLayerWidth());
                    BraceGroupUpdater updater = new BraceGroupUpdater(frame, frameHost, commonVerticalType, true);
                    updater.CreateUpdate(group, verticalType, horizontalType);
                    updater.CutBraceGroup(group);
                    // Regenerating here lets the formula fill below read the geometry of the newly
                    // created and cut beams.
                    doc.RegenerateDocument();
                    BeamAutoParameterFiller.AutoCalculateFormulas(_uiDoc.Document, frame, group.GetAllBeams(_uiDoc.Document), frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), CalculateFormulasForEnds.Both, true);

                    frame.GetFrameMarker(frameHost).SetBraceGroupsMarks(frame);

                    frame.PersistOn(frameHost, frame.LayerInfo.MainLayer);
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
