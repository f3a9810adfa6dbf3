/*
 * Thin Revit command wrapper around Core. Both Execute overloads route to Start. Start builds a
 * Core keyed by this class's short name, used as the action and to localize the transaction name,
 * with an empty actionParam. It then runs Core.Start and passes Core.Result back to the caller.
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
    /// "Split Panel By First To Second" -> EltaTo.RoofSplit.Commands.cSplitPanelByFirstToSecond
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cSplitPanelByFirstToSecond : IExternalCommand, ISmartRevitAppWithResult
    {
        /// <summary>
        /// The main Execute method (inherited from IExternalCommand) must be public
        /// </summary> 
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return (Start(commandData.Application));
        }

        /// <summary>
        /// Static entry for code that has a UIApplication but no ExternalCommandData; it runs the
        /// same Start path on a fresh instance.
        /// </summary>
        public static Result Execute(UIApplication UiApp)
        {
            cSplitPanelByFirstToSecond c = new cSplitPanelByFirstToSecond();
            return c.Start(UiApp);
        }

        public Result Start(UIApplication UiApp)
        {
            // For example, the name used for both action and transaction text is
            // "cSplitPanelByFirstToSecond".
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
            // Reported as available whatever the application state or selected categories.
            return true;
        }
    }
}
