/*
 * Command logic for building frame elements from model lines. It reads model lines from the
 * current selection, clears the selection, asks the user to pick a frame through one of its studs,
 * and passes the lines to ElementsFromLinesManager. If no lines were preselected, the user is
 * prompted for them after the frame is chosen.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.BeamsFromModelLines
{
    using Ac.Mui;
    using EltaTo.Common.ValueProviders.Interfaces;
    using EltaTo.ElementUtils;
    using EltaTo.ElementUtils.SelectionFilter;
    using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
    using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using Autodesk.Revit.UI.Selection;
    using System.Collections.Generic;
    using System.Linq;

    public class FrameByLinesService
    {
        public Result FrameByLines(UIDocument uiDoc)
        {
            var modelLines = SelectionUtils.GetElementsFromSelection(uiDoc, new ModelLineFilter()).Cast<ModelLine>().ToList();

            SelectionUtils.ClearSelection(uiDoc);
            var allFrames = WallStudSelectionManager.GetSingleFrameFromStud(uiDoc, true, false);
            var totalFrame = allFrames?.Frames?.FirstOrDefault();

            // If no frame is picked, or the pick yields no frames, the command ends as cancelled
            // before any lines are requested.
            if (totalFrame == null)
            {
                return Result.Cancelled;
            }

            var frameManager = WallFramingManager.GetFrameManager(allFrames.FrameHost, totalFrame);

            if (!modelLines.Any())
            {
                modelLines = new ModelLinesFromModelProvider(uiDoc).Provide().ToList();
            }

            // The result is also cancelled when the prompt returns no lines.
            if (modelLines.Any())
            {
                var elementCreator = new ElementsFromLinesManager(frameManager);
                elementCreator.AddStudsAndNoggings(modelLines);

                return Result.Succeeded;
            }
            else
            {
                return Result.Cancelled;
            }
        }
    }

    /// <summary>
    /// Prompts for several model lines in the model, using a localized caption.
    /// </summary>
    public class ModelLinesFromModelProvider : IProvider<IEnumerable<ModelLine>>
    {
        private readonly UIDocument _uiDoc;

        public ModelLinesFromModelProvider(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        public IEnumerable<ModelLine> Provide()
        {
            return SelectionUtils.PromptUserToSelectInModelMulti(_uiDoc, ObjectType.Element, new ModelLineFilter(), Localization.GetString("globalCaptionSelectModelLines")).Cast<ModelLine>();
        }
    }
}
