/*
 * Command that builds a Core through its constructor with the application, a new
 * ShowSmartTagsPanel and a localized name. It runs Start and returns Core.Result.
 */
using EltaTo.Revit.FramingDimensioning.Plugin.Starts;
using EltaTo.Revit.SmartTags.ConfigWindows;
using Ac.Mui;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.RoofPlus.Commands
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    internal class cSmartTaggingConfiguration : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // GetType().Name is the runtime class name, so the key follows the class without a
            // literal.
            var core = new Core(commandData.Application,   new ShowSmartTagsPanel(), Localization.GetString(GetType().Name));
            core.Start();
            return core.Result;
        }
    }
}
