// Stand-in for the maker's platform library Ac.Progress (Ac.Progress): the parts import this namespace and call none of its members; this type
// only gives the namespace a member.
namespace Ac.Progress
{
    public class ProgressForm
    {
    }
}
