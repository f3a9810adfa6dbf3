/*
 * Reads AssembliesDynamicUpateSettings at construction, copies EnableDynamicUpdate into
 * GLOBAL_SETTINGS, and registers or unregisters the smart assemblies updater to match. Any
 * exception is swallowed.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.DynamicUpdate;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;

public class SmartAssembliesAddinInfo : ToolAddinInfo
{
    public SmartAssembliesAddinInfo(AddInId addinId) : base(addinId)
    {
        ApplyDynamicSettings();
    }

    public void ApplyDynamicSettings()
    {
        ApplyDynamicSettings(AssembliesDynamicUpateSettings.Get());
    }

    public void ApplyDynamicSettings(AssembliesDynamicUpateSettings settigns)
    {
        try
        {
            // The flag is set before registration, so it holds even if registering throws.
            GLOBAL_SETTINGS.SA_ENABLE_MAIN_ASSEMBLY_AND_COPIES_MODE = settigns.EnableDynamicUpdate;
            if (settigns.EnableDynamicUpdate)
                SmartAssembliesModifiedUpdater.RegisterUpdater(CurrentAddInId);
            else
                SmartAssembliesModifiedUpdater.UnregisterUpdater(CurrentAddInId);
        }
        catch
        {
            // ignored
        }
    }
}
