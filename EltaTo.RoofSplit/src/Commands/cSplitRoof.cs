/*
 * Revit command that delegates to Core. Both Execute overloads end in Start. Start gives Core the
 * UIApplication, this class's short name as action and as localization key for the transaction
 * name, and an empty actionParam. It then calls Core.Start and returns Core.Result.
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
    /// "Split Roof" -> cSplitRoof
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cSplitRoof : IExternalCommand, ISmartRevitAppWithResult
    {
        /// <summary>
        /// The main Execute method (inherited from IExternalCommand) must be public
        /// </summary> 
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        /// <summary>
        /// Allows running the command from a UIApplication alone via a new instance.
        /// </summary>
        public static Result Execute(UIApplication UiApp)
        {
            cSplitRoof c = new cSplitRoof();
            return c.Start(UiApp);
        }

        public Result Start(UIApplication UiApp)
        {
            // Here the short type name is "cSplitRoof", used for the action and for the
            // transaction text lookup.
            Core c = new Core()
            {
                uiApp = UiApp,
                action = MethodBase.GetCurrentMethod().DeclaringType.Name,
                TransactionName = Ac.Mui.Localization.GetString(MethodBase.GetCurrentMethod().DeclaringType.Name),
                actionParam = ""
            };

            // Revit opens no transaction for this call, as the class is marked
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
