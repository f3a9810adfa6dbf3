/*
 * Revit external command that forwards to Core. Execute and the static UIApplication overload both
 * call Start. Start creates a Core with this class's short name as action and as localization key
 * for the transaction name, and an empty actionParam. It then runs it and returns its Result.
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
    /// "Split Panel From Both Ends" -> cSplitPanelFromBothEnds
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cSplitPanelFromBothEnds : IExternalCommand, ISmartRevitAppWithResult
    {
        /// <summary>
        /// The main Execute method (inherited from IExternalCommand) must be public
        /// </summary> 
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        /// <summary>
        /// Entry point needing only a UIApplication; each call works on a fresh instance.
        /// </summary>
        public static Result Execute(UIApplication UiApp)
        {
            cSplitPanelFromBothEnds c = new cSplitPanelFromBothEnds();
            return c.Start(UiApp);
        }

        public Result Start(UIApplication UiApp)
        {
            // DeclaringType.Name evaluates to "cSplitPanelFromBothEnds" for both the action and
            // the transaction-name lookup.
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
            // Available regardless of document state or selected categories.
            return true;
        }
    }
}
