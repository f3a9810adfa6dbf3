/*
 * Builds the tree-view tab hierarchy for measure rules. Each rule becomes one outer tab that holds
 * a nested tab list: common settings first, then one tab per measure detail, then a
 * nearest-element tab for most categories. The constructor builds a root MeasureRuleViewModel
 * whose InnerMeasureRules list serves as a growing pool of per-rule view models; the view models
 * are reused by position across calls rather than created per rule. Tab captions come from static
 * name maps built once in the static constructor and chosen by GetName from rule properties. While
 * building tabs, the code writes each tab's display name back onto the rule's detail objects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.Model;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.FramingDimensioning.Common.Factories;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Factories.FactoryModels;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TextNotes;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;
using Autodesk.Revit.DB;
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Factories.TreeViewFactories
{
    public class TreeViewTabProviderFactory : IFactory<IEnumerable<ITreeViewTabProvider>, MeasureRule>
    {
        #region Static Properties

        /// <summary>
        /// These static maps are keyed by view type and filled with strings from
        /// Ac.Mui.Localization.GetString. They are shared by every instance and are read only
        /// through GetName.
        /// </summary>
        private static IDictionary<ElementViewType, string> _tabNamesMap;
        /// <summary>
        /// Holds only the Horizontal, Section and Near keys; looking up any other view type here
        /// throws KeyNotFoundException.
        /// </summary>
        private static IDictionary<ElementViewType, string> _tabNamesMapPart;
        /// <summary>
        /// A single caption used for Section tabs of point-based or single-detail rules.
        /// </summary>
        private static string _tabNamesMapElementsInView;
        /// <summary>
        /// Captions used when the rule reports face- or host-point-based details; the horizontal
        /// and vertical keys map to the vertical-side and horizontal-side captions respectively.
        /// </summary>
        private static IDictionary<ElementViewType, string> _pointBaseDetailsTabNamesMap;
        #endregion

        #region Fields


        private readonly IGetRepositoryWithMaybe<DisplayModel> _dimensionTypesRepository;
        private readonly IGetRepositoryWithMaybe<DisplayModel> _tagTypesRepository;
        private readonly IGetRepositoryWithMaybe<DisplayModel> _textNotesTypesRepository;
        private readonly IRepositoryGetByIdGetForCategory<DisplayModel> _textNoteParametersRepository;
        private readonly IRepositoryGetForCategory<IFilterBy<Element, Parameter, object>> _availableParameterFiltersRepository;
        private readonly IGetRepositoryWithCategoryAndId<DisplayModel<HashSet<long>>> _dimensionGroupRepository;
        private IFactory<MeasureRuleViewModel, StandardViewModelFactoryModel> _measureRuleViewModelFactory;
        /// <summary>
        /// Filled by Initalize with the root view model's five detail view models, keyed by view
        /// type.
        /// </summary>
        private IDictionary<ElementViewType, MeasureDetailsViewModel> _viewTypeToViewModelMap;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// The root view model. Only its InnerMeasureRules list is used when building tabs, as the
        /// pool of per-rule view models.
        /// </summary>
        private MeasureRuleViewModel _measureRuleViewModel;

        #endregion

        #region Static 

        /// <summary>
        /// Initializes static members of the <see cref="TreeViewTabProviderFactory"/> class.
        /// </summary>
        static TreeViewTabProviderFactory()
        {
            // Runs once before the type is first used, so all instances share one set of caption
            // strings fetched at that moment.
            InitializeStatic();
        }

        #endregion

        #region Constructors


        /// <summary>
        /// Initializes a new instance of the <see cref="TreeViewTabProviderFactory"/> class.
        /// </summary>
        public TreeViewTabProviderFactory(Document doc,
            IDimensionTypesRepository dimensionTypesRepository,
            IDimensionTypesRepository tagTypesRepository,
            IRepositoryGetForCategory<IFilterBy<Element, Parameter, object>> availableParameterFiltersRepository,
            IGetRepositoryWithCategoryAndId<DisplayModel<HashSet<long>>> dimensionGroupRepository,
            IEventAggregator eventAggregator,
            IGetRepositoryWithMaybe<DisplayModel> textNotesTypesRepository,
            IRepositoryGetByIdGetForCategory<DisplayModel> textNoteParametersRepository)
        {
            _dimensionTypesRepository = dimensionTypesRepository;
            _tagTypesRepository = tagTypesRepository;
            _textNotesTypesRepository = textNotesTypesRepository;
            _dimensionGroupRepository = dimensionGroupRepository;
            _availableParameterFiltersRepository = availableParameterFiltersRepository;
            _eventAggregator = eventAggregator;
            _textNoteParametersRepository = textNoteParametersRepository;
            // Must run last because it uses the repositories and the aggregator assigned above.
            // CreateTabProviders dereferences the _measureRuleViewModel that it creates.
            Initialize();
        }

        #endregion

        #region Public methods

        public IEnumerable<ITreeViewTabProvider> Create(
            MeasureRule helper)
        {
            // Yields exactly one outer tab for the given rule.
            return CreateTabProviders(helper);
        }

        public IEnumerable<ITreeViewTabProvider> Create(
            IEnumerable<MeasureRule> rules)
        {
            return CreateTabProviders(rules);
        }
        #endregion


        #region Private Methods

        private IEnumerable<TreeViewTabViewModel> CreateTabProviders(MeasureRule rule)
        {
            // Wraps the single rule in a one-element array so it follows the same pool-slot path
            // as a list; that rule always binds to slot 0.
            return CreateTabProviders(new[] { rule });
        }

        public IEnumerable<TreeViewTabViewModel> CreateTabProviders(IEnumerable<MeasureRule> rules)
        {
            var result = new List<TreeViewTabViewModel>();
            // Materialized once so that the count used for sizing the pool and the later iteration
            // see the same rules.
            var ruleList = rules.ToList();
            var poolSize = Math.Max(15, ruleList.Count);
            // Creates the pool lazily on the first call, so later calls append to the same list.
            if (_measureRuleViewModel.InnerMeasureRules == null)
            {
                _measureRuleViewModel.InnerMeasureRules = new List<MeasureRuleViewModel>();
            }

            // Tops the pool up to at least 15 inner rule view models, or one per rule when there
            // are more. Rule i is bound to slot i.
            if (_measureRuleViewModel.InnerMeasureRules.Count < poolSize)
            {
                // Only missing slots are added. The pool never shrinks, so after a call with 20
                // rules a later call with 3 rules still keeps 20 view models.
                for (int count = _measureRuleViewModel.InnerMeasureRules.Count; count < poolSize; count++)
                {
                    _measureRuleViewModel.InnerMeasureRules.Add(new MeasureRuleViewModel(new CommonMeasureDetailsViewModel(new GroupingViewModel(), new FilteringViewModel(), _dimensionTypesRepository, _eventAggregator), new MainTextNoteSettingsViewModel(
                        _textNotesTypesRepository, _tagTypesRepository),
                         new MeasureDetailsViewModel(new GroupingViewModel(), _dimensionTypesRepository, _textNoteParametersRepository), new MeasureDetailsViewModel(new GroupingViewModel(), _dimensionTypesRepository, _textNoteParametersRepository),
                         new MeasureDetailsViewModel(new GroupingViewModel(), _dimensionTypesRepository, _textNoteParametersRepository), new MeasureDetailsViewModel(new GroupingViewModel(), _dimensionTypesRepository, _textNoteParametersRepository),
                         new MeasureDetailsViewModel(new GroupingViewModel(), _dimensionTypesRepository, _textNoteParametersRepository), new NearestMeasureDetailsViewModel(_dimensionTypesRepository, _textNoteParametersRepository), _dimensionGroupRepository, _availableParameterFiltersRepository, _eventAggregator, true));
                }
            }

            // Because slots are matched by index, a rule that lands at index i in a later call
            // shares the view model that earlier rule i used.
            var ruleIndex = 0;
            foreach (var rule in ruleList)
            {
                // Each rule is given a nested list of tabs that is bound to its pooled view model.
                var nestedTabs = CreateNonNestedRuleTabProviders(rule, _measureRuleViewModel.InnerMeasureRules[ruleIndex], true);
                // The outer tab carries the rule itself, so consumers can map a selected tab back
                // to its MeasureRule.
                result.Add(new TreeViewTabViewModel(nestedTabs) { TAG = "DimensionsTabsInTab", Rule = rule });
                ruleIndex++;
            }

            return result;
        }


        private TreeViewTabViewModel GetNearTab(MeasureRule rule, NearestMeasureDetailsViewModel vm)
        {
            // The caption comes from GetName using the near-details view type, so it follows the
            // same map selection as the other tabs of this rule.
            var tab = new TreeViewTabViewModel(vm, GetName(rule, rule.MeasureNearDetails.ViewType)) { TAG ="MeasureNearDetailsView" };
            // The rule's near details take on the tab's DisplayName, which ties the model's name
            // to the caption shown.
            rule.MeasureNearDetails.Name = tab.DisplayName;
            return tab;
        }

        private NestedTreeViewTabModel CreateNonNestedRuleTabProviders(MeasureRule rule, MeasureRuleViewModel vm, bool isFromNested = false)
        {
            // The common-settings tab is always first in the nested list, ahead of any detail
            // tabs.
            var nestedTabs = new NestedTreeViewTabModel
            {
                new TreeViewTabViewModel(vm.CommonDetailsViewModel, Ac.Mui.Localization.GetString("labelCommonSettings", "Common Settings.")) {TAG ="MeasureRuleCommonSettingsView"},
            };
            nestedTabs.SetMeasureRule(rule);
            // There is no Near entry here, so a MeasureDetails item whose ViewType is Near, or any
            // other missing type, throws KeyNotFoundException on lookup.
            var dictionary = new Dictionary<ElementViewType, MeasureDetailsViewModel>()
            {
                {ElementViewType.Horizontal, vm.HorizontalViewModel},
                {ElementViewType.Vertical, vm.VerticalViewModel},
                {ElementViewType.Section, vm.SectionViewModel},
                {ElementViewType.Diagonal, vm.DiagonalViewModel},
                {ElementViewType.ParallelView, vm.ParallelSectionViewModel},
            };
            // Tabs follow the order of rule.MeasureDetails. Two details with the same view type
            // would get two tabs bound to the same view model.
            foreach (var details in rule.MeasureDetails)
            {
                var viewModel = dictionary[details.ViewType];
                var tab = new TreeViewTabViewModel(viewModel, GetName(rule, details.ViewType)) {TAG = "MeasureDetailsView"};
                // This writes back into the rule, so after the call each detail's Name matches its
                // tab caption.
                details.Name = tab.DisplayName;
                nestedTabs.Add(tab);
            }

            // Grids, levels and parts get no nearest-element tab; every other category ends with
            // one.
            if (rule.Category != (int)BuiltInCategory.OST_Grids
                && rule.Category != (int)BuiltInCategory.OST_Levels
                && rule.Category != (int)BuiltInCategory.OST_Parts)
            {
                nestedTabs.Add(GetNearTab(rule, vm.NearestViewModel));
            }

            // Runs once all tabs are added, so the header colour reflects the complete list.
            nestedTabs.MeasureSettingChanged(true);
            return nestedTabs;
        }


        #endregion

        #region Nested Classes

        /// <summary>
        /// Picks a caption map by checking the rule in a fixed order, and the first match wins. For
        /// example, a non-point-based rule with DetailsCount 2 always uses _tabNamesMap, even for
        /// parts. A point-based parts rule uses _tabNamesMapPart.
        /// </summary>
        public static string GetName(IRuleTaggingMeasure rule, ElementViewType viewType)
        {
            if (!rule.IsPointBased && rule.DetailsCount > 1)
            {
                return _tabNamesMap[viewType];
            }
            else if (rule.Category == (int)BuiltInCategory.OST_Parts)
            {
                // This map covers only Horizontal, Section and Near, so a parts rule with a
                // Vertical, Diagonal or ParallelView tab throws here.
                return _tabNamesMapPart[viewType];
            }
            else if (rule.IsFaceOrHostPointBasedDetails())
            {
                // This branch is reached only by point-based or single-detail rules that are not
                // parts.
                return _pointBaseDetailsTabNamesMap[viewType];
            }
            else if (rule.IsPointBased || rule.DetailsCount == 1)
            {
                if (viewType == ElementViewType.Section)
                {
                    // For example, a single-detail Section tab is captioned with
                    // _tabNamesMapElementsInView. Other view types of such rules fall through to
                    // the default map below.
                    return _tabNamesMapElementsInView;
                }
            }
            return _tabNamesMap[viewType];
        }

        /// <summary>
        /// A nested tab list that also exposes the rule's DisplayName and an aggregated header
        /// colour for binding. Call SetMeasureRule before reading or writing DisplayName, because
        /// _rule is null until then.
        /// </summary>
        public class NestedTreeViewTabModel : List<TreeViewTabViewModel>, INotifyPropertyChanged
        {
            private MeasureRule _rule;
            private CustomTabControlHeaderColor _customTabHeaderColor;
            /// <summary>
            /// Its setter raises PropertyChanged on every assignment.
            /// </summary>
            public CustomTabControlHeaderColor CustomTabHeaderColor { get => _customTabHeaderColor; set { _customTabHeaderColor = value; OnPropertyChanged(); } }

            public NestedTreeViewTabModel SetMeasureRule(MeasureRule rule)
            {
                _rule = rule;
                // Returns this, so the call can be chained after construction.
                return this;
            }

            /// <summary>
            /// Passes reads and writes straight through to the rule, so editing the tab's name
            /// renames the rule itself.
            /// </summary>
            public string DisplayName { get => _rule.DisplayName; set { _rule.DisplayName = value; } }

            /// <summary>
            /// Scans the tabs in order and takes the first MeasureDetailsViewModel or
            /// NearestMeasureDetailsViewModel whose colour is not Normal. If none is found, the
            /// colour resets to Normal.
            /// </summary>
            public void MeasureSettingChanged(bool measure)
            {
                try
                {
                    // Starting at Normal means an empty list, or one without a coloured tab, ends
                    // at Normal.
                    var res = CustomTabControlHeaderColor.Normal;
                    foreach (var tab in this)
                    {
                        if (tab.Data is MeasureDetailsViewModel md)
                        {
                            if (md.CustomTabHeaderColor != CustomTabControlHeaderColor.Normal)
                            {
                                res = md.CustomTabHeaderColor;
                                break;
                            }
                        }
                        else
                        {
                            if (tab.Data is NearestMeasureDetailsViewModel nmd)
                            {
                                if (nmd.CustomTabHeaderColor != CustomTabControlHeaderColor.Normal)
                                {
                                    res = nmd.CustomTabHeaderColor;
                                    break;
                                }
                            }
                        }
                    }

                    // A successful scan sets the property, which already notifies. The explicit
                    // call below then notifies a second time. If the scan throws, the old colour
                    // stays and only the explicit notification fires.
                    CustomTabHeaderColor = res;
                }
                catch { }
                OnPropertyChanged(nameof(CustomTabHeaderColor));
            }
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// CallerMemberName fills in the calling property's name, so setters can call this
            /// without arguments.
            /// </summary>
            public void OnPropertyChanged([CallerMemberName] string propertyName = null)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// Builds the root view model with one new detail view model per view type plus a nearest
        /// view model. The pooled view models in CreateTabProviders repeat this construction but
        /// pass true instead of false as the last argument.
        /// </summary>
        private void Initialize()
        {
            _measureRuleViewModel = new MeasureRuleViewModel(new CommonMeasureDetailsViewModel(new GroupingViewModel(), new FilteringViewModel(), _dimensionTypesRepository, _eventAggregator),
                    new MainTextNoteSettingsViewModel(_textNotesTypesRepository, _tagTypesRepository),
                    new MeasureDetailsViewModel(new GroupingViewModel(), _dimensionTypesRepository, _textNoteParametersRepository), new MeasureDetailsViewModel(new GroupingViewModel(), _dimensionTypesRepository, _textNoteParametersRepository),
                    new MeasureDetailsViewModel(new GroupingViewModel(), _dimensionTypesRepository, _textNoteParametersRepository), new MeasureDetailsViewModel(new GroupingViewModel(), _dimensionTypesRepository, _textNoteParametersRepository),
                    new MeasureDetailsViewModel(new GroupingViewModel(), _dimensionTypesRepository, _textNoteParametersRepository), new NearestMeasureDetailsViewModel(_dimensionTypesRepository, _textNoteParametersRepository), _dimensionGroupRepository, _availableParameterFiltersRepository, _eventAggregator, false);
            // The map is built from the root view model just created, so it refers to the root's
            // detail view models and not to the pooled ones.
            Initalize(_measureRuleViewModel);
        }

        private void Initalize(MeasureRuleViewModel vm)
        {
            _viewTypeToViewModelMap = new Dictionary<ElementViewType, MeasureDetailsViewModel>()
            {
                {ElementViewType.Horizontal, vm.HorizontalViewModel},
                {ElementViewType.Vertical, vm.VerticalViewModel},
                {ElementViewType.Section, vm.SectionViewModel},
                {ElementViewType.Diagonal, vm.DiagonalViewModel},
                {ElementViewType.ParallelView, vm.ParallelSectionViewModel},
            };
        }

        #region Static Methods

        /// <summary>
        /// Each map gets its own caption for Near. All three maps contain that key, so GetName can
        /// resolve it through any of them.
        /// </summary>
        private static void InitializeStatic()
        {

            _tabNamesMap = new Dictionary<ElementViewType, string>()
            {
                {ElementViewType.Horizontal,  Ac.Mui.Localization.GetString("labelHorizontalElements", "Horizontal Elements.") },
                {ElementViewType.Vertical, Ac.Mui.Localization.GetString("labelVerticalElements", "Vertical Elements.") },
                {ElementViewType.Section,Ac.Mui.Localization.GetString("labelElementSections", "Element Sections.") } ,
                {ElementViewType.Diagonal, Ac.Mui.Localization.GetString("labelDiagonalElements", "Diagonal Elements.") },
                {ElementViewType.ParallelView, Ac.Mui.Localization.GetString("labelParallelInView", "Parallel in View.") },
                {ElementViewType.Near, $"To Nearest Element" }
            };

            _pointBaseDetailsTabNamesMap = new Dictionary<ElementViewType, string>()
            {
                {ElementViewType.Horizontal,  Ac.Mui.Localization.GetString("labelOnVerticalSideFaces", "On Vertical Sides.") },
                {ElementViewType.Vertical, Ac.Mui.Localization.GetString("labelOnHorizontalSideFaces", "On Horizontal Sides.") },
                {ElementViewType.Diagonal,  Ac.Mui.Localization.GetString("labelOnDiagonalSideFaces", "On Diagonal Sides.") },
                {ElementViewType.Section, Ac.Mui.Localization.GetString("labelOnFrontFaces", "On Front Sides.") } ,
                {ElementViewType.ParallelView, Ac.Mui.Localization.GetString("labelParallelInView", "Parallel in View.") },
                {ElementViewType.Near, $"To Nearest Element" }
            };

            // The parts map is deliberately small; callers must stay within its three keys.
            _tabNamesMapPart = new Dictionary<ElementViewType, string>()
            {
                {ElementViewType.Horizontal, Ac.Mui.Localization.GetString("labelFrontView") },
                {ElementViewType.Section,Ac.Mui.Localization.GetString("labelSectionView") },
                {ElementViewType.Near, $"To Nearest Element" }
            };

            // Read by GetName only for Section tabs in the point-based or single-detail branch.
            _tabNamesMapElementsInView = Ac.Mui.Localization.GetString("labelElementsInView");
        }
        #endregion
    }
}
