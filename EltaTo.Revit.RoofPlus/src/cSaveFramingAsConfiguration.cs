/*
 * Command that builds a Core in Execute with this class's name and a localized transaction name.
 * It starts Core and returns Core.Result.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingDimensioning.Plugin.Starts;
using Ac.Mui;

namespace EltaTo.Revit.RoofPlus.Commands
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class cSaveFramingAsConfiguration : IExternalCommand
    {
        /// <summary>
        /// The key is a literal, so a class rename would change Action but not the key.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            var core = new Core
            {
                UiApp = commandData.Application,
                Action = nameof(cSaveFramingAsConfiguration),
                TransactionName = Localization.GetString("cSaveFramingAsConfiguration")
            };

            core.Start();
            return core.Result;
        }

        /// <summary>
        /// Reports the command as available for any selection.
        /// </summary>
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
    }
}
