/*
 * Revit command that delegates to Core. Execute, called with ExternalCommandData, and the static
 * Execute, called with a bare UIApplication, both reach Start. Start fills Core with the short
 * class name as action and localization key, plus an empty actionParam, then starts it and returns
 * its Result.
 */
using System.Reflection;
using Ac.AppApi.Controllers.Interfaces;
using EltaTo.RoofSplit.Properties;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.RoofSplit.Commands
{
    /// <summary>
    /// "Split Panel By Maximal Spacing" -> cSplitPanelByMaximalSpacing
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cSplitPanelByMaximalSpacing : IExternalCommand, ISmartRevitAppWithResult
    {
        /// <summary>
        /// The main Execute method (inherited from IExternalCommand) must be public
        /// </summary> 
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return (Start(commandData.Application));
        }

        /// <summary>
        /// Creates a new command instance per call, so no state carries over between runs.
        /// </summary>
        public static Result Execute(UIApplication UiApp)
        {
            cSplitPanelByMaximalSpacing c = new cSplitPanelByMaximalSpacing();
            return c.Start(UiApp);
        }

        public Result Start(UIApplication UiApp)
        {
            // Here GetCurrentMethod().DeclaringType.Name yields "cSplitPanelByMaximalSpacing".
            Core c = new Core()
            {
                uiApp = UiApp,
                action = MethodBase.GetCurrentMethod().DeclaringType.Name,
                TransactionName = Ac.Mui.Localization.GetString(MethodBase.GetCurrentMethod().DeclaringType.Name),
                actionParam = ""
            };

            // TransactionMode.Manual means Revit itself opens no transaction for this run.
            c.Start();

            return c.Result;
        }

        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
    }
}
