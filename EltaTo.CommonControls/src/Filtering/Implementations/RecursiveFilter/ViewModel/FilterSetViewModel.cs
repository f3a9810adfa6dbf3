/*
 * Backs the editor for one set in a nested filter tree, holding rule view-models, child set
 * view-models and the operation that joins them. ConstructFilteringViewModel builds the view-model
 * tree recursively from a RecursiveFilterSetModel and wires parents and commands. The add and
 * remove commands change the view-model collections and mirror each change into the linked model.
 * Changing the operation also writes through to the model and refreshes the display brush.
 */
using Ac.Mui;
using EltaTo.BimCore.Filtering.ParameterFilters;
using EltaTo.CollectionExtensions;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.CommonControls.Filtering.Implementations.RecursiveFilter.Model;
using EltaTo.Wpf.Extensions.Base;
using EltaTo.Wpf.Styles.Utilities;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;

namespace EltaTo.CommonControls.Filtering.Implementations.RecursiveFilter.ViewModel
{
    public class FilterSetViewModel<TElement, TParameter, TValue> : BindableBase
    {
        #region Properties

        private ObservableCollection<FilterRuleViewModel> _filters;
        private ObservableCollection<FiltersViewModel> _filterSets;
        private Common.Filtering.Model.FilterBooleanOperation _currentBooleanOperation;
        private FiltersViewModel _parent;
        private SolidColorBrush _logicalColor;
        /// <summary>
        /// Filter-by choices offered to every rule. They must be set before the add commands run,
        /// since those commands read them.
        /// </summary>
        private List<IFilterBy<Element, Parameter, object>> _parameters;

        public RelayCommand AddSetCommand { get; private set; }
        public RelayCommand AddRuleCommand { get; private set; }

        public RelayCommand RemoveSetCommand { get; private set; }
        /// <summary>
        /// Linked model that edits are mirrored into; when it is null, only the view-models change.
        /// </summary>
        RecursiveFilterSetModel _model;
        public RecursiveFilterSetModel Model
        {
            get => _model;
            set
            {
                _model = value;
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Only stores the model; Filters, FilterSets, the commands and Parameters stay null until
        /// ConstructFilteringViewModel fills them.
        /// </summary>
        public FilterSetViewModel(RecursiveFilterSetModel model)
        {
            _model = model;
        }

        #endregion Constructors

        #region Properties

        public ObservableCollection<FilterRuleViewModel> Filters
        {
            get { return _filters; }
            set { SetProperty(ref _filters, value); }
        }

        public ObservableCollection<FiltersViewModel> FilterSets
        {
            get { return _filterSets; }
            set { SetProperty(ref _filterSets, value); }
        }

        public Common.Filtering.Model.FilterBooleanOperation CurrentBooleanOperation
        {
            get { return _currentBooleanOperation; }
            set
            {
                SetProperty(ref _currentBooleanOperation, value);
                if (_model != null)
                {
                    _model.BooleanOperation = value;
                }
                SetLogicalColor();
            }
        }

        /// <summary>
        /// Computed on first read when no brush has been assigned yet.
        /// </summary>
        public SolidColorBrush LogicalColor
        {
            get
            {
                if (_logicalColor == null)
                {
                    SetLogicalColor();
                }

                return _logicalColor;
            }
            set { SetProperty(ref _logicalColor, value); }
        }

        /// <summary>
        /// The root set, built without a parent, cannot be removed.
        /// </summary>
        public bool RemoveSetButtonVisible => _parent != null;

        public FiltersViewModel Parent
        {
            get { return _parent; }
            set { SetProperty(ref _parent, value); }
        }

        public List<IFilterBy<Element, Parameter, object>> Parameters
        {
            get { return _parameters; }
            set { SetProperty(ref _parameters, value); }
        }

        [Bindable(true)]
        public DataTemplateSelector ItemTemplateSelector { get; set; }

        #endregion Properties

        #region

        /// <summary>
        /// Returns null when availableParameters is null or any step throws. Empty rules in the
        /// model get no rule view-model, though they stay in model.Filters. Applying the model's
        /// operation writes the same value back to the model and picks the brush. Each child set is
        /// built with this view-model as its parent.
        /// </summary>
        public static FiltersViewModel ConstructFilteringViewModel(List<IFilterBy<Element, Parameter, object>> availableParameters,
            RecursiveFilterSetModel model, FiltersViewModel parent = null)
        {
            try
            {
                if (availableParameters != null)
                {
                    FiltersViewModel viewModel = new FiltersViewModel(model);
                    ObservableCollection<FilterRuleViewModel> vms = new ObservableCollection<FilterRuleViewModel>();
                    foreach (PersistedFilterWithBooleanOperation filter in model.Filters)
                    {
                        if (!filter.IsEmpty())
                        {
                            FilterRuleViewModel filterRuleViewModel = new FilterRuleViewModel(filter)
                            {
                                AvailableFilters = availableParameters
                            };
                            filterRuleViewModel.SetExecuteRemoveRuleCommand();
                            filterRuleViewModel.Parent = viewModel;
                            vms.Add(filterRuleViewModel);

                            PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(filterRuleViewModel, filter);
                        }
                    }
                    viewModel.Filters = vms;
                    viewModel.CurrentBooleanOperation = model.BooleanOperation;

                    ObservableCollection<FiltersViewModel> filtersViewModels = new ObservableCollection<FiltersViewModel>();
                    if (model.RecursiveSets != null)
                    {
                        foreach (RecursiveFilterSetModel set in model.RecursiveSets)
                        {
                            filtersViewModels.Add(ConstructFilteringViewModel(availableParameters, set, viewModel));
                        }
                    }
                    viewModel.FilterSets = filtersViewModels;
                    viewModel.Parameters = availableParameters;

                    viewModel.AddSetCommand = new RelayCommand(viewModel.ExecuteAddSetCommand);
                    viewModel.AddRuleCommand = new RelayCommand(viewModel.ExecuteAddRuleCommand);
                    viewModel.RemoveSetCommand = new RelayCommand(viewModel.ExecuteRemoveSetCommand);

                    viewModel.Parent = parent;

                    return viewModel;
                }
            }
            catch
            {
            }
            return null;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds a child set with the opposite operation to this one (Or gives And, anything else
        /// gives Or) and one blank rule. It then appends the set to FilterSets and, when present,
        /// to the model's RecursiveSets. Requires Parameters to be non-null, since otherwise
        /// ConstructFilteringViewModel returns null.
        /// </summary>
        public void ExecuteAddSetCommand(object obj)
        {
            RecursiveFilterSetModel model = new RecursiveFilterSetModel();
            FiltersViewModel nested = ConstructFilteringViewModel(_parameters, model);
            // ConstructFilteringViewModel was called without a parent, so the parent is attached
            // here.
            nested.Parent = (object)this as FiltersViewModel;
            nested.CurrentBooleanOperation = _currentBooleanOperation == Common.Filtering.Model.FilterBooleanOperation.Or
                ? Common.Filtering.Model.FilterBooleanOperation.And
                : Common.Filtering.Model.FilterBooleanOperation.Or;
            // Adds the blank rule to both the nested view-model and the new model's Filters, so
            // the set starts with one rule.
            nested.ExecuteAddRuleCommand(obj);

            _filterSets.Add(nested);
            _model?.RecursiveSets?.Add(model);
        }

        /// <summary>
        /// Appends a placeholder rule from GetNone to both the view-model list and the linked
        /// model's Filters, sharing the same persisted object. Each rule gets its own copy of the
        /// parameter list, though the filter-by objects in it are shared.
        /// </summary>
        public void ExecuteAddRuleCommand(object obj)
        {
            PersistedFilterWithBooleanOperation filterRule = PersitedFilterWithBooleanOperationManager<Element, Parameter>.GetNone();
            FilterRuleViewModel viewModel = new FilterRuleViewModel(filterRule)
            {
                AvailableFilters = _parameters.Select(x => x).ToList(),
                Parent = (object)this as FiltersViewModel
            };
            viewModel.SetExecuteRemoveRuleCommand();
            PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(viewModel, filterRule);
            Filters.Add(viewModel);
            _model?.Filters?.Add(filterRule);

        }

        /// <summary>
        /// Detaches this set from its parent's FilterSets and removes its model from the parent
        /// model's RecursiveSets by reference. Only valid when Parent is set.
        /// </summary>
        public void ExecuteRemoveSetCommand(object obj)
        {
            FiltersViewModel viewModel = (object)this as FiltersViewModel;
            _parent.FilterSets.Remove(viewModel);
            _parent._model?.RecursiveSets?.Remove(viewModel?._model);
        }

        #endregion Methods

        #region Private

        /// <summary>
        /// Chooses one brush for Or and another for every other operation, assigning through
        /// LogicalColor so the change is announced.
        /// </summary>
        private void SetLogicalColor()
        {
            if (_currentBooleanOperation == Common.Filtering.Model.FilterBooleanOperation.Or)
            {
                LogicalColor = ColorUtils.SolidColorBrushFromColor(System.Windows.Media.Color.FromArgb(255, 86, 122, 40)); // #FF567A28
            }
            else
            {
                LogicalColor = ColorUtils.SolidColorBrushFromColor(System.Windows.Media.Color.FromArgb(255, 25, 87, 171)); // 255, 25, 87, 171 #FF1957AB
            }
        }

        #endregion Private
    }
}
