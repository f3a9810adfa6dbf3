/*
 * Revit command whose behaviour is carried out by Core. Both Execute overloads lead to Start.
 * Start builds a Core with the UIApplication, the short class name as action and as localization
 * key for the transaction name, and an empty actionParam. It then runs it and returns its Result.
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
    /// "Split Roof Face By Segments" -> cSplitRoofFaceBySegments
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cSplitRoofFaceBySegments : IExternalCommand, ISmartRevitAppWithResult
    {
        /// <summary>
        /// The main Execute method (inherited from IExternalCommand) must be public
        /// </summary> 
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        /// <summary>
        /// Static entry needing only a UIApplication; each call uses a new instance.
        /// </summary>
        public static Result Execute(UIApplication UiApp)
        {
            cSplitRoofFaceBySegments c = new cSplitRoofFaceBySegments();
            return c.Start(UiApp);
        }

        public Result Start(UIApplication UiApp)
        {
           // Both the action and the transaction-name key come out as "cSplitRoofFaceBySegments".
           Core c = new Core()
            {
                uiApp = UiApp,
                action = MethodBase.GetCurrentMethod().DeclaringType.Name,
                TransactionName = Ac.Mui.Localization.GetString(MethodBase.GetCurrentMethod().DeclaringType.Name),
                actionParam = ""
            };

            // TransactionMode.Manual on the class means Revit wraps this call in no transaction.
            c.Start();

            return c.Result;
        }

        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
    }
}
