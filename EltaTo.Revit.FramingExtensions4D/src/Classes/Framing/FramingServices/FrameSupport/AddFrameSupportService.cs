/*
 * Lets the user brace framing interactively: it prompts for a line-based structural framing
 * member, then for a stud or plate whose wall panel receives the brace, and hands both picks and
 * their click points to FrameSupportBraceCreator.Add. Before each Add, the panel must not be an
 * arc and its first frame must have a main layer. That frame's bracing manager is then
 * initialised, and its corner bracing settings are set from this service's fields. After each
 * successful Add the view is regenerated and both prompts repeat. FrameAndOneFrameElement pairs a
 * TotalFrame with one element for the automatic variant.
 */
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters.NonFrameElements;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameSupport
{
    /// <summary>
    /// Interactive placement loop: pick a line-based structural framing member, then a stud or
    /// plate, and add a corner brace to its side (the centre unless one is given), repeating until a
    /// pick is cancelled or adding fails.
    /// </summary>
    public class AddFrameSupportService
    {
        /// <summary>
        /// Only the two-argument constructor changes this; otherwise braces go to the centre.
        /// </summary>
        readonly BraceAddPossiton _bracePossition = BraceAddPossiton.ToCenter;
        /// <summary>
        /// Never changed, so every panel's corner bracing settings get IsCornerBrace set to true.
        /// </summary>
        readonly bool _isCornerBrace = true;

        readonly UIDocument _uiDoc;

        public AddFrameSupportService(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        public AddFrameSupportService(UIDocument uiDoc, BraceAddPossiton bracePossition) : this(uiDoc)
        {
            _bracePossition = bracePossition;
        }

        /// <summary>
        /// Returns Cancelled only when the first chosen panel is an arc or its first frame lacks a
        /// main layer. A null first pick, the end of the loop and any exception all give Succeeded;
        /// exceptions are caught silently, so braces already added stay.
        /// </summary>
        public Result PromtToAdd()
        {
            try
            {
                XYZ clickedPoint;
                // A null here, from a cancelled pick or a pick that is not a family instance,
                // skips everything and returns Succeeded.
                var familyInstance = GetElementToSupport(out clickedPoint);
                if (familyInstance != null)
                {
                    XYZ studClickedPoint;
                    FamilyInstance pickedStud;
                    var panel = WallStudSelectionManager.GetSingleFrameFromStud(_uiDoc, out pickedStud,
                        out studClickedPoint, false,
                        FramingLocalizationUtils.GetString("messageSelectStudOrPlate"));
                    SelectionUtils.ClearSelection(_uiDoc);
                    if (panel != null)
                    {
                        if (panel.IsArc())
                        {
                            return Result.Cancelled;
                        }

                        // Only Frames[0] is checked; with no main layer, the host is reported
                        // through FrameHostStructureChanged and nothing is added.
                        if (null == panel.Frames[0].LayerInfo.MainLayer)
                        {
                            Actions.FrameActionUtils.FrameHostStructureChanged(panel.FrameHost);
                            return Result.Cancelled;
                        }

                        // The bracing manager must exist before its CornerBracingSettings are
                        // read; the shared settings are then forced to a corner brace on the side.
                        panel.Frames[0].InitBracingManagerIfEmpty(panel.Frames[0].GetDefaultFrameInfo());
                        var braceInfo = panel.Frames[0].BracingManager.CornerBracingSettings;
                        braceInfo.IsCornerBrace = _isCornerBrace;
                        braceInfo.AddToSide = _bracePossition;

                        // One creator is reused for the first pair of picks and for every later
                        // pair.
                        var frameSupportBraceCreator = new FrameSupportBraceCreator(_uiDoc);

                        // The loop goes on only while Add returns Succeeded, so any other result
                        // ends it without a further prompt.
                        while (frameSupportBraceCreator.Add(panel, familyInstance, clickedPoint, pickedStud,
                                   studClickedPoint, _bracePossition, braceInfo, false) == Result.Succeeded)
                        {
                            // Regenerates the document and refreshes the active view so the brace
                            // just added is shown before the next pick.
                            DocumentRefreshUtils.RegenerateWithRefreshActiveView(_uiDoc);
                            familyInstance = GetElementToSupport(out clickedPoint);
                            if (null == familyInstance)
                            {
                                break;
                            }

                            panel = WallStudSelectionManager.GetSingleFrameFromStud(_uiDoc, out pickedStud,
                                out studClickedPoint, false,
                                FramingLocalizationUtils.GetString("messageSelectStudOrPlate"));
                            SelectionUtils.ClearSelection(_uiDoc);
                            // As on the first pass, later panels are checked for arcs and a
                            // missing main layer; either ends the loop, keeping the braces added.
                            if (null == panel || panel.IsArc())
                            {
                                break;
                            }

                            if (null == panel.Frames[0].LayerInfo.MainLayer)
                            {
                                Actions.FrameActionUtils.FrameHostStructureChanged(panel.FrameHost);
                                break;
                            }

                            // Repeated for the newly picked panel, since its frame may have a
                            // different bracing manager and settings from the previous one.
                            panel.Frames[0].InitBracingManagerIfEmpty(panel.Frames[0].GetDefaultFrameInfo());
                            braceInfo = panel.Frames[0].BracingManager.CornerBracingSettings;
                            braceInfo.IsCornerBrace = _isCornerBrace;
                            braceInfo.AddToSide = _bracePossition;
                        }
                    }
                }
            }
            catch
            {
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// The filter limits the pick to line-based structural framing; the result is null if the
        /// prompt yields nothing or the picked element is not a FamilyInstance.
        /// </summary>
        FamilyInstance GetElementToSupport(out XYZ clickedPoint)
        {
            var filter = new LineBasedStrFramingFilter();
            return
                SelectionUtils.PromptUserToSelectInModel(_uiDoc, ObjectType.Element, filter,
                    Localization.GetString("messageSelectelElementToSupport"),
                    out clickedPoint) as FamilyInstance;
        }
    }

    /// <summary>
    /// HorizontalFrameElementPicker builds this from the filter's frame lookup, and
    /// AutoFrameSupportAdder reads Frame to build its panel.
    /// </summary>
    public class FrameAndOneFrameElement
    {
        public FrameAndOneFrameElement(TotalFrame frame, Element frameElement)
        {
            Frame = frame;
            FrameElement = frameElement;
        }      
        public TotalFrame Frame { get; set; }
        public Element FrameElement { get; set; }
    }
}
