/*
 * Runs the apply-sheathing action by handing it to a Core object. Core gets the Revit UI
 * application, the class name as its action and a localized transaction name. Once started, its
 * Result is the command's return value.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Ac.Progress;
using Ac.Reporting;
using Ac.Mui;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.RoofPlus.Commands
{
    /// <summary>
    /// Manual transaction mode means Revit opens no transaction around this command, so any model
    /// changes must come from transactions opened during the run.
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [TransactionAttribute(TransactionMode.Manual)]
    public class cApplySheathing : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Core core = new Core
            {
                UiApp = commandData.Application,
                Action = nameof(cApplySheathing),
                TransactionName = Localization.GetString("cApplySheathing"),
            };
            core.Start();
            return core.Result;
        }

        public bool IsCommandAvailable(
          UIApplication applicationData,
          CategorySet selectedCategories)
        {
            // Returns true whatever categories or application are passed in.
            return true;
        }
    }
}
