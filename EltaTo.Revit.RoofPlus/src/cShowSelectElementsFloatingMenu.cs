/*
 * Hands the cShowSelectElementsFloatingMenu action to Core. Revit enters through the instance
 * Execute and other code through the static Execute, and both reach the same Core setup, Start
 * call and Result read.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Ac.Progress;
using Ac.Reporting;
using Ac.Mui;
using System.Windows.Controls;
using System.Windows;

namespace EltaTo.Revit.RoofPlus.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [TransactionAttribute(TransactionMode.Manual)]
    public class cShowSelectElementsFloatingMenu : IExternalCommand
    {

        /// <summary>
        /// Forwards to the static Execute so the floating menu can be shown without
        /// ExternalCommandData.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Execute(commandData.Application);
        }
       
        public static Result Execute(UIApplication uiApp)
        {
            // UiApp is stored exactly as passed in; nothing here checks whether it is null.
            Core core = new Core
            {
                UiApp = uiApp,
                Action = nameof(cShowSelectElementsFloatingMenu),
                TransactionName = Localization.GetString("cShowSelectElementsFloatingMenu"),
               
            };
            core.Start();
            return core.Result;
        }
    }
}
