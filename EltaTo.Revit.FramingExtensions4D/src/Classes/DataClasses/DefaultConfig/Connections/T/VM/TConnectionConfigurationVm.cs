/*
 * Presents the wall-type mappings of a T-connection configuration as tabs and stops a wall type
 * from being chosen in two tabs at once. The constructor wraps every model entry and then blocks,
 * in the other tabs, each type that is already selected. It then subscribes to
 * SelectedWallTypeItemIsSelectedChangedEvent, so each published change re-runs the blocking for
 * the changed item. Items in other tabs are matched by the Guid of their wrapped type.
 */
using System.Collections.ObjectModel;
using Prism.Events;
using Autodesk.Revit.DB;
using Prism.Regions;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.CollectionExtensions;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using EltaTo.Wpf.Extensions;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Wpf.Extensions.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.Configuration;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using Tallenex.Revit.Framing4D.UI.ViewModels;
using Window = System.Windows.Window;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM;
public class TConnectionConfigurationVm : SimpleModelWrapper<TConnectionConfiguration>
{
    public TConnectionConfigurationVm(TConnectionConfiguration model, Document doc, IGetRepositoryWithMaybe<HostObjAttributesInfoExtended> availableItemsRepository, IEventAggregator eventAggregator)
        : base(model)
    {
        ConfigsByWallType = new ObservableCollection<TConnectionConfigAndSelectedWallTypesVm>(
            model.ConfigsByWallType.Select( x => new TConnectionConfigAndSelectedWallTypesVm(x, availableItemsRepository, eventAggregator)));

        ConfigsByWallType
            .SelectMany(x => x.SelectedTypes.Items)
            .Where(x => x.IsSelected)
            .ToList()
            .ForEach(x => SetIsSelectableForSameTypeInOtherTabs(x, false));

        eventAggregator.GetEvent<SelectedWallTypeItemIsSelectedChangedEvent>().Subscribe(ItemIsSelectedChanged);
    }

    public ObservableCollection<TConnectionConfigAndSelectedWallTypesVm> ConfigsByWallType { get; set; }

    private void ItemIsSelectedChanged(SelectedWallTypeItemVm changedWallType)
    {
        if (changedWallType != null)
        {
            // Selecting a type blocks it elsewhere (allowOther is false), and deselecting it
            // releases it. For example, selecting a type with Guid G in tab 0 makes the G items in
            // tabs 1 and 2 unselectable, and clearing it in tab 0 makes them selectable again.
            SetIsSelectableForSameTypeInOtherTabs(changedWallType, !changedWallType.IsSelected);
        }
    }

    private void SetIsSelectableForSameTypeInOtherTabs(SelectedWallTypeItemVm item, bool allowOther)
    {
        // The tab whose list holds this exact item object is skipped, so the source tab is never
        // blocked. If no tab holds it, every tab is processed.
        ConfigsByWallType
            .Where(x => !x.SelectedTypes.Items.Contains(item))
            .ForEachExt(x =>
            {
                x.SelectedTypes.Items
                    .Where(y => y.Item.Guid == item.Item.Guid)
                    .ForEachExt(y =>
                    {
                        // This also clears the selection in the other tabs whenever the type is
                        // blocked.
                        if (!allowOther && y.IsSelected)
                            y.IsSelected = false;
                        y.IsAllowedForSelection = allowOther;
                    });
            });
    }
}
