// Stand-in for the maker's platform library Ac.Mui (Ac.Mui.AddedResxClasses): the parts import this namespace and call none of its members; this type
// only gives the namespace a member.
namespace Ac.Mui.AddedResxClasses
{
    public static class ResxStrings
    {
    }
}
