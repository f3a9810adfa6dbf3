using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// The nogging tabs of the configuration window and the ordering of those tabs by dragging.
    /// </summary>
    public partial class NoggingInfoVmsManager
    {
        /// <summary>
        /// Lets the tabs of the tab control be dragged to another place among them, or stops it.
        /// </summary>
        public static void EnableDisableDragDropOrdering(TabControl tabControl, bool enable)
        {
            if (tabControl == null)
            {
                return;
            }

            GongSolutions.Wpf.DragDrop.DragDrop.SetIsDragSource(tabControl, enable);
            GongSolutions.Wpf.DragDrop.DragDrop.SetIsDropTarget(tabControl, enable);
        }
    }
}
