// Stand-in for the package Microsoft.Xaml.Behaviors.Wpf (not served here): runs its actions when the
// named event of the element is raised.
using System;
using System.Reflection;

namespace Microsoft.Xaml.Behaviors
{
    public class EventTrigger : TriggerBase
    {
        private EventInfo _event;
        private Delegate _handler;

        public EventTrigger()
        {
        }

        public EventTrigger(string eventName)
        {
            EventName = eventName;
        }

        public string EventName { get; set; } = "Loaded";

        protected override void OnAttached()
        {
            // Only the attached element's own CLR event is looked up; the library's EventTrigger
            // can also listen on a SourceObject or SourceName.
            _event = AssociatedObject?.GetType().GetEvent(EventName);
            if (_event == null)
            {
                return;
            }
            MethodInfo method = typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance);
            _handler = Delegate.CreateDelegate(_event.EventHandlerType, this, method);
            _event.AddEventHandler(AssociatedObject, _handler);
        }

        protected override void OnDetaching()
        {
            if (_event != null && _handler != null)
            {
                _event.RemoveEventHandler(AssociatedObject, _handler);
            }
            _event = null;
            _handler = null;
        }

        private void OnEvent(object sender, EventArgs eventArgs) => InvokeActions(eventArgs);
    }
}
