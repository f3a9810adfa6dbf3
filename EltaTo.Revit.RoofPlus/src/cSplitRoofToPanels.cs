/*
 * Runs the split or update roof panels action from Revit or from a static Start call. Start
 * configures Core with the UI application, the class name, a localized transaction name and an
 * optional calledFromCLT callback. It then calls core.Start or core.StartProtected, depending on
 * checkForLicence, and returns Core's Result.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Ac.Progress;
using Ac.Reporting;
using Ac.Mui;
using Autodesk.Revit.DB;
using EltaTo.Revit.Extentions;
using EltaTo.Utilities;
using EltaTo.Revit.RoofPlus;
using System.Windows;
using Point = System.Drawing.Point;
using System;
using Autodesk.Revit.DB.ExtensibleStorage;
using EltaTo.Survey;

namespace EltaTo.Revit.RoofPlus.Commands
{
    /// <summary>
    /// For Revit commands execution
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [TransactionAttribute(TransactionMode.Manual)]
    public class cSplitRoofToPanels : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Uses Start's defaults: no callback and checkForLicence set to true, so the
            // core.Start branch runs.
            return Start(commandData.Application);
        }
        public static Result Start(UIApplication uiApp, System.Action calledFromCLT = null, bool checkForLicence =true)
        {

            Core core = new Core
            {
                UiApp = uiApp,
                Action = nameof(cSplitRoofToPanels),

                TransactionName = Localization.GetString("cSplitRoofToPanels", "Split/Update Roof panels"),
                CalledFromCLT = calledFromCLT,
               
            };
            // Only an explicit false reaches StartProtected. Both branches leave the outcome in
            // core.Result.
            if (checkForLicence)
                core.Start();
            else
                core.StartProtected();
           
            return core.Result;
        }
    }
}
