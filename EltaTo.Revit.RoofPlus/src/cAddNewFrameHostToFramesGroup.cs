/*
 * Runs one Core action as a Revit external command. Revit's instance Execute unwraps the
 * UIApplication, and the static Execute builds the Core, starts it and returns its Result. Both
 * entry points go through that same setup.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Ac.Progress;
using Ac.Reporting;
using Ac.Mui;
using Autodesk.Revit.DB;
using EltaTo.Revit.Extentions;
using EltaTo.Utilities;
using System.Windows;

namespace EltaTo.Revit.RoofPlus.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [TransactionAttribute(TransactionMode.Manual)]
    public class cAddNewFrameHostToFramesGroup : IExternalCommand
    {
        /// <summary>
        /// Forwards to the static Execute so the group action can be started from code as well.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Execute(commandData.Application);
        }

        public static Result Execute(UIApplication uiApp)
        {
            // Action comes from nameof, so renaming the class changes the string Core receives,
            // while the localization key is a separate literal that would not follow.
            Core core = new Core
            {
                UiApp = uiApp,
                Action = nameof(cAddNewFrameHostToFramesGroup),
                TransactionName = Localization.GetString("cAddNewFrameHostToFramesGroup"),
                
            };
            core.Start();
            return core.Result;
        }
    }
}
