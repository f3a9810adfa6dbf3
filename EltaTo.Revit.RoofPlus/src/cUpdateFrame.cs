/*
 * Command that configures a Core with this class's name, a localized transaction name and an
 * optional callback. It starts Core through Start or StartProtected, chosen by checkForLicence,
 * and returns Core.Result. Execute takes the defaults.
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
    public class cUpdateFrame : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        /// <summary>
        /// Static with defaults of null and true, so a bare call matches Execute. Passing false
        /// switches to StartProtected.
        /// </summary>
        public static Result Start(UIApplication uiApp, Action calledFromCLT = null, bool checkForLicence = true)
        {
            var core = new Core
            {
                UiApp = uiApp,
                Action = nameof(cUpdateFrame),
                TransactionName = Localization.GetString(nameof(cUpdateFrame)),
                CalledFromCLT = calledFromCLT
            };

            // The flag picks one of the two start methods; Core.Result is read either way
            // afterwards.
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
