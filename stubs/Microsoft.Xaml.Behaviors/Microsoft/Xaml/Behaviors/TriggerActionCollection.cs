// Stand-in for the package Microsoft.Xaml.Behaviors.Wpf (not served here): the actions of a trigger.
using System.Collections.ObjectModel;
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    public class TriggerActionCollection : Collection<TriggerAction>
    {
        private DependencyObject _associatedObject;

        internal DependencyObject AssociatedObject
        {
            get => _associatedObject;
            set
            {
                _associatedObject = value;
                foreach (TriggerAction action in this)
                {
                    action.AssociatedObject = value;
                }
            }
        }

        protected override void InsertItem(int index, TriggerAction item)
        {
            base.InsertItem(index, item);
            item.AssociatedObject = _associatedObject;
        }
    }
}
