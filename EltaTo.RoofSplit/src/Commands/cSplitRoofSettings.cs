/*
 * Revit external command forwarding to Core. Execute and the static UIApplication overload both
 * reach Start. Start fills a Core with this class's short name as action and as key for its
 * localized transaction name, leaves actionParam empty, calls Core.Start and returns Core.Result.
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
    /// "Split Roof Settings" -> cSplitRoofSettings
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cSplitRoofSettings : IExternalCommand, ISmartRevitAppWithResult
    {
        /// <summary>
        /// The main Execute method (inherited from IExternalCommand) must be public
        /// </summary> 
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }
        /// <summary>
        /// Runs the command from a bare UIApplication using a fresh instance.
        /// </summary>
        public static Result Execute(UIApplication UiApp)
        {
            cSplitRoofSettings c = new cSplitRoofSettings();
            return c.Start(UiApp);
        }

        public Result Start(UIApplication UiApp)
        {
            // In this class the name resolves to "cSplitRoofSettings" for action and localization
            // key alike.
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
            // Reported as available for any application state and selected categories.
            return true;
        }
    }
}
