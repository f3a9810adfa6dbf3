/*
 * Manages the per-wall-type tabs of a VConnectionConfiguration, one tab per entry in its
 * ConfigsByWallType. Three lists are kept index-aligned: the model's ConfigsByWallType, the
 * wrapper view models in ConfigsByWallType and the tab view models in ViewModels. Adding and
 * removing change all three at the same position, and UpdateNames then relabels the tabs by
 * position. A wall type selected in one tab is made unavailable in the other tabs, both when the
 * manager is built and whenever the selection event fires. GetTabs wraps the tab view models into
 * a double tab for display.
 */
using System;
using System.CodeDom;
using System.Collections.ObjectModel;
using System.Linq;
using EltaTo.CollectionExtensions;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Revit.Extentions;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common.VM;
using EltaTo.Revit.FramingExtensions4D.Forms;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using EltaTo.Revit.FramingExtensions4D.Properties;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using Autodesk.Revit.DB;
using System.Windows;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.V;
using Tallenex.Revit.Framing4D.UI.ViewModels;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM;
using Ac.Gui.Settings;
using Ac.Mui;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using EltaTo.Wpf.Extensions.Model;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
    public class VJoinsVmManagerWithWallTypes : SimpleModelWrapper<VConnectionConfiguration>, IJoinManagerAddRemove
    {




        private NameIRuleParameterProviderExtended _treeNodeData;
        private readonly DefaultFrameInfo _defaultsFrameInfo;

        private TotalFrame _frame;

        private readonly TypesFilter _typesFilter;
        private readonly bool _extendEndsIsEnabled;
        private readonly IEventAggregator _eventAggregator;
        private readonly BeamTypesCahce _beamCache;
        private readonly Document _doc;
        private readonly IGetRepositoryWithMaybe<HostObjAttributesInfoExtended> _availableItemsRepository;
        private readonly string _tabDisplayName;
        private readonly WallJoinType _wallJoinType;

        /// <summary>
        /// Tab view models, one per entry of ConfigsByWallType at the same index.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<VJoinInfoVm> ViewModels = new ObservableCollection<VJoinInfoVm>();


        public VJoinsVmManagerWithWallTypes
        (
            DefaultFrameInfo defaultsFrameInfo,
            VConnectionConfiguration model,
            TypesFilter typesFilter,
            bool extendEndsIsEnabled, IEventAggregator eventAggregator, BeamTypesCahce beamCache, Document doc, WallJoinType wallJoinType
         ):base(model)
        {
            _doc = doc;
            _beamCache = beamCache;
            _eventAggregator = eventAggregator;
            _extendEndsIsEnabled = extendEndsIsEnabled;
            _typesFilter = typesFilter;
            _defaultsFrameInfo = defaultsFrameInfo;

            // Repository of the document's wall types; every wrapper built here and in AddClicked
            // is given it.
            _availableItemsRepository = WallTypesRepository.Create(_doc);

            _wallJoinType = wallJoinType;


            // Built in model order so that index i here, in the model and in ViewModels all refer
            // to the same configuration.
            ConfigsByWallType = new ObservableCollection<ConnectionConfigAndSelectedHostObjectTypeVm>(model.ConfigsByWallType.Select(x =>
            {
                return new ConnectionConfigAndSelectedHostObjectTypeVm(x, _availableItemsRepository, eventAggregator);
            }));
           // The handler returns early for items that none of this manager's configurations
           // contain.
           eventAggregator.GetEvent<SelectedWallTypeItemIsSelectedChangedEvent>().Subscribe(ItemIsSelectedChanged);
            foreach (var c in ConfigsByWallType)
            {
                Add(this.CreateVm(c));
            }

            // Applies the current selections once, so types already chosen in saved configurations
            // start out locked in the other tabs.
            SetIsIsAllowedForSelection();
            UpdateNames();
            _tabDisplayName = WallJoinTypeUtils.GetVJoinCaption(wallJoinType);


        }

        public ObservableCollection<ConnectionConfigAndSelectedHostObjectTypeVm> ConfigsByWallType { get; set; }

      


        /// <summary>
        /// Selecting an item locks the same wall type in the other tabs; deselecting it frees it
        /// there.
        /// </summary>
        private void ItemIsSelectedChanged(SelectedWallTypeItemVm changedWallType)
        {
            if (changedWallType == null || !ConfigsByWallType.Any(x => x.SelectedTypes.Items.Contains(changedWallType)))
            {
                return;
            }

            SetIsSelectableForSameTypeInOtherTabs(changedWallType, !( changedWallType.IsSelected));

        }


        /// <summary>
        /// Other tabs are matched by the Guid of the wrapped item, because each tab holds its own
        /// item objects. The tab that contains the given item instance is skipped.
        /// </summary>
        private void SetIsSelectableForSameTypeInOtherTabs(SelectedWallTypeItemVm item, bool allowOther)
        {
            ConfigsByWallType.Where(x=>!x.SelectedTypes.Items.Contains(item)).ForEachExt(x =>
            {
                x.SelectedTypes.Items.Where(y => y.Item.Guid == item.Item.Guid).ForEachExt(y=> y.IsAllowedForSelection = allowOther);
            });
        }

        /// <summary>
        /// Only ever locks and never re-allows, so a caller that frees a type must do so before
        /// calling it, as RemoveClicked does.
        /// </summary>
        private void SetIsIsAllowedForSelection()
        {
            foreach (var configsByWallType in ConfigsByWallType)
            {
                foreach (var selectedWallType in configsByWallType.SelectedTypes.Items.Where(x=>x.IsSelected) )
                {
                    SetIsSelectableForSameTypeInOtherTabs(selectedWallType, false);
                }
            }
        }


        public void Add(VJoinInfoVm viewModel)
        {
            this.ViewModels.Add(viewModel);
        }

        /// <summary>
        /// Pushes the edited rule parameters of every tab into its configuration; an exception in
        /// one tab stops the rest and is swallowed.
        /// </summary>
        public void UpdateFromRuleParameters()
        {
            try
            {
                ViewModels.ForEachExt(x => x.UpdateFromRuleParameters());
            }
            catch
            {
            }
        }


        /// <summary>
        /// Builds a tab from the wrapper's configuration and generates its rule parameters using
        /// the document, the beam cache and the config type from the defaults.
        /// </summary>
        public VJoinInfoVm CreateVm(ConnectionConfigAndSelectedHostObjectTypeVm vConnection)
        {

            var filterTypesViewModel = new VJoinInfoVm(vConnection.Model.Configuration, _wallJoinType, _typesFilter, _extendEndsIsEnabled, _eventAggregator);
            filterTypesViewModel.CreateRuleParameters(vConnection.Model, vConnection, _defaultsFrameInfo, _doc, _beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType);
            

            return filterTypesViewModel;
        }

        /// <summary>
        /// The first tab is labelled as the default type. Each later tab gets the host type caption
        /// plus the suffix GetRomanNumberFromIndex returns for its index, and the suffix is left
        /// off when it is blank.
        /// </summary>
        public void UpdateNames()
        {
            var name = Localization.GetString("globalCaptionFrameHostType");
            for (int i = 0; i < ViewModels.Count; i++)
            {
                var viewModel = ViewModels[i];
                if (i == 0)
                {
                    viewModel.DisplayName = Localization.GetString("globalCaptionDefaultType");
                    continue;
                }
                var append = NoggingInfoVM.GetRomanNumberFromIndex(i);
                var concrateName = name;
                if (!string.IsNullOrWhiteSpace(append))
                {
                    concrateName = $"{concrateName} {append}";
                }

                viewModel.DisplayName = concrateName;
            }
        }

        /// <summary>
        /// Copies the selected tab as a new last tab. Its rule parameters are saved first so the
        /// XML clone includes edits not yet stored. The clone's selected types are cleared so no
        /// wall type is claimed twice, and it is marked non-default so it can be removed later. The
        /// new entry is appended to all three lists, which keeps them aligned.
        /// </summary>
        public void AddClicked(int selectedTabIndex)
        {
            try
            {

                ViewModels[selectedTabIndex].UpdateFromRuleParameters();

                var cloneXML = Classes.Utils.ObjectCopier.CloneXML(Model.ConfigsByWallType[selectedTabIndex]);

                cloneXML.SelectedTypes.SelectedItems.Clear();
                cloneXML.IsDefault = false;

                Model.ConfigsByWallType.Add(cloneXML);

                var vVm = new ConnectionConfigAndSelectedHostObjectTypeVm(cloneXML, _availableItemsRepository, _eventAggregator);

                Add(CreateVm(vVm));
                ConfigsByWallType.Add(vVm);
                UpdateNames();
                SetIsIsAllowedForSelection();
            }
            catch
            {
            }
        }

        /// <summary>
        /// The default configuration cannot be removed. Wall types selected in the removed tab are
        /// unlocked in the other tabs before the entry is removed from all three lists at the same
        /// index. Selections are then reapplied, so types still selected in remaining tabs are
        /// locked again.
        /// </summary>
        public void RemoveClicked(int selectedTabIndex)
        {
            try
            {
                if (!Model.ConfigsByWallType[selectedTabIndex].IsDefault)
                {
                    ViewModels[selectedTabIndex].UpdateFromRuleParameters();

                    ConfigsByWallType[selectedTabIndex].SelectedTypes.Items.Where(x => x.IsSelected).ForEachExt(x => SetIsSelectableForSameTypeInOtherTabs(x, true));
                    Model.ConfigsByWallType.RemoveAt(selectedTabIndex);
                    ViewModels.RemoveAt(selectedTabIndex);
                    ConfigsByWallType.RemoveAt(selectedTabIndex);
                    UpdateNames();
                    SetIsIsAllowedForSelection();
                }
            }
            catch
            {
            }
        }



        /// <summary>
        /// Wraps the tabs into a VmManagerDoubleTab that also carries this manager. The tab view
        /// model collection itself becomes the value of a single rule parameter, marked by its
        /// tooltip text.
        /// </summary>
        public RuleParameterProviderBase GetTabs()
        { 
          var tabs = new VmManagerDoubleTab(StudType.VJoinStud, this){DisplayName = _tabDisplayName};

          var ruleParameters = tabs.RuleParameters;
           
          ruleParameters.Add(new RuleParameterExtended(){ValueObject = ViewModels, ToolTipDescription = "TabsInTab"})  ;
          return tabs;

        }
        /// <summary>
        /// Runs the action on each tab's rule parameters in order; an exception silently stops the
        /// remaining tabs.
        /// </summary>
        public void ExecuteOnRuleParameters(Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
        {
            try
            {
                ViewModels.ForEachExt(x => actionToExecute(x.RuleParameters));
            }
            catch
            {
            }
        }
    }


    /// <summary>
    /// Double tab that exposes the manager which built it, alongside its stud type and a fixed tag.
    /// </summary>
    public class VmManagerDoubleTab : PlatesDoubleTab{

        public IJoinManagerAddRemove VmManager;

        public VmManagerDoubleTab(StudType studType, IJoinManagerAddRemove vmManager) : base(studType)
        {
            VmManager = vmManager;
            TAG = "CustomDisplayName";
        }

    }
}
