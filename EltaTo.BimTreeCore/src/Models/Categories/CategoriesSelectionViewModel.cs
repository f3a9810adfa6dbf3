/*
 * Holds a fixed list of category items for a selection view and keeps a select-all flag in step
 * with them. The constructor gives every supplied item a private event aggregator, subscribes the
 * two selection handlers to it and then wraps the same items in AvailableCategories. The handlers
 * mirror item changes into AllSelected and, when OnlyOneCategory is set, untick every item but the
 * one whose id was published; SelectedBuildInCategories and SelectedCategories read the result.
 */
using EltaTo.BimCore.Events;

using Autodesk.Revit.DB;

using CommunityToolkit.Mvvm.ComponentModel;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

using EltaTo.Utilities.Extensions;
using System.Windows;
using System.Windows.Documents;
using Prism.Events;
using Autodesk.Revit.UI;
using EltaTo.ElementUtils;
using EltaTo.Wpf.Extensions.Base;
using EltaTo.CollectionExtensions;
using System.Drawing.Design;

namespace EltaTo.BimTreeCore.Models.Categories
{
    public class CategoriesSelectionViewModel : ViewModelBaseWithUIValidation
    {
        private bool _onlyOneCategory;

        /// <summary>
        /// The handler reads the backing field, so a change here applies from the next published id
        /// onward.
        /// </summary>
        public bool OnlyOneCategory
        {
            get => _onlyOneCategory;
            set => SetProperty(ref _onlyOneCategory, value);
        }

        private bool _categoriesGroupVisible;

        public bool CategoriesGroupVisible
        {
            get => _categoriesGroupVisible;
            set => SetProperty(ref _categoriesGroupVisible, value);
        }

        private IEventAggregator _eventAggregator;

        private IEnumerable<CategoryVM> _categories;
        private ObservableCollection<CategoryVM> _availableCategories;

        public ObservableCollection<CategoryVM> AvailableCategories
        {
            get => _availableCategories;
            set { SetProperty(ref _availableCategories, value); }
        }

        private bool _allSelected;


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
        /// Both selection properties build a new list on each read and yield null while
        /// AvailableCategories is null.
        /// </summary>
        public List<BuiltInCategory> SelectedBuildInCategories => AvailableCategories?.Where(x => x.IsSelected).Select(x => x.BiC).ToList();

        public List<Category> SelectedCategories => AvailableCategories?.Where(x => x.IsSelected).Select(x => x.Cat).ToList();

        public CategoriesSelectionViewModel(IEnumerable<CategoryVM> categories)
        {
            _eventAggregator = new EventAggregator();
            _categories = categories;
            _categories?.ForEachExt(x => { x.EventAggregator = _eventAggregator; });
            Initialize();
            // Wraps the same item instances that received the aggregator; the sequence must not be
            // null, since ObservableCollection rejects a null source.
            AvailableCategories = new ObservableCollection<CategoryVM>(_categories);
        }

        private void Initialize()
        {
            _eventAggregator?.GetEvent<SelectionChangedEvent<bool>>().Subscribe(CategorySelectionChanged);
            _eventAggregator?.GetEvent<SelectionChangedEvent<ElementId>>().Subscribe(SelectedCategoryChanged);
        }

        /// <summary>
        /// Writes the field rather than the property, so raising AllSelected does not run the
        /// setter's loop and overwrite the items' own flags.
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
        /// Does nothing unless single-category mode is on and the id is valid.
        /// </summary>
        private void SelectedCategoryChanged(ElementId selectedId)
        {
            if (_onlyOneCategory)
            {
                if (selectedId != ElementId.InvalidElementId)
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
        }

    }
}
