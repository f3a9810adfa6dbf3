// Stand-in for the package Prism, not served here (Prism.Ioc): the parts import this namespace and call none of its members; this type
// only gives the namespace a member.
namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
    }
}
