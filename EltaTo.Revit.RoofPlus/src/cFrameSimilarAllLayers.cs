/*
 * Runs the cFrameSimilarAllLayers action through Core. Revit enters through the instance Execute,
 * other code through the static Execute, and both share the one Core configuration below. It
 * imports fewer namespaces than its siblings, and none of them is needed.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Ac.Progress;
using Ac.Reporting;
using Ac.Mui;
using Autodesk.Revit.DB;
using System.Windows;

namespace EltaTo.Revit.RoofPlus.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [TransactionAttribute(TransactionMode.Manual)]
    public class cFrameSimilarAllLayers : IExternalCommand
    {
        /// <summary>
        /// Forwards to the static overload so code without ExternalCommandData can run the same
        /// action.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Execute(commandData.Application);
        }

        public static Result Execute(UIApplication uiApp)
        {
            // Action is the nameof string, so it always matches the class name, even after a
            // rename.
            Core core = new Core
            {
                UiApp = uiApp,
                Action = nameof(cFrameSimilarAllLayers),
                TransactionName = Localization.GetString("cFrameSimilarAllLayers"),
            };
            core.Start();
            return core.Result;
        }
    }
}
