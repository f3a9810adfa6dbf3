/*
 * Add-in info that applies the main assembly and copies setting from ToolSettings. It copies the
 * flag into GLOBAL_SETTINGS and registers or unregisters the frame assembly updater to match. The
 * UIControlledApplication overloads serve construction; the Document overloads wrap
 * doc.Application in a UIApplication.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.DynamicUpdate;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;

public class FramingAddinInfo : ToolAddinInfo
{
    public FramingAddinInfo(AddInId addinId, UIControlledApplication uiApp) : base(addinId)
    {
        ApplyDynamicSettings(uiApp);
    }

    public void ApplyDynamicSettings(UIControlledApplication uiApp)
    {
        // Settings are read with a null document.
        ApplyDynamicSettings(ToolSettings.GetConfig(null), uiApp);
    }

    public void ApplyDynamicSettings(Document doc)
    {
        ApplyDynamicSettings(ToolSettings.GetConfig(null), doc);
    }

    public void ApplyDynamicSettings(ToolSettings settigns, UIControlledApplication uiApp)
    {
        try
        {
            // The updater is registered unconditionally here, so when the setting is off it is
            // registered and then unregistered below, ending unregistered.
            FrameAssemblyModifiedTrigger.RegisterUpdater(CurrentAddInId, uiApp);
            // If the first registration throws, the catch skips this line and the global flag
            // keeps its previous value.
            GLOBAL_SETTINGS.EnableMainAssemblyAndCopiesMode = settigns.EnableMainAssemblyAndCopiesSystem;
            if (settigns.EnableMainAssemblyAndCopiesSystem)
                FrameAssemblyModifiedTrigger.RegisterUpdater(CurrentAddInId, uiApp);
            else
                FrameAssemblyModifiedTrigger.UnregisterUpdater(CurrentAddInId, uiApp);
        }
        catch
        {
            // ignored
        }
    }

    public void ApplyDynamicSettings(ToolSettings settigns, Document doc)
    {
        try
        {
            GLOBAL_SETTINGS.EnableMainAssemblyAndCopiesMode = settigns.EnableMainAssemblyAndCopiesSystem;
            // Each call builds a new UIApplication around the document's application to register
            // or unregister the updater.
            if (settigns.EnableMainAssemblyAndCopiesSystem)
                FrameAssemblyModifiedTrigger.RegisterUpdater(CurrentAddInId, new UIApplication(doc.Application));
            else
                FrameAssemblyModifiedTrigger.UnregisterUpdater(CurrentAddInId, new UIApplication(doc.Application));
        }
        catch
        {
            // ignored
        }
    }
}
