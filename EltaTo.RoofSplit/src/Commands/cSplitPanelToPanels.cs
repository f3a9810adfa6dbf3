/*
 * Revit external command whose work is done by Core. Execute, with ExternalCommandData, and the
 * static Execute, with a UIApplication, both call Start. Start passes Core this class's short name
 * as action and transaction-name key and an empty actionParam, starts it and returns its Result.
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
    /// "Split Panels To Panels" -> cSplitPanelToPanels
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cSplitPanelToPanels : IExternalCommand, ISmartRevitAppWithResult
    {
        /// <summary>
        /// The main Execute method (inherited from IExternalCommand) must be public
        /// </summary> 
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        /// <summary>
        /// Static overload for callers with only a UIApplication; a fresh instance is used each
        /// time.
        /// </summary>
        public static Result Execute(UIApplication UiApp)
        {
            cSplitPanelToPanels c = new cSplitPanelToPanels();
            return c.Start(UiApp);
        }

        public Result Start(UIApplication UiApp)
        {
            // Example: the action and localization key both resolve to "cSplitPanelToPanels".
            Core c = new Core()
            {
                uiApp = UiApp,
                action = MethodBase.GetCurrentMethod().DeclaringType.Name,
                TransactionName = Ac.Mui.Localization.GetString(MethodBase.GetCurrentMethod().DeclaringType.Name),
                actionParam = ""
            };

            c.Start();

            return c.Result;
        }

        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            // Reported as available for any application state and category selection.
            return true;
        }
    }
}
