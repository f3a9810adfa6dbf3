/*
 * Command that sets up a Core with this class's name, a fixed transaction name and an optional
 * callback. It starts Core through Start or StartProtected and returns Core.Result.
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
    public class cWallLink : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        /// <summary>
        /// An instance method, so callers need an object of this class. With the default
        /// checkForLicence of true it runs Start.
        /// </summary>
        public Result Start(UIApplication uiApp, Action calledFromCLT = null, bool checkForLicence = true)
        {
            var core = new Core
            {
                UiApp = uiApp,
                Action = nameof(cWallLink),
                TransactionName = "cWallLink",
                CalledFromCLT = calledFromCLT
            };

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
