// Stand-in for the maker's geometry helpers (AcGeometryPoints.Utilities): two files of part 017 import
// its members with "using static"; no member of it is called yet, so it holds none.
namespace AcGeometryPoints
{
    public static class Utilities
    {
    }
}
