using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel
{
    // Needed to refresh the FrameConfiguration Selector when config type was changed
    public class FrameOverrideTypeChanged : PubSubEvent
    {
    }
}
