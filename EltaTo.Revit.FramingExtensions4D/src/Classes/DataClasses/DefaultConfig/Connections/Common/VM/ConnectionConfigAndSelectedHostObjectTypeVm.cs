/*
 * Wraps one configuration-to-wall-types entry for editing. Configuration reads and writes through
 * the base wrapper's GetValue and SetValue. SelectedTypes is a separate view model, built once in
 * the constructor from the model's selected types, the wall-type repository and the event
 * aggregator.
 */
using Autodesk.Revit.DB;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM;
using EltaTo.Wpf.Extensions.Model;
using Tallenex.Revit.Framing4D.UI.ViewModels;
using EltaTo.Wpf.Extensions;
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common.VM;
public class ConnectionConfigAndSelectedHostObjectTypeVm : SimpleModelWrapper<ConnectionConfigAndSelectedWallTypes>
{
    public ConnectionConfigAndSelectedHostObjectTypeVm(
        ConnectionConfigAndSelectedWallTypes model,
        IGetRepositoryWithMaybe<HostObjAttributesInfoExtended> availableItemsRepository,
        IEventAggregator eventAggregator) : base(model)
    {
        SelectedTypes = new SelectedWallTypesVm(model.SelectedTypes, availableItemsRepository, eventAggregator);
    }

    public RotatableConnectionBase Configuration
    {
        get { return GetValue<RotatableConnectionBase>(); }
        set { SetValue(value); }
    }

    public SelectedWallTypesVm SelectedTypes { get; set; }
}
