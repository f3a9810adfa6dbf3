// Stand-in for the maker's platform library Ac.Mui (Ac.Mui.Extensions): the parts import this namespace and call none of its members; this type
// only gives the namespace a member.
namespace Ac.Mui.Extensions
{
    public static class LocalizationExtensions
    {
    }
}
