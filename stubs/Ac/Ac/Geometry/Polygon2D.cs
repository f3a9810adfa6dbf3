// Stand-in for the maker's platform library Ac (Ac.Geometry): the parts import this namespace and call none of its members; this type
// only gives the namespace a member.
namespace Ac.Geometry
{
    public static class Polygon2D
    {
    }
}
