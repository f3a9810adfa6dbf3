// Stand-in for the maker's platform library Ac.Reporting (Ac.Reporting): the parts import this namespace and call none of its members; this type
// only gives the namespace a member.
namespace Ac.Reporting
{
    public class ReportForm
    {
    }
}
