using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace Tallenex.Revit.Framing4D.UI.ViewModels
{
    /// <summary>
    /// A single layer wall type offered as a configuration of smart walls; it fits only layers of
    /// its thickness (in feet).
    /// </summary>
    public class FrameConfigurationBaseSmartWalls : FrameConfigurationBase
    {
        public FrameConfigurationBaseSmartWalls(string name, string guid, ConfigurationType configType, int materialClass, double thicknessApi)
            : base(name, guid, configType, materialClass)
        {
            ThicknessApi = thicknessApi;
        }

        public double ThicknessApi { get; }
    }
}
