/*
 * Revit command that leaves its work to Core. Both Execute overloads call Start. Start sets up
 * Core with the UIApplication, this class's short name as action and as key for the localized
 * transaction name, and an empty actionParam. It then runs Core.Start and returns its Result.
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
    /// "Split Roof Side" -> cSplitRoofSide
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cSplitRoofSide : IExternalCommand, ISmartRevitAppWithResult
    {
        /// <summary>
        /// The main Execute method (inherited from IExternalCommand) must be public
        /// </summary> 
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        /// <summary>
        /// Lets code with only a UIApplication run the command; a new instance is created per call.
        /// </summary>
        public static Result Execute(UIApplication UiApp)
        {
            cSplitRoofSide c = new cSplitRoofSide();
            return c.Start(UiApp);
        }

        public Result Start(UIApplication UiApp)
        {
            // Here DeclaringType.Name yields "cSplitRoofSide" for both the action and the
            // transaction text.
            Core c = new Core()
            {
                uiApp = UiApp,
                action = MethodBase.GetCurrentMethod().DeclaringType.Name,
                TransactionName = Ac.Mui.Localization.GetString(MethodBase.GetCurrentMethod().DeclaringType.Name),
                actionParam = "" 
            };
            
            // Revit opens no transaction around this run, since the class is marked
            // TransactionMode.Manual.
            c.Start();

            return c.Result;
        }

        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
    }
}
