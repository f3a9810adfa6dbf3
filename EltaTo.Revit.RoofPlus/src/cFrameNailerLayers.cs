/*
 * Command that sets up a Core with this class's name, a localized transaction name and an optional
 * callback. It starts Core through Start or StartProtected and returns Core.Result. Execute passes
 * no callback and keeps the default flag.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using EltaTo.Revit.FramingDimensioning.Plugin.Starts;
using Ac.Mui;

namespace EltaTo.Revit.RoofPlus.Commands
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class cFrameNailerLayers : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        /// <summary>
        /// With the defaults, calledFromCLT is null and checkForLicence is true, which is exactly
        /// the path Execute takes.
        /// </summary>
        public static Result Start(UIApplication uiApp, Action calledFromCLT = null, bool checkForLicence = true)
        {
            var core = new Core();
            core.UiApp = uiApp;
            core.Action = nameof(cFrameNailerLayers);
            core.TransactionName = Localization.GetString(nameof(cFrameNailerLayers));
            // The callback, null unless a caller supplies one, is handed to Core unchanged.
            core.CalledFromCLT = calledFromCLT;

            // Only a caller passing false for checkForLicence reaches StartProtected.
            if (checkForLicence)
            {
                core.Start();
            }
            else
            {
                core.StartProtected();
            }

            return core.Result;
        }
        /// <summary>
        /// Returns true for any application state and selection.
        /// </summary>
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories) { return true; }
    }
}
