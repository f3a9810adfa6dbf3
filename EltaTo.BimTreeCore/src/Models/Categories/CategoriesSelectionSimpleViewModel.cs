/*
 * Backs a category picker dialog whose list is filled only when the view reports it has loaded.
 * The constructor stores its inputs, wires the OK and Close commands and subscribes two handlers
 * to a private event aggregator. ViewLoaded then builds AvailableCategories from the provider,
 * gives each item that aggregator and ticks the items whose ids were passed in. OK closes the view
 * with true and Close with false.
 */
using EltaTo.BimCore.Events;

using Autodesk.Revit.DB;

using CommunityToolkit.Mvvm.ComponentModel;

using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

using EltaTo.Utilities.Extensions;
using Prism.Events;
using EltaTo.ElementExtentions;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Wpf.Extensions.Base;
using EltaTo.Wpf.Extensions.ObservableCollections;
using EltaTo.CollectionExtensions;
using EltaTo.Utilities;

namespace EltaTo.BimTreeCore.Models.Categories
{
    public class CategoriesSelectionSimpleViewModel : ViewModelBaseWithUIValidation
    {
        private IEventAggregator _eventAggregator;
        private DocumentContainer _docH;

        private IProvider<IEnumerable<CategoryVM>> _categoriesProvider;

        /// <summary>
        /// Ids compared with each category's Cat.Id after IntOrLong; a null or empty list skips
        /// pre-selection.
        /// </summary>
        private List<int> _selectedIds;
        public RelayCommandWithRS OkCommand { get; private set; }
        public RelayCommandWithRS CloseCommand { get; private set; }

        private TrulyObservableCollectionBindableBase<CategoryVM> _availableCategories;

        public TrulyObservableCollectionBindableBase<CategoryVM> AvailableCategories
        {
            get => _availableCategories;
            set => SetProperty(ref _availableCategories, value);
        }

        private bool _allSelected;

        private bool _onlyOneCategory;

        /// <summary>
        /// Setting it pushes the same value to every item, so ViewLoaded must already have filled
        /// AvailableCategories; the handlers below write the field directly, which notifies the
        /// view without running this loop.
        /// </summary>
        public bool AllSelected
        {
            get => _allSelected;
            set
            {
                SetProperty(ref _allSelected, value);
                foreach (var c in AvailableCategories)
                {
                    c.IsSelected = value;
                }
            }
        }

        /// <summary>
        /// Lazily filtered, so each enumeration reflects the items' IsSelected flags at that
        /// moment, not when the property was read.
        /// </summary>
        public IEnumerable<BuiltInCategory> SelectedCategories => AvailableCategories.Where(x => x.IsSelected).Select(x => x.BiC);

        public CategoriesSelectionSimpleViewModel(DocumentContainer docH, IProvider<IEnumerable<CategoryVM>> categoriesProvider
            , List<int> selectedIds, bool onlyOneCategory = false)
        {
            _eventAggregator = new EventAggregator();
            _onlyOneCategory = onlyOneCategory;
            _docH = docH;
            _categoriesProvider = categoriesProvider;
            _selectedIds = selectedIds;
            Initialize();
        }

        private void Initialize()
        {
            OkCommand = new RelayCommandWithRS(ExecuteOkCommand, CanExecuteOkCommand);
            CloseCommand = new RelayCommandWithRS(ExecuteCloseCommand);
            _eventAggregator?.GetEvent<SelectionChangedEvent<bool>>().Subscribe(CategorySelectionChanged);
            _eventAggregator?.GetEvent<SelectionChangedEvent<ElementId>>().Subscribe(SelectedCategoryChanged);
        }
        

        /// <summary>
        /// Example with three items all ticked: unticking one arrives as false, so AllSelected
        /// drops to false and the method returns; ticking it again finds all three selected and
        /// raises AllSelected back to true. A null collection counts as all selected.
        /// </summary>
        private void CategorySelectionChanged(bool value)
        {
            if (_allSelected && !value)
            {
                _allSelected = false;
                OnPropertyChanged(nameof(AllSelected));
                return;
            }

            if (!_allSelected)
            {
                if (AvailableCategories?.All(c => c.IsSelected) ?? true)
                {
                    _allSelected = true;
                    OnPropertyChanged(nameof(AllSelected));
                }
            }
        }
        
        /// <summary>
        /// Acts only when built with onlyOneCategory and given a valid id; the item with that id
        /// keeps its state while every other item is unticked.
        /// </summary>
        private void SelectedCategoryChanged(ElementId selectedId)
        {
            if (_onlyOneCategory && selectedId != ElementId.InvalidElementId)
            {
                foreach (var cat in AvailableCategories)
                {
                    if (cat.Cat.Id != selectedId)
                    {
                        cat.IsSelected = false;
                    }
                }
            }
        }

        public override void ViewLoaded()
        {
            Init();
        }

        private void Init()
        {
            AvailableCategories =
                new TrulyObservableCollectionBindableBase<CategoryVM>(_categoriesProvider.Provide().ToList());
            AvailableCategories?.ForEachExt(x => { x.EventAggregator = _eventAggregator; });

            if (!_selectedIds.IsNullOrEmptyIList())
            {
                // Only ticks matches, so ids {5, 7} tick the item whose id is 7, and items not
                // listed keep whatever selection the provider gave them.
                AvailableCategories?.ForEachExt(x =>
                {
                    if (_selectedIds.Any(id => id == x.Cat.Id.IntOrLong()))
                        x.IsSelected = true;
                });
            }
        }

        private void OkCommand_CanExecuteChanged(object sender, System.EventArgs e)
        {
            CanExecuteOkCommand(null);
        }


        /// <summary>
        /// OK is allowed only while the validation base holds no UI errors.
        /// </summary>
        private bool CanExecuteOkCommand(object obj)
        {
            return !_uiErrors.Any();
        }

        private void ExecuteOkCommand(object obj)
        {
            CloseView(true);
        }

        private void ExecuteCloseCommand(object obj)
        {
            CloseView(false);
        }
    }
}
