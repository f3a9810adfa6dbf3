// Stand-in for the package Microsoft.Xaml.Behaviors.Wpf (not served here), namespace
// Microsoft.Xaml.Behaviors.Core: the parts import this namespace and call none of its members; this
// type only gives the namespace a member.
namespace Microsoft.Xaml.Behaviors.Core
{
    public sealed class ActionCommand
    {
    }
}
