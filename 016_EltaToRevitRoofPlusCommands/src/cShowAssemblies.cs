using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Ac.Progress;
using Ac.Reporting;
using Ac.Mui;
using EltaTo.Revit.FramingExtentions.FramingElementsExtentions.FloatingMenus;
using System.Windows.Controls;
using System.Windows;
using EltaTo.Revit.FramingExtentions.FramingElementsExtentions;
using Autodesk.Revit.DB;
using EltaTo.Framing.Inventory;

namespace EltaTo.Revit.RoofPlus.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [TransactionAttribute(TransactionMode.Manual)]
    public class cShowAssemblies : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Builds Core directly here, with no static entry point, so only Revit can start this
            // command.
            Core core = new Core
            {
                UiApp = commandData.Application,
                Action = nameof(cShowAssemblies),
                TransactionName = Localization.GetString("cShowAssemblies"),

            };
            core.Start();
            return core.Result;
        }
    }
}
