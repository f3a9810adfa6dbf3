using Prism.Events;

namespace EltaTo.Common.Events
{
    /// <summary>A view model's property became invalid.</summary>
    public class AddViewModelErrorEvent : PubSubEvent<ViewModelError>
    {
    }
}
