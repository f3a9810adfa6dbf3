// Stand-in for the package Microsoft.Xaml.Behaviors.Wpf (not served here): the actions of a trigger.
using System.Collections.ObjectModel;

namespace Microsoft.Xaml.Behaviors
{
    public class TriggerActionCollection : Collection<TriggerAction>
    {
    }
}
