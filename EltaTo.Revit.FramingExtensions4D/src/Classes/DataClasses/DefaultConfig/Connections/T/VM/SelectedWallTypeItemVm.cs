/*
 * Wraps one wall type as a selectable item and publishes each change of its IsSelected state
 * through the event aggregator. Tab lists and managers react to that event without holding
 * references to each other.
 */
using Tallenex.Revit.Framing4D.UI.ViewModels;
using EltaTo.CollectionExtensions;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common;
using EltaTo.Revit.FramingExtensions4D.Classes.Library;
using EltaTo.Wpf.Extensions.Model;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM
{
    public class SelectedWallTypeItemVm : SelectItemModel<HostObjAttributesInfoExtended>
    {
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Starts true; managers set it false while the same wall type is ticked in another tab.
        /// </summary>
        public bool IsAllowedForSelection { get; set; } = true;

        public SelectedWallTypeItemVm(HostObjAttributesInfoExtended item, bool isSelected, IEventAggregator eventAggregator) : base(item, isSelected)
        {
            _eventAggregator = eventAggregator;
            // Attached after the base constructor has set the initial selection, so building an
            // item publishes nothing.
            PropertyChanged += ItemOnPropertyChanged;
        }

        private void ItemOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(e.PropertyName == nameof(IsSelected))
            {
                _eventAggregator.GetEvent<SelectedWallTypeItemIsSelectedChangedEvent>().Publish(sender as SelectedWallTypeItemVm);
                
            }
        }
    }
}
