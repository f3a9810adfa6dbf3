/*
 * Runs the cUpdateRoofSplitedPanels action through Core from Revit's Execute callback alone, since
 * no static overload exists. Core is configured with the command's UIApplication, the action name
 * and a localized transaction name, then started, and its Result is returned.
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
using EltaTo.Survey;

namespace EltaTo.Revit.RoofPlus.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [TransactionAttribute(TransactionMode.Manual)]
    public class cUpdateRoofSplitedPanels : IExternalCommand
    {
        /// <summary>
        /// Has no static entry point, so updating panels can only be started from Revit.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // GetString receives a second argument after the key here, unlike the one-argument
            // calls in most sibling commands.
            Core core = new Core
            {
                UiApp = commandData.Application,
                Action = nameof(cUpdateRoofSplitedPanels),

                TransactionName = Localization.GetString("cUpdateRoofSplitedPanels", "Update Roof Panels"),

            };
            core.Start();
            return core.Result;
        }
    }
}
