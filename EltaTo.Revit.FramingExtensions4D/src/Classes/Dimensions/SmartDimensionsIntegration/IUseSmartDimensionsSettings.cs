using EltaTo.Repository.Configuration;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Dimensions.SmartDimensionsIntegration
{
    /// <summary>
    /// Settings that dimension with a smart dimensions configuration: which one, and whether it is
    /// used.
    /// </summary>
    public interface IUseSmartDimensionsSettings
    {
        ConfigurationNameAndGuid SmartDimensionsConfiguration { get; set; }

        bool UseSmartDimensionCofiguration { get; set; }
    }
}
