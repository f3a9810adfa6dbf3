// Stand-in for the maker's platform library Ac.Wpf (Ac.Wpf.Controls.Validation): the parts import this namespace and call none of its members; this type
// only gives the namespace a member.
namespace Ac.Wpf.Controls.Validation
{
    public interface IValidatable
    {
    }
}
