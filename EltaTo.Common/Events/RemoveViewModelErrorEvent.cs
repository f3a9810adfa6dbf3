using Prism.Events;

namespace EltaTo.Common.Events
{
    /// <summary>A view model's property is valid again.</summary>
    public class RemoveViewModelErrorEvent : PubSubEvent<ViewModelError>
    {
    }
}
