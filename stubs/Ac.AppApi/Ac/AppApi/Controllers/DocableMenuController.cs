// Stand-in for the maker's platform library Ac.AppApi (Ac.AppApi.Controllers): the parts import this
// namespace and call none of its members; this type only gives the namespace a member.
namespace Ac.AppApi.Controllers
{
    public static class DocableMenuController
    {
    }
}
