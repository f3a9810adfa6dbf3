/*
 * Holds the shared tagging settings of one TaggingRule: persisted type filters, rebar measure
 * settings and the multi-rebar annotation flag, plus XmlIgnore members for the UI such as three
 * filter proxies and a category combobox view model. A rule is attached through the rule
 * constructor or SetTaggingRule, which also creates the event aggregator whose
 * CategoriesForParametersChangedEvent reloads the filters. Filter parameters come from a delegate
 * set by SetParametersProvider. GetAvailableFilters asks that delegate for the selected category.
 * SetAvailableFilters then remaps stale persisted filter guids, initializes the three proxies that
 * InitFilters must already have created, and asks the rule to set its tag types.
 */
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Revit.Extentions.Common.Enums;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Models;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    public class CommonSettings
    {
        public TypesFilter Filters
        {
            get
            {
                // Built on first read by migrating _filteringConfig when nothing has been
                // assigned; an assigned value is returned as is.
                _filters ??= FilteringConfiguration.Migrate(_filteringConfig);
                return _filters;
            }
            set => _filters = value;
        }

        // do not serialize
        [XmlIgnore] private FilteringConfiguration _filteringConfig { get; set; }
        /// <summary>
        /// A public field marked XmlIgnore, so it stays out of saved settings; it starts Collapsed.
        /// </summary>
        [XmlIgnore] public Visibility TagMultiRebarAnnotationVisibility = Visibility.Collapsed;
        private TypesFilter _filters { get; set; }
        /// <summary>
        /// Null after the parameterless constructor until SetTaggingRule runs; several members
        /// below dereference it without a check, and only TagMultiRebarAnnotation guards against
        /// null.
        /// </summary>
        private TaggingRule _rule;
        private RebarCommonMeasureSettings _rebarCommonMeasureSettings;
        private RebarCommonMeasureSettingsWrapper _rebarPresentationModeWithNoneComboboxVm;
        private bool _tagMultiRebarAnnotation;
        private FilterParametersCategoryComboboxVm _filterParametersCategoryComboboxVm;

        /// <summary>
        /// Maps a category id to the filter parameters available for it; GetAvailableFilters
        /// invokes it without a null check.
        /// </summary>
        private Func<long, List<IFilterBy<Element, Parameter, object>>> _paramsProvider;

        // do not save this filter to xml
        [XmlIgnore] public FilteringViewModelProxy Filter1 { get; set; }
        [XmlIgnore] public FilteringViewModelProxy Filter2 { get; set; }
        [XmlIgnore] public FilteringViewModelProxy Filter3 { get; set; }
        /// <summary>
        /// The initializer gives an instance made by the parameterless constructor an aggregator
        /// with no subscription; SetTaggingRule and the rule constructor replace it with one
        /// subscribed to CategoriesForParametersChangedEvent.
        /// </summary>
        private IEventAggregator _eventAggregator = new EventAggregator();

        /// <summary>
        /// Leaves _rule null, so SetTaggingRule must run before any member that reads the rule.
        /// </summary>
        public CommonSettings()
        {
        }

        public void SetTaggingRule(TaggingRule rule)
        {
            _rule = rule;
            // A new aggregator is created on every call, so a category combobox view model built
            // earlier keeps the previous one; call this before FilterParametersCategoryComboboxVm
            // is first read.
            _eventAggregator = new EventAggregator();
            _eventAggregator.GetEvent<CategoriesForParametersChangedEvent>().Subscribe(CategoriesForParametersChangedEvent);
        }

        public CommonSettings(TaggingRule rule)
        {
            _rule = rule;
            _eventAggregator = new EventAggregator();
            _eventAggregator.GetEvent<CategoriesForParametersChangedEvent>().Subscribe(CategoriesForParametersChangedEvent);
        }

        public RebarCommonMeasureSettings RebarCommonMeasureSettings
        {
            get
            {
                // Defaults to presenting all rebar when nothing was assigned.
                _rebarCommonMeasureSettings ??= new RebarCommonMeasureSettings()
                {
                    PresentationMode = RebarPresentationMode.All
                };
                return _rebarCommonMeasureSettings;
            }
            set => _rebarCommonMeasureSettings = value;
        }

        [XmlIgnore]
        public RebarCommonMeasureSettingsWrapper RebarPresentationModeWithNoneComboboxVm
        {
            get
            {
                // The wrapper is built from the measure settings present at first read and is not
                // rebuilt if RebarCommonMeasureSettings is replaced later.
                if (_rebarPresentationModeWithNoneComboboxVm == null)
                {
                    _rebarPresentationModeWithNoneComboboxVm =
                            new RebarCommonMeasureSettingsWrapper(this.RebarCommonMeasureSettings);
                }
                return _rebarPresentationModeWithNoneComboboxVm;
            }
            set => _rebarPresentationModeWithNoneComboboxVm = value;
        }

        public bool TagMultiRebarAnnotation
        {
            get => _tagMultiRebarAnnotation;
            set
            {
                // The rule is notified on every set, even when the value is unchanged;
                // tagIdChanged tells it whether the value flipped, e.g. false to true gives true,
                // true to true gives false.
                bool tagIdChanged = _tagMultiRebarAnnotation != value;
                _tagMultiRebarAnnotation = value;
                // Skipped while no rule is attached, as on an instance made by the parameterless
                // constructor.
                if (this._rule != null)
                {
                    this._rule.SetupMultiRebarAnnotation(tagIdChanged);
                }
            }
        }

        /// <summary>
        /// Reloads the filter choices for the currently selected category; an exception from either
        /// step is caught and does not reach the publisher of the event.
        /// </summary>
        public void CategoriesForParametersChangedEvent()
        {
            try
            {
                var availableFilters = this.GetAvailableFilters();
                SetAvailableFilters(availableFilters);
            }
            catch
            {
            }
        }

        public List<IFilterBy<Element, Parameter, object>> GetAvailableFilters()
        {
            var billOfQuantitySelectedCategoryId = _rule.Category;
            // Once the combobox view model exists, its current item overrides the rule's category;
            // the item is unboxed as long, so it must hold a boxed long.
            if (_filterParametersCategoryComboboxVm != null)
                billOfQuantitySelectedCategoryId = (long)_filterParametersCategoryComboboxVm.CurrentItem;
            return _paramsProvider(billOfQuantitySelectedCategoryId);
        }

        /// <summary>
        /// Expects InitFilters to have created Filter1 to Filter3 and a rule to be attached.
        /// </summary>
        public void SetAvailableFilters(List<IFilterBy<Element, Parameter, object>> availableFilters)
        {
            // Each persisted entry is cast to PersistedFilterWithBooleanOperation; a guid the
            // provider still offers is kept unchanged.
            foreach (PersistedFilterWithBooleanOperation fi in Filters.Filters)
            {
                if (availableFilters.Any(x => x.Guid == fi.FilterByGuid))
                    continue;

                // Фильтр с каким-то новым гуидом Instance-parameters и Type-parameter
                var nameForType = "Instance";
                // A guid containing Type anywhere is matched on its suffix from the last Type; any
                // other guid is matched on its suffix from the last Instance.
                if (fi.FilterByGuid.Contains("Type"))
                {
                    nameForType = "Type";
                }

                var index = fi.FilterByGuid.LastIndexOf(nameForType);

                // When the chosen word is absent, the filter keeps its stale guid.
                if (index == -1)
                {
                    continue;
                }

                // выбираем все, что после Instance(Type)
                var valAfterType = fi.FilterByGuid.Substring(index);

                // Example: a stale guid X1-Type-Length gives the suffix Type-Length, and the first
                // available filter whose guid ends with Type-Length supplies the new guid; without
                // a match the old guid stays.
                var instanceProp = availableFilters
                        .FirstOrDefault(x => x.Guid.EndsWith(valAfterType));
                if (instanceProp != null)
                {
                    fi.FilterByGuid = instanceProp.Guid;
                }
            }

            // The proxies receive the list only after remapping, so the persisted filters they
            // wrap already carry the updated guids.
            Filter1.Init(availableFilters);
            Filter2.Init(availableFilters);
            Filter3.Init(availableFilters);
            this._rule.SetTagTypes();
        }

        [XmlIgnore]
        public FilterParametersCategoryComboboxVm FilterParametersCategoryComboboxVm
        {
            get
            {
                if (_filterParametersCategoryComboboxVm == null)
                {
                    // The view model is created only for rule groups where the combobox is
                    // visible; for other groups this getter returns null.
                    if (FilterParametersCategoryComboboxVisibility == Visibility.Visible)
                    {
                        _filterParametersCategoryComboboxVm = new FilterParametersCategoryComboboxVm(this._rule, _eventAggregator);
                    }
                }

                // With more than one category available and a provider set, every read of this
                // property rebuilds the three filter proxies for the current category and
                // reapplies the available filters.
                if (_filterParametersCategoryComboboxVm?.AvailableItems?.Count > 1 && _paramsProvider != null)
                {
                    var billOfQuantitySelectedCategoryId = (long)_filterParametersCategoryComboboxVm.CurrentItem;
                    InitFilters(billOfQuantitySelectedCategoryId);
                    var availableFilters = this.GetAvailableFilters();
                    SetAvailableFilters(availableFilters);
                }
                return _filterParametersCategoryComboboxVm;
            }
            set => _filterParametersCategoryComboboxVm = value;
        }

        [XmlIgnore]
        public Visibility FilterParametersCategoryComboboxVisibility
        {
            get
            {
                // Groups 1, 2, 3 and 6 show the category combobox; every other GroupId hides it.
                var _ = this._rule.GroupId switch
                    {
                            1 => Visibility.Visible
                            ,
                            2 => Visibility.Visible
                            ,
                            3 => Visibility.Visible
                            ,
                            6 => Visibility.Visible
                            ,
                            _ => Visibility.Collapsed // All other - we do not need this combobox
                    }
                        ;
                return _;
            }
        }

        public void InitFilters(long categoryId)
        {
            // _filteringConfig is replaced first, so if _filters is still unset, the Filters read
            // on the next line migrates this new configuration.
            this._filteringConfig = new FilteringConfiguration();
            // Filters.Filters must hold at least three entries, one per proxy.
            this.Filter1 = new FilteringViewModelProxy(this.Filters.Filters[0], categoryId, true);
            this.Filter2 = new FilteringViewModelProxy(this.Filters.Filters[1], categoryId, true);
            this.Filter3 = new FilteringViewModelProxy(this.Filters.Filters[2], categoryId, false);
        }

        /// <summary>
        /// Must be called before GetAvailableFilters, and before any read of
        /// FilterParametersCategoryComboboxVm that is meant to reload filters.
        /// </summary>
        public void SetParametersProvider(Func<long, List<IFilterBy<Element, Parameter, object>>> taggingAvailableFilterParametersProviderByCategory)
        {
            this._paramsProvider = taggingAvailableFilterParametersProviderByCategory;
        }
    }
}
