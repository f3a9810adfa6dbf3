/*
 * Command that sets up a Core with this class's name, a localized transaction name and an optional
 * callback. It runs Core.Start and returns Core.Result.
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
    public class cModifyFrame : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        public static Result Start(UIApplication uiApp, Action calledFromCLT = null)
        {
            var core = new Core
            {
                UiApp = uiApp,
                Action = nameof(cModifyFrame),
                TransactionName = Localization.GetString("cChangeFramingParametersDEBUG"),
                CalledFromCLT = calledFromCLT
            };

            core.Start();
            return core.Result;
        }
    }
}
