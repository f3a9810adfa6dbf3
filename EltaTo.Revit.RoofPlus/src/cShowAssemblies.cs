/*
 * Builds a Core for the cShowAssemblies action inside Revit's Execute callback, starts it and
 * returns its Result as the command outcome. The message and elements arguments are ignored.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Ac.Progress;
using Ac.Reporting;
using Ac.Mui;
using System.Windows.Controls;
using System.Windows;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.RoofPlus.Commands
{
    /// <summary>
    /// TransactionMode.Manual leaves transaction handling to the command rather than Revit.
    /// </summary>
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
            // Result is read only after Start returns.
            core.Start();
            return core.Result;
        }
    }
}
