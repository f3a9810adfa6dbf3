/*
 * Command that sets up a Core with this class's name and a localized transaction name. It then
 * starts Core through Start or StartProtected, chosen by a flag, and returns Core.Result.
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
    public class cAddSecondaryFrame : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        /// <summary>
        /// checkForLicence defaults to true, so Execute always goes through core.Start. Only
        /// callers that pass false reach core.StartProtected.
        /// </summary>
        public static Result Start(UIApplication uiApp, Action calledFromCLT = null, bool checkForLicence = true)
        {
            var core = new Core();
            core.UiApp = uiApp;
            core.Action = nameof(cAddSecondaryFrame);
            // nameof is the localization key here, so a rename moves both Action and the key
            // together.
            core.TransactionName = Localization.GetString(nameof(cAddSecondaryFrame));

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
    }
}
