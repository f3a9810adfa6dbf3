/*
 * Lets the user pick a framing stud, resolves the frame it belongs to, exports that frame's
 * modules and selects in the Revit UI every element found in them. The enum tags a module as left,
 * right or undefined side.
 */
using System.Linq;
using EltaTo.ElementUtils;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameModules
{
   public enum FrameModuleSide
   {
      Undefined,
      Left,
      Right
   }

    public class FrameModuleSelectorService
    {
        private readonly UIDocument _uiDoc;

        public FrameModuleSelectorService(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }
        public Result PromtToSelectFrameModules()
        {
            var fr = WallStudSelectionManager.GetSingleFrameFromStud(_uiDoc, true, false);
            if (fr != null)
            {
                var moduleExporter = new FrameModulesExporter( fr.Frames.FirstOrDefault(),_uiDoc.Document);
                // Flattens every exported module including its nested sub-modules, drops null
                // instances and removes duplicate ids, so an element reached through several
                // modules is selected once.
                var element = moduleExporter.Export().SelectMany(module => module.GetAllElements()).Where(element => element != null).Select(element => element.Id).Distinct().ToList();
                if (element.Any())
                {
                    SelectionUtils.SelectElements(_uiDoc, element, true);
                    return Result.Succeeded;
                }

                Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage1( FramingLocalizationUtils.GetString("messageNoFrameModulesFound"), System.Windows.Forms.MessageBoxIcon.Warning, true, false);
            }
           

            // Failed is returned both when no frame was resolved from the stud and when the
            // modules held no elements, the latter after the warning has been shown.
            return Result.Failed;
        }
    }
}
