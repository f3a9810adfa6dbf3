// Stand-in for the package Microsoft.Xaml.Behaviors.Wpf (not served here): a trigger that runs its
// actions.
using System.Windows;
using System.Windows.Markup;

namespace Microsoft.Xaml.Behaviors
{
    [ContentProperty("Actions")]
    public abstract class TriggerBase : DependencyObject
    {
        public DependencyObject AssociatedObject { get; private set; }

        public TriggerActionCollection Actions { get; } = new TriggerActionCollection();

        public void Attach(DependencyObject dependencyObject)
        {
            // Re-attaching replaces the element silently and leaves actions unattached; the
            // library throws instead and attaches them.
            AssociatedObject = dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        protected void InvokeActions(object parameter)
        {
            foreach (TriggerAction action in Actions)
            {
                action.CallInvoke(parameter);
            }
        }
    }
}
