using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.DynamicUpdate
{
    /// <summary>
    /// The framing tool's updater of main assemblies and their copies: the same keeping in step of
    /// copies as for smart assemblies, registered under the framing tool's own id. With no add-in
    /// id given, the application's active add-in is used.
    /// </summary>
    public class FrameAssemblyModifiedTrigger : SmartAssembliesModifiedUpdater
    {
        private static readonly Guid UpdaterGuid = new Guid("9D4A7F28-61C3-4B0E-8E25-3F6B1A9C7D42");

        public FrameAssemblyModifiedTrigger(AddInId addInId) : base(addInId, UpdaterGuid)
        {
        }

        public static void RegisterUpdater(AddInId addInId, UIControlledApplication uiApp)
        {
            Register(new FrameAssemblyModifiedTrigger(addInId ?? uiApp.ActiveAddInId));
        }

        public static void RegisterUpdater(AddInId addInId, UIApplication uiApp)
        {
            Register(new FrameAssemblyModifiedTrigger(addInId ?? uiApp.ActiveAddInId));
        }

        public static void UnregisterUpdater(AddInId addInId, UIControlledApplication uiApp)
        {
            Unregister(new FrameAssemblyModifiedTrigger(addInId ?? uiApp.ActiveAddInId));
        }

        public static void UnregisterUpdater(AddInId addInId, UIApplication uiApp)
        {
            Unregister(new FrameAssemblyModifiedTrigger(addInId ?? uiApp.ActiveAddInId));
        }

        public override string GetUpdaterName()
        {
            return "Framing: main assembly and copies";
        }
    }
}
