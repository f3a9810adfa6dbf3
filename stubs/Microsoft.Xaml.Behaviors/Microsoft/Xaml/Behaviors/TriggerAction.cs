// Stand-in for the package Microsoft.Xaml.Behaviors.Wpf (not served here): an action a trigger runs.
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    public abstract class TriggerAction : DependencyObject
    {
        internal void CallInvoke(object parameter) => Invoke(parameter);

        protected abstract void Invoke(object parameter);
    }
}
