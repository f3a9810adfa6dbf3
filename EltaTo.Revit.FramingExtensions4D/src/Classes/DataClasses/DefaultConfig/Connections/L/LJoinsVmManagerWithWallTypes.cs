/*
 * Manages the tabs of an L-type wall join setting. There is one tab for each entry of the model's
 * ConfigsByWallType list, and each entry pairs a join configuration with the wall types it applies
 * to. Three lists stay index-aligned: the model entries, their
 * ConnectionConfigAndSelectedHostObjectTypeVm wrappers, and the LJoinInfoVm tabs built from them.
 * Adding or removing a tab therefore touches all three at one index. When a wall-type checkbox
 * changes, the same wall type is marked not allowed, or allowed again, in the other tabs.
 */
using Ac.Mui;
using EltaTo.CollectionExtensions;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common.VM;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using EltaTo.Revit.FramingExtensions4D.Forms;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Wpf.Extensions.Model;
using Autodesk.Revit.DB;
using Prism.Events;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.L
{
    public class LJoinsVmManagerWithWallTypes : SimpleModelWrapper<LConnectionConfiguration>,
        IJoinManagerAddRemove
    {
        private readonly TypesFilter _typesFilter;

        private NameIRuleParameterProviderExtended _treeNodeData;

        private readonly DefaultFrameInfo _defaultsFrameInfo;

        private TotalFrame _frame;

        /// <summary>
        /// Tab view models, kept in the same order as ConfigsByWallType and the model list; GetTabs
        /// exposes this whole collection as the value of its single rule parameter.
        /// </summary>
        public ObservableCollection<LJoinInfoVm>
            ViewModels = new ObservableCollection<LJoinInfoVm>();
        public ObservableCollection<ConnectionConfigAndSelectedHostObjectTypeVm> ConfigsByWallType { get; set; }

        private readonly bool _extendEndsIsEnabled;
        private readonly IEventAggregator _eventAggregator;
        private readonly BeamTypesCahce _beamCache;
        private readonly Document _doc;
        /// <summary>
        /// Built once from the document's wall types and shared by every wrapper, so all tabs list
        /// the same wall types and items can be matched across tabs by Guid.
        /// </summary>
        private readonly IGetRepositoryWithMaybe<Tallenex.Revit.Framing4D.UI.ViewModels.HostObjAttributesInfoExtended> _availableItemsRepository;
        private readonly string _tabDisplayName;
        private readonly FramingJoins.JoinTypes.WallJoinType _wallJoinType;

        public LJoinsVmManagerWithWallTypes(DefaultFrameInfo defaultsFrameInfo,
            LConnectionConfiguration model,
            TypesFilter typesFilter, bool extendEndsIsEnabled,
            IEventAggregator eventAggregator, BeamTypesCahce beamCache, Document doc, FramingJoins.JoinTypes.WallJoinType wallJoinType) : base(model)
        {
            _doc = doc;
            _beamCache = beamCache;
            _eventAggregator = eventAggregator;
            _extendEndsIsEnabled = extendEndsIsEnabled;
            _typesFilter = typesFilter;
            _defaultsFrameInfo = defaultsFrameInfo;
            _availableItemsRepository = WallTypesRepository.Create(_doc);
            _wallJoinType = wallJoinType;
            ConfigsByWallType = new ObservableCollection<ConnectionConfigAndSelectedHostObjectTypeVm>(
                model.ConfigsByWallType.Select(x =>
                {
                  return  new ConnectionConfigAndSelectedHostObjectTypeVm(x,_availableItemsRepository, eventAggregator);

                }));
            // The aggregator delivers events from any source, so the handler first checks that the
            // item belongs to one of this manager's tabs.
            eventAggregator.GetEvent<SelectedWallTypeItemIsSelectedChangedEvent>().Subscribe(ItemIsSelectedChanged);
            
            foreach (var c in ConfigsByWallType)
            {
                Add(CreateVm(c));
            }

            // Locks from the saved selections are applied only after all tabs exist; done earlier,
            // tabs not yet created would be missed.
            SetIsIsAllowedForSelection();
            UpdateNames();
            _tabDisplayName = FramingJoins.JoinTypes.WallJoinTypeUtils.GetCaption(wallJoinType);
        }

        private void ItemIsSelectedChanged(SelectedWallTypeItemVm changedWallType)
        {
            // A null item, or one not held by any tab of this manager, leaves the locks untouched.
            if (changedWallType == null || !ConfigsByWallType.Any(x => x.SelectedTypes.Items.Contains(changedWallType)))
            {
                return;
            }

            // Ticking a type locks it elsewhere and unticking frees it: for a type ticked in tab
            // 1, the matching items in tabs 0 and 2 get IsAllowedForSelection false.
            SetIsSelectableForSameTypeInOtherTabs(changedWallType, !changedWallType.IsSelected);
        }

        /// <summary>
        /// Skips the tab whose item list holds this exact instance. In every other tab it sets the
        /// flag on items whose wrapped Guid matches, since each tab wraps the type in its own item
        /// object.
        /// </summary>
        private void SetIsSelectableForSameTypeInOtherTabs(SelectedWallTypeItemVm item, bool allowOther)
        {
            ConfigsByWallType.Where(x => !x.SelectedTypes.Items.Contains(item))
                .ForEachExt(x =>
                {
                    x.SelectedTypes.Items.Where(y=>y.Item.Guid ==item.Item.Guid).ForEachExt(y =>
                    {
                        y.IsAllowedForSelection = allowOther;
                    });
                });
        }

        /// <summary>
        /// Only ever sets locks to false, never back to true, so a caller that needs a type freed
        /// must do that before this runs, as RemoveClicked does.
        /// </summary>
        private void SetIsIsAllowedForSelection()
        {
            foreach (var c in ConfigsByWallType)
            {
                foreach (var selectedItem in c.SelectedTypes.Items.Where(x => x.IsSelected))
                {
                    SetIsSelectableForSameTypeInOtherTabs(selectedItem,false );
                }
            }
        }

        public void Add(LJoinInfoVm viewModel)
        {
            ViewModels.Add(viewModel);
        }


        public void UpdateFromRuleParameters()
        {
            try
            {
                ViewModels.ForEachExt(x => { x.UpdateFromRuleParameters(); });
            }
            catch
            {
                //do nothing
            }
        }

        /// <summary>
        /// The join view model gets the stored configuration and this manager's shared settings.
        /// CreateRuleParameters then gets the raw model entry, its wrapper and the configuration
        /// type from the default common framing settings.
        /// </summary>
        public LJoinInfoVm CreateVm(ConnectionConfigAndSelectedHostObjectTypeVm lConnection)
        {
            var vm = new LJoinInfoVm(lConnection.Model.Configuration, _wallJoinType, _typesFilter,
                _extendEndsIsEnabled, _eventAggregator);
            vm.CreateRuleParameters(lConnection.Model, lConnection, 
                 _defaultsFrameInfo, _doc, _beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType);
            return vm;
        }


        /// <summary>
        /// Captions follow position, not the IsDefault flag. With three tabs, index 0 gets the
        /// default caption, and indices 1 and 2 get the host caption plus the text
        /// GetRomanNumberFromIndex returns, or the bare caption when that text is blank. Must be
        /// rerun after every add or remove.
        /// </summary>
        public void UpdateNames()
        {
            var hostName = Localization.GetString("globalCaptionFrameHostType");

            for (var i = 0; i < ViewModels.Count; i++)
            {
                var vm = ViewModels[i];
                if (i == 0)
                    vm.DisplayName = Localization.GetString("globalCaptionDefaultType");
                else
                {
                    var name = hostName;
                    var romanNumber = NoggingInfoVM.GetRomanNumberFromIndex(i);
                    if (!string.IsNullOrWhiteSpace(romanNumber))
                        name += " " + romanNumber;
                    vm.DisplayName = name;
                }
            }
        }

        public void AddClicked(int selectedTabIndex)
        {
            try
            {
                // The current tab is refreshed from its rule parameters before its model entry is
                // copied through CloneXML.
                ViewModels[selectedTabIndex].UpdateFromRuleParameters();
                var clone = Classes.Utils.ObjectCopier.CloneXML(Model.ConfigsByWallType[selectedTabIndex]);
                // The copy starts with no selected wall types and is not default, so it takes no
                // type from the source tab and can be removed later.
                clone.SelectedTypes.SelectedItems.Clear();
                clone.IsDefault = false;
                Model.ConfigsByWallType.Add(clone);
                var newVm = new ConnectionConfigAndSelectedHostObjectTypeVm(clone, _availableItemsRepository, _eventAggregator);
                    

                // Model entry, tab and wrapper are each appended at the end, keeping the three
                // lists aligned at the new index.
                Add(CreateVm(newVm));
                    ConfigsByWallType.Add(newVm);
                    UpdateNames();
                // Reapplied so the new tab's items are locked for types already selected in other
                // tabs.
                SetIsIsAllowedForSelection();
            }
            catch
            {
                //do nothing
            }
        }

        public void RemoveClicked(int selectedTabIndex)
        {
            try
            {
                // The default entry cannot be removed; for it nothing changes.
                if (!Model.ConfigsByWallType[selectedTabIndex].IsDefault)
                {
                    ViewModels[selectedTabIndex].UpdateFromRuleParameters();
                    // Types ticked in the tab being removed are freed in the other tabs first,
                    // because SetIsIsAllowedForSelection only locks and would never free them.
                    foreach (var selectedItem in ConfigsByWallType[selectedTabIndex].SelectedTypes.Items.Where(x => x.IsSelected))
                        SetIsSelectableForSameTypeInOtherTabs(selectedItem, true);
                    // Removes at the same index from all three lists to keep them aligned.
                    Model.ConfigsByWallType.RemoveAt(selectedTabIndex);
                    ViewModels.RemoveAt(selectedTabIndex);
                    ConfigsByWallType.RemoveAt(selectedTabIndex);

                    UpdateNames();
                    // Reapplies locks from the remaining tabs, so a type freed above is locked
                    // again if another tab still has it ticked.
                    SetIsIsAllowedForSelection();
                }
            }
            catch
            {
                //do nothing
            }
        }

        /// <summary>
        /// Wraps this manager in a VmManagerDoubleTab tagged Mark.StudType.VJoinStud and captioned
        /// from the wall join type; its one rule parameter carries the whole ViewModels collection.
        /// </summary>
        public ViewModel.Openings.RuleParameterProviderBase GetTabs()
        {
            var tabs = new VmManagerDoubleTab(Mark.StudType.VJoinStud, this)
                { DisplayName = _tabDisplayName};
            tabs.RuleParameters.Add(new RuleParameterExtended
            {
                ValueObject = ViewModels,
                ToolTipDescription = "TabsInTab",
            });
            return tabs;
        }


        /// <summary>
        /// Runs the action on each tab's rule parameter collection in ViewModels order.
        /// </summary>
        public void ExecuteOnRuleParameters(Action<EltaTo.Wpf.Extensions.ObservableCollections.ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
        {
            try
            {
                ViewModels.ForEachExt(x => { actionToExecute.Invoke(x.RuleParameters); });
            }
            catch
            {
                //do nothing
            }
        }

    }
}
