/*
 * Prism event carrying the wall-type item whose IsSelected value changed.
 */
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM
{
    public class SelectedWallTypeItemIsSelectedChangedEvent : PubSubEvent<SelectedWallTypeItemVm>
    {
    }
}
