using Autodesk.Revit.DB.Structure;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    /// <summary>
    /// The configuration list of the settings window and its save, rename and delete buttons: the
    /// configuration shown first, the list made again for a kind of configuration and a material,
    /// and the buttons enabled for the selection.
    /// </summary>
    public interface IMultiConfigController
    {
        string DefaultConfig { get; set; }

        string ActiveConfigName { get; set; }

        void RefreshControls(ConfigurationType ct, StructuralMaterialType mt = StructuralMaterialType.Undefined);

        void SetConfigurationControls();
    }
}
