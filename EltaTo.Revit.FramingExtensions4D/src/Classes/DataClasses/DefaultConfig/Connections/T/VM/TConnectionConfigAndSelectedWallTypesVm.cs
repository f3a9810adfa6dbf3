/*
 * Wraps one T-connection entry for the view. The wall-type selection becomes a SelectedWallTypesVm
 * built over the shared repository and aggregator, and TConfiguration is read and written through
 * the base wrapper.
 */
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using EltaTo.Wpf.Extensions.Model;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Tallenex.Revit.Framing4D.UI.ViewModels;
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM
{
    public class TConnectionConfigAndSelectedWallTypesVm : SimpleModelWrapper<TConnectionConfigAndSelectedWallTypes>
    {
        public TConnectionConfigAndSelectedWallTypesVm(TConnectionConfigAndSelectedWallTypes model, IGetRepositoryWithMaybe<HostObjAttributesInfoExtended> availableItemsRepository, IEventAggregator eventAggregator) : base(model)
        {
            SelectedTypes = new SelectedWallTypesVm(model.SelectedTypes, availableItemsRepository, eventAggregator);
        }

        /// <summary>
        /// Stored through the SimpleModelWrapper base's GetValue and SetValue, with the property
        /// name as key.
        /// </summary>
        public RotatableConnectionBase TConfiguration
        {
            get => GetValue<RotatableConnectionBase>(nameof(TConfiguration));
            set => SetValue(value, nameof(TConfiguration));
        }

        public SelectedWallTypesVm SelectedTypes { get; set; }
    }
}
