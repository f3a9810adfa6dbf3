/*
 * Wraps one action in a Revit command and in a static entry point that takes a UIApplication
 * directly, so it can run without ExternalCommandData. Both paths build one Core with the action
 * name, a localized transaction name and an optional calledFromCLT callback. They then start it
 * and return its Result.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Ac.Progress;
using Ac.Reporting;
using Ac.Mui;
using Ac.Extensions.Forms;
using EltaTo.Licensing;
using EltaTo.Revit.SmartTags;
using EltaTo.Revit.Extentions;
using EltaTo.Utilities;
using System.Linq;
using System.Windows;
using Point = System.Drawing.Point;
using System.Windows.Forms;
using Ac.Geometry;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.RoofPlus.Commands
{
    /// <summary>
    /// For static calls from EXE
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [TransactionAttribute(TransactionMode.Manual)]
    public class cChageOpeningParametersDEBUG : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Revit's entry point passes only the application, so calledFromCLT stays null on this
            // path.
            return Start(commandData.Application);
        }
        /// <summary>
        /// The callback is optional and defaults to null. It is handed to Core unchanged, so
        /// callers that need no notification can omit it.
        /// </summary>
        public static Result Start(UIApplication uiApp, System.Action calledFromCLT = null)
        {
            Core core = new Core
            {
                UiApp = uiApp,
                Action = nameof(cChageOpeningParametersDEBUG),

                TransactionName = Localization.GetString("cChageOpeningParametersDEBUG"),

                CalledFromCLT = calledFromCLT
            };
            core.Start();
            // Result is read only after Start returns, so it reflects the finished run.
            return core.Result;
        }

        public bool IsCommandAvailable(
       UIApplication applicationData,
       CategorySet selectedCategories)
        {
            return true;
        }
    }
}
