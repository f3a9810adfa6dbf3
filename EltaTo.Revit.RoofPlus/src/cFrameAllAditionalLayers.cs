/*
 * Command that builds its Core inside Execute, giving it this class's name and a localized
 * transaction name. It starts Core and returns Core.Result; there is no static entry point, so
 * only Revit's call reaches it.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingDimensioning.Plugin.Starts;
using Ac.Mui;

namespace EltaTo.Revit.RoofPlus.Commands
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class cFrameAllAditionalLayers : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            var core = new Core
            {
                UiApp = commandData.Application,
                Action = nameof(cFrameAllAditionalLayers),
                TransactionName = Localization.GetString("cFrameAllAditionalLayers")
            };

            core.Start();
            return core.Result;
        }
        /// <summary>
        /// Returns true whatever the application state or selected categories.
        /// </summary>
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories) { return true; }
    }
}
