/*
 * Revit external command whose whole behaviour lives in Core. Revit's Execute and the static
 * Execute overload both end in Start. Start configures a Core with this class's short name as the
 * action and as the localization key for the transaction name, leaves actionParam empty, calls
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
    /// "Split Panel By Array From Middle" -> cSplitPanelByArrayFromMiddle -> EltaTo.RoofSplit.Commands.cSplitPanelByArrayFromMiddle
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cSplitPanelByArrayFromMiddle : IExternalCommand, ISmartRevitAppWithResult
    {
        /// <summary>
        /// The main Execute method (inherited from IExternalCommand) must be public
        /// </summary> 
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return (Start(commandData.Application));
        }


        /// <summary>
        /// Lets callers that hold only a UIApplication run the command; each call creates a new
        /// instance.
        /// </summary>
        public static Result Execute(UIApplication UiApp)
        {
            cSplitPanelByArrayFromMiddle c = new cSplitPanelByArrayFromMiddle();
            return c.Start(UiApp);
        }

        public Result Start(UIApplication UiApp)
        {
            // The declaring type name resolves here to "cSplitPanelByArrayFromMiddle".
            Core c = new Core()
            {
                uiApp = UiApp,
                action = MethodBase.GetCurrentMethod().DeclaringType.Name,
                TransactionName = Ac.Mui.Localization.GetString(MethodBase.GetCurrentMethod().DeclaringType.Name),
                actionParam = "" 
            };

            // Revit opens no transaction around this call because the class is marked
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
