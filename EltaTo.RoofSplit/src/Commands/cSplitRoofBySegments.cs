/*
 * Revit external command that runs through Core. The Revit Execute and the static UIApplication
 * overload both call Start. Start configures Core with this class's short name as action and as
 * the key for its localized transaction name, sets an empty actionParam, starts it and returns
 * Core.Result.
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
    /// "Split Roof By Segments" -> cSplitRoofBySegments
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cSplitRoofBySegments : IExternalCommand, ISmartRevitAppWithResult
    {
        /// <summary>
        /// The main Execute method (inherited from IExternalCommand) must be public
        /// </summary> 
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        /// <summary>
        /// Entry for code holding only a UIApplication; it creates a fresh command and calls Start.
        /// </summary>
        public static Result Execute(UIApplication UiApp)
        {
            cSplitRoofBySegments c = new cSplitRoofBySegments();
            return c.Start(UiApp);
        }

        public Result Start(UIApplication UiApp)
        {
            // The declaring type name evaluates to "cSplitRoofBySegments" in this class.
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
            // Always available, whatever categories are selected.
            return true;
        }
    }
}
