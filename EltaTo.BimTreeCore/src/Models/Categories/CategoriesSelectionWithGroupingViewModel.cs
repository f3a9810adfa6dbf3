/*
 * Dialog view model for picking Revit categories, split into model, annotation and analytical
 * groups. A factory builds it with an optional category provider, the ids to preselect and any
 * categories already gathered. When the view loads, ViewLoaded fetches categories from the
 * provider if none were given, marks those whose id is in the preselected list, and builds one
 * CategoriesSelectionViewModel per group, sorted by name. The selection getters then merge the
 * choices of the three groups. OK and Close end the dialog through CloseView, and OK stays
 * disabled while validation errors exist.
 */
using Autodesk.Revit.DB;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using EltaTo.BimCore.Events;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils.ExtensionMethods;
using EltaTo.Utilities.Extensions;
using EltaTo.Wpf.Extensions.Base;
using EltaTo.Wpf.Extensions.Enums;
using EltaTo.Utilities;
using System.Threading.Tasks;
using System.ComponentModel;

namespace EltaTo.BimTreeCore.Models.Categories
{
    public class CategoriesSelectionWithGroupingViewModel : ViewModelBaseWithUIValidation
    {
        #region Private member variables
        private IEventAggregator _eventAggregator;
        private DocumentContainer _docH;
        private IProvider<IEnumerable<CategoryVM>> _categoriesProvider;
        /// <summary>
        /// Either supplied by the factory or filled from the provider in ViewLoaded; it stays null
        /// until then if the factory got null.
        /// </summary>
        private List<CategoryVM> _collectedCategories;
        /// <summary>
        /// Category ids, compared with IntOrLong of Category.Id, to mark as selected when the view
        /// loads; null or empty selects nothing.
        /// </summary>
        private List<long> _selectedIds;
        private bool _showElementsCount;
        private bool _onlyOneCategory = false;
        private bool _showElementsCountVisible;
        private bool _modelCategoriesVisible = true;
        private bool _annotationCategoriesVisible = true;
        private bool _analyticalModelCategoriesVisible = true;
        private CategoriesSelectionViewModel _modelCategories;
        private CategoriesSelectionViewModel _annotationCategories;
        private CategoriesSelectionViewModel _analyticalModelCategories;
        #endregion
        public bool ShowElementsCount
        {
            get => _showElementsCount;
            set => SetProperty(ref _showElementsCount, value);
        }
        /// <summary>
        /// Copied into each group only when ViewLoaded builds the groups, so changing it afterwards
        /// does not reach groups that already exist.
        /// </summary>
        public bool OnlyOneCategory
        {
            get => _onlyOneCategory;
            set => SetProperty(ref _onlyOneCategory, value);
        }
        /// <summary>
        /// The three group visibility flags are read once in ViewLoaded, so set them before the
        /// view loads. A group shows only if its flag is true and it has at least one category.
        /// </summary>
        public bool ModelCategoriesVisible
        {
            get => _modelCategoriesVisible;
            set => SetProperty(ref _modelCategoriesVisible, value);
        }
        public bool AnnotationCategoriesVisible
        {
            get => _annotationCategoriesVisible;
            set => SetProperty(ref _annotationCategoriesVisible, value);
        }
        public bool AnalyticalModelCategoriesVisible
        {
            get => _analyticalModelCategoriesVisible;
            set => SetProperty(ref _analyticalModelCategoriesVisible, value);
        }
        public bool ShowElementsCountVisible
        {
            get => _showElementsCountVisible;
            set => SetProperty(ref _showElementsCountVisible, value);
        }
        public CategoriesSelectionViewModel ModelCategories
        {
            get => _modelCategories;
            set => SetProperty(ref _modelCategories, value);
        }
        public CategoriesSelectionViewModel AnnotationCategories
        {
            get => _annotationCategories;
            set => SetProperty(ref _annotationCategories, value);
        }
        public CategoriesSelectionViewModel AnalyticalModelCategories
        {
            get => _analyticalModelCategories;
            set => SetProperty(ref _analyticalModelCategories, value);
        }
        public RelayCommandWithRS OkCommand { get; private set; }

        public RelayCommandWithRS CloseCommand { get; private set; }
        /// <summary>
        /// Joins the chosen built-in categories of the model, annotation and analytical groups, in
        /// that order. A missing group or an empty selection is skipped, so before ViewLoaded the
        /// result is an empty list, not null.
        /// </summary>
        public List<BuiltInCategory> SelectedBuiltInCategories
        {
            get
            {
                List<BuiltInCategory> res = new();

                if (ModelCategories?.SelectedBuildInCategories?.Any() ?? false)
                {
                    res.AddRange(ModelCategories.SelectedBuildInCategories);
                }

                if (AnnotationCategories?.SelectedBuildInCategories?.Any() ?? false)
                {
                    res.AddRange(AnnotationCategories.SelectedBuildInCategories);
                }

                if (AnalyticalModelCategories?.SelectedBuildInCategories?.Any() ?? false)
                {
                    res.AddRange(AnalyticalModelCategories.SelectedBuildInCategories);
                }

                return res;
            }
        }

        /// <summary>
        /// Same merge as SelectedBuiltInCategories, but of Category objects.
        /// </summary>
        public List<Category> SelectedCategories
        {
            get
            {
                List<Category> res = new();

                if (ModelCategories?.SelectedCategories?.Any() ?? false)
                {
                    res.AddRange(ModelCategories.SelectedCategories);
                }

                if (AnnotationCategories?.SelectedCategories?.Any() ?? false)
                {
                    res.AddRange(AnnotationCategories.SelectedCategories);
                }

                if (AnalyticalModelCategories?.SelectedCategories?.Any() ?? false)
                {
                    res.AddRange(AnalyticalModelCategories.SelectedCategories);
                }

                return res;
            }
        }
        /// <summary>
        /// Every gathered category, selected or not; null while _collectedCategories is null.
        /// </summary>
        public List<Category> AllCategories
        {
            get
            {
                return _collectedCategories?.Select(x => x.Cat)?.ToList();
            }
        }

        private CategoriesSelectionWithGroupingViewModel()
        { }


        /// <summary>
        /// Only stores its inputs and creates the commands; no categories are fetched until
        /// ViewLoaded.
        /// </summary>
        private CategoriesSelectionWithGroupingViewModel(DocumentContainer docH, IProvider<IEnumerable<CategoryVM>> categoriesProvider, List<long> selectedIds, List<CategoryVM> availableCategories)
        {
            _docH = docH;
            _categoriesProvider = categoriesProvider;
            _collectedCategories = availableCategories;
            _selectedIds = selectedIds;

            Initialize();
        }
        /// <param name="availableCategories">If we have already collected categories </param>
        public static CategoriesSelectionWithGroupingViewModel InitFull(DocumentContainer docH, IProvider<IEnumerable<CategoryVM>> categoriesProvider, List<long> selectedIds, List<CategoryVM> availableCategories)
        {
            return new CategoriesSelectionWithGroupingViewModel(docH, categoriesProvider, selectedIds, availableCategories);
        }
        /// <summary>
        /// Passes no provider, so if availableCategories is null or empty, ViewLoaded ends with an
        /// empty list and every group hidden.
        /// </summary>
        public static CategoriesSelectionWithGroupingViewModel InitByExisting(DocumentContainer docH, List<long> selectedIds, List<CategoryVM> availableCategories)
        {
            return new CategoriesSelectionWithGroupingViewModel(docH, null, selectedIds, availableCategories);
        }

        private void Initialize()
        {
            OkCommand = new RelayCommandWithRS(ExecuteOkCommand, CanExecuteOkCommand);
            CloseCommand = new RelayCommandWithRS(ExecuteCloseCommand);

        }

        /// <summary>
        /// Runs as async void, so callers cannot await it, and the three groups stay null until it
        /// finishes; UiStatus stays Busy across the background fetch.
        /// </summary>
        public override async void ViewLoaded()
        {
            UiStatus = UiState.Busy;

            if (_collectedCategories.IsNullOrEmptyIList())
            {
                // The provider runs on a thread-pool thread; after the await, the method continues
                // on the caller's synchronization context, where the groups are built.
                await Task.Run(() =>
                {
                    // A null provider yields an empty list rather than null, so the FindAll calls
                    // below have a list to work on.
                    _collectedCategories = _categoriesProvider?.Provide().ToList() ?? new List<CategoryVM>();
                });
            }

            // Selection only adds: categories already marked stay selected, and ids with no
            // matching category are ignored. Each IsSelected set also publishes the CategoryVM
            // selection events. Example: ids [A, B] with only A collected marks A alone.
            if (!_selectedIds.IsNullOrEmptyIList())
            {
                _collectedCategories?.ForEach(x =>
                {
                    if (_selectedIds.Any(id => id == x.Cat.Id.IntOrLong())) x.IsSelected = true;
                });
            }

            // Each group receives only the categories its predicate accepts, ordered by display
            // Name.
            ModelCategories = new CategoriesSelectionViewModel(_collectedCategories.FindAll(c => c.Cat.IsModelElementCategory())?.OrderBy(x => x.Name))
            {
                OnlyOneCategory = _onlyOneCategory,
                CategoriesGroupVisible = ModelCategoriesVisible && _collectedCategories.Any(c => c.Cat.IsModelElementCategory())
            };

            AnnotationCategories = new CategoriesSelectionViewModel(_collectedCategories.FindAll(c => c.Cat.IsAnnotationCategory())?.OrderBy(x => x.Name))
            {
                OnlyOneCategory = _onlyOneCategory,
                CategoriesGroupVisible = AnnotationCategoriesVisible && _collectedCategories.Any(c => c.Cat.IsAnnotationCategory())
            };

            AnalyticalModelCategories = new CategoriesSelectionViewModel(_collectedCategories.FindAll(c => c.Cat.IsAnalyticalCategory())?.OrderBy(x => x.Name))
            {
                OnlyOneCategory = _onlyOneCategory,
                CategoriesGroupVisible = AnalyticalModelCategoriesVisible && _collectedCategories.Any(c => c.Cat.IsAnalyticalCategory())
            };

            UiStatus = UiState.Normall;
        }

        /// <summary>
        /// Letter-key jump. It finds the next category whose name starts with the pressed key's
        /// letter, beginning after the current item and wrapping to the top. F1 and Enter are
        /// marked handled, and keys other than the letters A to Z do not search.
        /// </summary>
        public void CategoriesListDataGrid_OnKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (sender is DataGrid dataGrid)
                {
                    if (e.Key == Key.F1)
                    {
                        e.Handled = true;
                    }
                    else if (e.Key == Key.Enter)
                    {
                        e.Handled = true;
                    }

                    // Key.A to Key.Z form one contiguous range of the Key enum, so only letter
                    // keys pass. F1 and Enter fall outside it too and leave here.
                    if (e.Key < Key.A || e.Key > Key.Z)
                    {
                        return;
                    }

                    // If ItemsSource is not an ObservableCollection<CategoryVM>, categories is
                    // null. The IndexOf below then throws and startIndex falls back to 0, and both
                    // loops stop at once because a comparison with a null Count is false.
                    var categories = dataGrid.ItemsSource as ObservableCollection<CategoryVM>;
                    // Uses the first character of the key name, which for the letter keys is the
                    // letter itself.
                    char c = e.Key.ToString().ToUpper()[0];
                    int startIndex = 0;

                    try
                    {
                        if (dataGrid.CurrentItem is CategoryVM item)
                        {
                            // IndexOf returns -1 for an item not in the list, which also gives 0.
                            // Example: a current item at index 2 gives startIndex 3.
                            startIndex = categories!.IndexOf(item) + 1;
                        }
                    }
                    catch (Exception)
                    {
                        startIndex = 0;
                    }

                    // Past the end wraps to the top: with 5 items and the current item at index 4,
                    // startIndex 5 becomes 0.
                    if (startIndex >= categories?.Count)
                    {
                        startIndex = 0;
                    }
                    // Try to search from currect position
                    bool handled = false;
                    for (int i = startIndex; i < categories?.Count; i++)
                    {
                        // Compares only the upper-cased first letter; an empty Name throws here,
                        // and the outer catch drops the key press.
                        if (categories[i].Name.ToUpper()[0] == c)
                        {
                            // Marks the category selected, which publishes its selection events,
                            // and moves both the current and the selected row to it.
                            categories[i].IsSelected = true;
                            dataGrid.CurrentItem = categories[i];
                            dataGrid.SelectedItem = dataGrid.CurrentItem;
                            handled = true;
                            break;
                        }
                    }

                    // If not found - search from beginning
                    if (!handled)
                        for (int i = 0; i < categories?.Count; i++)
                        {
                            if (categories[i].Name.ToUpper()[0] == c)
                            {
                                categories[i].IsSelected = true;
                                dataGrid.CurrentItem = categories[i];
                                dataGrid.SelectedItem = dataGrid.CurrentItem;
                                break;
                            }
                        }

                }
            }
            catch (Exception)
            {
            }
        }

        private void OkCommand_CanExecuteChanged(object sender, EventArgs e)
        {
            CanExecuteOkCommand(null);
        }

        private bool CanExecuteOkCommand(object obj)
        {
            // _uiErrors comes from the base class; any entry in it disables OK.
            return !_uiErrors.Any();
        }

        private void ExecuteOkCommand(object obj)
        {
            // OK passes true to CloseView and Close passes false; that flag is the only difference
            // between the two commands.
            CloseView(true);
        }

        private void ExecuteCloseCommand(object obj)
        {
            CloseView(false);
        }

    }
}
