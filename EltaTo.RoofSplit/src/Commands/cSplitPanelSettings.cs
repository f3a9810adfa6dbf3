/*
 * Revit command wrapper around Core. Both Execute overloads reach Start. Start sets up a Core with
 * the UIApplication, the short class name as action and as key for the localized transaction name,
 * and an empty actionParam. It then runs Core.Start and returns Core.Result.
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
    /// "Split Panel Settings" -> cSplitPanelSettings
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cSplitPanelSettings : IExternalCommand, ISmartRevitAppWithResult
    {
        /// <summary>
        /// The main Execute method (inherited from IExternalCommand) must be public
        /// </summary> 
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        /// <summary>
        /// Runs the command from a bare UIApplication by creating a new instance and calling Start.
        /// </summary>
        public static Result Execute(UIApplication UiApp)
        {
            cSplitPanelSettings c = new cSplitPanelSettings();
            return c.Start(UiApp);
        }

        public Result Start(UIApplication UiApp)
        {
            // The name used here is "cSplitPanelSettings", both as action and as localization key.
            Core c = new Core()
            {
                uiApp = UiApp,
                action = MethodBase.GetCurrentMethod().DeclaringType.Name,
                TransactionName = Ac.Mui.Localization.GetString(MethodBase.GetCurrentMethod().DeclaringType.Name),
                actionParam = "" 
            };
            // TransactionMode.Manual on the class means Revit does not open a transaction around
            // this call.
            c.Start();

            return c.Result;
        }

        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
    }
}
