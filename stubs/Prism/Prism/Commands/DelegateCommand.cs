// Stand-in for the package Prism, not served here (Prism.Commands): the parts import this namespace and call none of its members; this type
// only gives the namespace a member.
namespace Prism.Commands
{
    public class DelegateCommand
    {
    }
}
