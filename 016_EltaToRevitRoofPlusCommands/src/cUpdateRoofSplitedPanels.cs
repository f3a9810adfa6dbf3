using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Ac.Progress;
using Ac.Reporting;
using Ac.Mui;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtentions;
using EltaTo.Revit.FramingExtentions.RoofPlusExtenders;
using EltaTo.Revit.Selection;
using EltaTo.Revit.Extentions;
using EltaTo.Utilities;
using EltaTo.Revit.RoofPlus;
using EltaTo.Revit.RoofPlus.FloatingMenus;
using System.Windows;
using Point = System.Drawing.Point;
using EltaTo.Revit.SmartTags.RoofTags;
using System;
using EltaTo.Revit.RoofPlusSplitExtentions.Extentions;
using EltaTo.Survey;
using EltaTo.Revit.RoofPlusSplitExtentions.Delete;
using EltaTo.Revit.Extentions.Docking;
using EltaTo.Revit.RoofPlusSplitExtentions.Tagging;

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
