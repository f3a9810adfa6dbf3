// Stand-in for the package gong-wpf-dragdrop (GongSolutions.Wpf.DragDrop.Utilities, not served here):
// the parts import this namespace and call none of its members; this type only gives the namespace
// a member.
namespace GongSolutions.Wpf.DragDrop.Utilities
{
    public static class TypeUtilities
    {
    }
}
