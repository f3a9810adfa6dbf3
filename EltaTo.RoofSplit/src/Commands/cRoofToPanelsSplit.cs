/*
 * Revit external command that hands all of its work to Core. Execute passes the running
 * UIApplication to Start. Start sets up a Core with this class's short name as action, a localized
 * transaction name and an empty actionParam, runs it and returns its Result.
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
    /// "Roof To Panels Split" Command -> cRoofToPanelsSplit
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cRoofToPanelsSplit : IExternalCommand, ISmartRevitAppWithResult
    {
        /// <summary>
        /// The main Execute method (inherited from IExternalCommand) must be public
        /// </summary> 
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        public Result Start(UIApplication UiApp)
        {
            // Unlike the action, the transaction name is looked up under the key
            // "cSplitRoofToPanels" and not under the class name "cRoofToPanelsSplit".
            var commandBase = new Core()
            {
                uiApp = UiApp,
                action = MethodBase.GetCurrentMethod().DeclaringType.Name,
                TransactionName = Ac.Mui.Localization.GetString("cSplitRoofToPanels", "Split/Update Roof panels"),
                actionParam = ""
            };
            // Because the class is marked TransactionMode.Manual, Revit does not wrap this call in
            // a transaction of its own.
            commandBase.Start();

            return commandBase.Result;
        }

        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
    }
}
