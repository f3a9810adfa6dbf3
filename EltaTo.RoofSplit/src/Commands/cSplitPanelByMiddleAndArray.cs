/*
 * Revit command whose logic is run by Core. The Revit Execute and the static Execute both lead to
 * Start. Start configures Core with the UIApplication, the short class name as action, a
 * transaction name localized under that same name and an empty actionParam. It then calls
 * Core.Start and returns Core.Result.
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
    /// "Split Panel By Middle And Array" -> EltaTo.RoofSplit.Commands.cSplitPanelByMiddleAndArray
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cSplitPanelByMiddleAndArray : IExternalCommand, ISmartRevitAppWithResult
    {
        /// <summary>
        /// The main Execute method (inherited from IExternalCommand) must be public
        /// </summary> 
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return (Start(commandData.Application));
        }


        /// <summary>
        /// Usable from code holding only a UIApplication; a new instance runs the same Start path.
        /// </summary>
        public static Result Execute(UIApplication UiApp)
        {
            cSplitPanelByMiddleAndArray c = new cSplitPanelByMiddleAndArray();
            return c.Start(UiApp);
        }

        public Result Start(UIApplication UiApp)
        {
            // In this class the action and localization key both come out as
            // "cSplitPanelByMiddleAndArray".
            Core c = new Core()
            {
                uiApp = UiApp,
                action = MethodBase.GetCurrentMethod().DeclaringType.Name,
                TransactionName = Ac.Mui.Localization.GetString(MethodBase.GetCurrentMethod().DeclaringType.Name),
                actionParam = ""
            };

            // Revit opens no transaction here, since the class is marked TransactionMode.Manual.
            c.Start();

            return c.Result;
        }

        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
    }
}
