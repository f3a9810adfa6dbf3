using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel
{

    // Needed to refresh ConfigurationsSelector combobox when FrameConfiguration was changed!
    public class OnFrameOverrideFrameConfigurationTypeChanged : PubSubEvent
    {
    }
}
