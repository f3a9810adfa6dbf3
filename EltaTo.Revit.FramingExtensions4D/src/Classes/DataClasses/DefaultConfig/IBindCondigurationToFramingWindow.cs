using Autodesk.Revit.DB.Structure;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// What shows a configuration chosen in a configuration list (the framing window, or the
    /// choice of an opening's configuration).
    /// </summary>
    public interface IBindCondigurationToFramingWindow
    {
        void BindCurrentConfig(IXmlConfigurationBase configBase, StructuralMaterialType materialType, ConfigurationType ct);
    }
}
