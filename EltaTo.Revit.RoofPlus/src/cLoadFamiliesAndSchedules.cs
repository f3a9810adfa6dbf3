/*
 * Command that sets up a Core with this class's name, a localized transaction name and an optional
 * callback. It always starts Core through Start and returns Core.Result.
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
    public class cLoadFamiliesAndSchedules : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        /// <summary>
        /// An instance method, unlike the static entry points in most commands here, so outside
        /// callers need an object of this class. It has no StartProtected path.
        /// </summary>
        public Result Start(UIApplication uiApp, Action calledFromCLT = null)
        {
            var core = new Core
            {
                UiApp = uiApp,
                Action = nameof(cLoadFamiliesAndSchedules),
                TransactionName = Localization.GetString(nameof(cLoadFamiliesAndSchedules)),
                CalledFromCLT = calledFromCLT
            };

            core.Start();
            return core.Result;
        }
    }
}
