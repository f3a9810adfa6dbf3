/*
 * A user control whose MainElementDimensionOrderAndJoins element is made both a drag source and a
 * drop target through GongSolutions DragDrop, so its items can be dragged within it.
 */
using GongSolutions.Wpf.DragDrop;
using System.Windows;
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    /// <summary>
    /// Interaction logic for DimensionPositionPriority.xaml
    /// </summary>
    public partial class DimensionPositionPriority : UserControl
    {
        public DimensionPositionPriority()
        {
            InitializeComponent();

            GongSolutions.Wpf.DragDrop.DragDrop.SetIsDragSource(MainElementDimensionOrderAndJoins, true);
            GongSolutions.Wpf.DragDrop.DragDrop.SetIsDropTarget(MainElementDimensionOrderAndJoins, true);
        }
    }
}
