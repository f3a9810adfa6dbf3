// Stand-in for the maker's platform library Ac (Ac.Extensions.Forms): the parts import this namespace and call none of its members; this type
// only gives the namespace a member.
namespace Ac.Extensions.Forms
{
    public static class FormExtensions
    {
    }
}
