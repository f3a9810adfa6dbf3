/*
 * Manages the T-connection tabs of a default frame configuration, one tab per entry of
 * Model.ConfigsByWallType. Three lists stay aligned by index: the model entries, ConfigsByWallType
 * with the wall-type view models, and ViewModels with the rule-parameter view models. Adding and
 * removing a tab changes all three at the same position. A wall type selected in one tab is made
 * unselectable in the others, both through the selection-changed event and through full re-scans
 * after construction, add and remove.
 */
using System.Collections.ObjectModel;
using Autodesk.Revit.DB;
using EltaTo.CollectionExtensions;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.Configuration;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using EltaTo.Revit.FramingExtensions4D.Forms;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Wpf.Extensions.Model;
using Tallenex.Revit.Framing4D.UI.ViewModels;
using Window = System.Windows.Window;
using Ac.Mui;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Prism.Events;
namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM;
public class TJoinsVmManager : SimpleModelWrapper<TConnectionConfiguration>
{
    private NameIRuleParameterProviderExtended _treeNodeData;
    private readonly DefaultFrameInfo _defaultsFrameInfo;
    private TotalFrame _frame;
    /// <summary>
    /// Index i here, in ConfigsByWallType and in Model.ConfigsByWallType describes the same tab.
    /// GetTabs hands this collection itself to the UI.
    /// </summary>
    public ObservableCollection<TJoinInfoVm> ViewModels = new ObservableCollection<TJoinInfoVm>();
    private readonly TypesFilter _typesFilter;
    private readonly bool _extendEndsIsEnabled;
    private readonly IEventAggregator _eventAggregator;
    private readonly BeamTypesCahce _beamCache;
    private readonly Document _doc;
    private readonly IGetRepositoryWithMaybe<HostObjAttributesInfoExtended> _availableItemsRepository;

    public TJoinsVmManager(
        DefaultFrameInfo defaultsFrameInfo,
        TConnectionConfiguration model, 
        TypesFilter typesFilter, 
        bool extendEndsIsEnabled,
        IEventAggregator eventAggregator,
        BeamTypesCahce beamCache,
        Document doc)
        : base( model)
    {
        _doc = doc;
        _beamCache = beamCache;
        _eventAggregator = eventAggregator;
        _extendEndsIsEnabled = extendEndsIsEnabled;
        _typesFilter = typesFilter;
        _defaultsFrameInfo = defaultsFrameInfo;

        // One repository is created per manager and shared by every wall-type view model and
        // TJoinInfoVm it creates.
        _availableItemsRepository = WallTypesRepository.Create(_doc);

        ConfigsByWallType = new ObservableCollection<TConnectionConfigAndSelectedWallTypesVm>(
            model.ConfigsByWallType.Select(x => new TConnectionConfigAndSelectedWallTypesVm(x, _availableItemsRepository, eventAggregator)));

        eventAggregator.GetEvent<SelectedWallTypeItemIsSelectedChangedEvent>().Subscribe(ItemIsSelectedChanged);

        // ViewModels must be filled before UpdateNames runs, because names are given by position
        // in it.
        foreach (TConnectionConfigAndSelectedWallTypesVm x in ConfigsByWallType)
            Add(CreateVm(x));

        SetIsIsAllowedForSelection();
        UpdateNames();
    }

    public ObservableCollection<TConnectionConfigAndSelectedWallTypesVm> ConfigsByWallType { get; set; }

    private void ItemIsSelectedChanged(SelectedWallTypeItemVm changedWallType)
    {
        if (changedWallType != null)
            SetIsSelectableForSameTypeInOtherTabs(changedWallType, !changedWallType.IsSelected);
    }

    private void SetIsSelectableForSameTypeInOtherTabs(SelectedWallTypeItemVm item, bool allowOther)
    {
        // Only IsAllowedForSelection changes here, so an item already selected in another tab
        // stays selected. The tab holding this exact item object is skipped, and items are matched
        // by the wrapped type's Guid.
        ConfigsByWallType
            .Where(x => !x.SelectedTypes.Items.Contains(item))
            .ForEachExt(x => 
                            {
                                x.SelectedTypes.Items
                                    .Where(y => y.Item.Guid == item.Item.Guid)
                                    .ForEachExt(y =>
                                                    {
                                                        y.IsAllowedForSelection = allowOther;
                                                    });
                            });
    }

    /// <summary>
    /// Only blocks: each selected type is made unselectable in the other tabs and nothing is
    /// released. Types freed by a removed tab must therefore be released before this runs.
    /// </summary>
    private void SetIsIsAllowedForSelection()
    {
        foreach (TConnectionConfigAndSelectedWallTypesVm wp in ConfigsByWallType)
        {
            foreach (SelectedWallTypeItemVm types in wp.SelectedTypes.Items.Where(x=>x.IsSelected))
            {
                SetIsSelectableForSameTypeInOtherTabs(types, false);
            }
        }
    }

    public void Add(TJoinInfoVm viewModel)
    {
        ViewModels.Add(viewModel);
    }

    public void UpdateFromRuleParameters()
    {
        try
        {
            // Updates each tab in order. The first exception stops the remaining tabs and is
            // discarded.
            ViewModels.ForEachExt(x => x.UpdateFromRuleParameters());
        }
        catch { }
    }

    public TJoinInfoVm CreateVm(TConnectionConfigAndSelectedWallTypesVm tConnection)
    {
        TJoinInfoVm model = new TJoinInfoVm(_typesFilter, _extendEndsIsEnabled, _eventAggregator);
        // The configuration type comes from the common framing settings of the defaults, not from
        // the entry.
        model.CreateRuleParameters(tConnection.Model, tConnection, _defaultsFrameInfo, _doc, _beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType, _availableItemsRepository);
        return model;
    }

    public void UpdateNames()
    {
        string rootName = Localization.GetString("globalCaptionFrameHostType");

        for (int i = 0; i < ViewModels.Count; ++i)
        {
            TJoinInfoVm vm = ViewModels[i];

            // Names depend only on position. Tab 0 gets the default-type caption, and tabs 1 and 2
            // get the host-type caption followed by the numeral GetRomanNumberFromIndex returns
            // for 1 and for 2, or the bare caption when it returns a blank.
            if (i == 0) vm.DisplayName = Localization.GetString("globalCaptionDefaultType");
            else
            {
                string displayName = rootName;
                string roman = NoggingInfoVM.GetRomanNumberFromIndex(i);
                if (!string.IsNullOrWhiteSpace(roman)) displayName += " " + roman;

                vm.DisplayName = displayName;
            }
        }
    }

    public void AddClicked(int selectedTabIndex)
    {

        try
        {

            // The selected tab is updated from its rule parameters first, so the copy below
            // reflects its current edits.
            ViewModels[selectedTabIndex].UpdateFromRuleParameters();
            TConnectionConfigAndSelectedWallTypes newThc = this.Model.ConfigsByWallType[selectedTabIndex].CloneXML();
            // The copy starts with no selected wall types, so it claims none of the source tab's
            // types. It is never the default, so it can be removed and gets the wall-type mapping
            // parameter.
            newThc.SelectedTypes.SelectedItems.Clear();
            newThc.IsDefault = false;

            Model.ConfigsByWallType.Add(newThc);

            //New view model here
            TConnectionConfigAndSelectedWallTypesVm tw = new TConnectionConfigAndSelectedWallTypesVm(newThc, _availableItemsRepository, _eventAggregator); 


            // Appending to ViewModels and ConfigsByWallType after the model puts all three lists'
            // new entries at the same last index.
            Add(CreateVm(tw));
            ConfigsByWallType.Add(tw);

            UpdateNames();

            SetIsIsAllowedForSelection();
        }

        catch { }
    }

    public void RemoveClicked(int selectedTabIndex)
    {

        try
        {
            // The default entry is never removed, and the call then does nothing. An index outside
            // the tabs throws, and the exception is discarded.
            if (!Model.ConfigsByWallType[selectedTabIndex].IsDefault)
            {
                ViewModels[selectedTabIndex].UpdateFromRuleParameters();

                // This must run before the RemoveAt calls, while the tab's items can still be read
                // by its index.
                foreach (SelectedWallTypeItemVm item in ConfigsByWallType[selectedTabIndex].SelectedTypes.Items.Where(x => x.IsSelected))
                    SetIsSelectableForSameTypeInOtherTabs(item, true);

                // The same index is removed from all three lists. Later tabs shift down one place
                // and are renamed below.
                Model.ConfigsByWallType.RemoveAt(selectedTabIndex);
                ViewModels.RemoveAt(selectedTabIndex);
                ConfigsByWallType.RemoveAt(selectedTabIndex);

                UpdateNames();
                // This re-applies blocking; types selected in the removed tab were released in
                // the other tabs above.
                SetIsIsAllowedForSelection();
            }

        }
        catch { }
    }

    /// <summary>
    /// Builds a new tab on each call. Its single rule parameter holds the ViewModels collection by
    /// reference, so later adds and removes show in it.
    /// </summary>
    public RuleParameterProviderBase GetTabs()
    {
        PlatesDoubleTab tConnectionTab = new PlatesDoubleTab(StudType.TJoinStud) { DisplayName = FramingLocalizationUtils.GetString("globalCaptionTConnection") };
        tConnectionTab.RuleParameters.Add(new RuleParameterExtended() { ValueObject = ViewModels, ToolTipDescription = "TabsInTab" });
        return tConnectionTab;
    }

    public void ExecuteOnRuleParameters(Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
    {
        try
        {
            // Runs the action on each tab's rule parameters in order. An exception skips the
            // remaining tabs and is discarded.
            ViewModels.ForEachExt(x =>
                                      {
                                          actionToExecute.Invoke(x.RuleParameters);
                                      });
        }
        catch { }
    }
}
