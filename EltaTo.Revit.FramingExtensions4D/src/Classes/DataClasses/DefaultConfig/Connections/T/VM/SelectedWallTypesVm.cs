/*
 * Presents the checkbox list of wall types for one connection entry and keeps the model's
 * SelectedItems in step with the ticked items. Each wall type from the repository becomes an item,
 * pre-ticked when the model already contains it. Later ticks arrive as aggregator events and
 * rewrite the model list.
 */
using Tallenex.Revit.Framing4D.UI.ViewModels;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common;
using EltaTo.Wpf.Extensions.Model;
using Autodesk.Revit.DB;
using Prism.Events;
using System;
using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Classes.Library;
using EltaTo.Wpf.Extensions.ObservableCollections;
using ObservableCollectionEx = EltaTo.Wpf.Extensions.ObservableCollections.ObservableCollectionEx<EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM.SelectedWallTypeItemVm>;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM
{
    public class SelectedWallTypesVm : SimpleModelWrapper<WallTypeSelectedItems>
    {
        private readonly IEventAggregator _eventAggregator;

        public SelectedWallTypesVm(WallTypeSelectedItems model,
            IGetRepositoryWithMaybe<HostObjAttributesInfoExtended> availableItemsRepository, IEventAggregator eventAggregator) : base(model)
        {
            // Both fields are set before GetAvailableItems runs, because it reads the repository
            // and passes the aggregator to each new item.
            _availableItemsRepository = availableItemsRepository;
            _eventAggregator = eventAggregator;
            _items = GetAvailableItems(model);
            _eventAggregator.GetEvent<SelectedWallTypeItemIsSelectedChangedEvent>().Subscribe(ItemIsSelectedChanged);
        }

        private void ItemIsSelectedChanged(SelectedWallTypeItemVm args)
        {
            // The argument is ignored and the list is rebuilt from this instance's own ticked
            // items. Because the aggregator is shared, a change to any item makes every subscribed
            // instance rewrite its model from its own items.
            Model.SelectedItems = Items.Where(x => x.IsSelected).Select(x=>x.Item).ToList();
        }

      
        public ObservableCollectionEx Items
        {
            get => _items;
            set => SetProperty(ref _items, value);

        }

        private ObservableCollectionEx _items;
        private readonly IGetRepositoryWithMaybe<HostObjAttributesInfoExtended> _availableItemsRepository;

        private ObservableCollectionEx GetAvailableItems(WallTypeSelectedItems model)
        {
            // Initial ticks come from the model's Contains match on guid, family name and type
            // name, not from object identity.
            var available = _availableItemsRepository.Get().Select(x => new SelectedWallTypeItemVm(x, model.Contains(x), _eventAggregator)).ToList();
            return new ObservableCollectionEx(available);
        }
    }
}
