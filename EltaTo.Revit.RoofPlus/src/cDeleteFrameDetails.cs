/*
 * Command that delegates to a Core configured with this class's name and a localized transaction
 * name. It returns the Result that Core holds after Start.
 */
using EltaTo.Revit.FramingDimensioning.Plugin.Starts;
using Ac.Mui;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.RoofPlus.Commands
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class cDeleteFrameDetails : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Execute(commandData.Application);
        }

        /// <summary>
        /// Static entry point. The localization key is a literal, so only Action would follow a
        /// class rename.
        /// </summary>
        public static Result Execute(UIApplication uiApp)
        {
            var core = new Core
            {
                UiApp = uiApp,
                Action = nameof(cDeleteFrameDetails),
                TransactionName = Localization.GetString("cDeleteFrameDetails")
            };

            core.Start();
            return core.Result;
        }
    }
}
