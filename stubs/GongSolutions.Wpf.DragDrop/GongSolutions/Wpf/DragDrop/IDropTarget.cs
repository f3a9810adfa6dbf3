// Stand-in for the package gong-wpf-dragdrop (GongSolutions.Wpf.DragDrop, not served here): a drop
// handler.
namespace GongSolutions.Wpf.DragDrop
{
    public interface IDropTarget
    {
        void Drop(IDropInfo dropInfo);
    }
}
