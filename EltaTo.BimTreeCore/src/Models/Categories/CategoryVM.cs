/*
 * Bindable wrapper around a Revit Category for the selection lists. Setting IsSelected raises
 * change notification and publishes selection events through the event aggregator. Name and BiC
 * are derived from the category Id. ElementsCount is counted lazily, on a background thread, on
 * first read. Equality and hash both use the category Id.
 */
using Autodesk.Revit.DB;
using Prism.Events;
using System;
using System.Linq;
using System.Threading.Tasks;
using EltaTo.BimCore.Events;
using EltaTo.BimCore.Services.ElementProviders;
using EltaTo.Wpf.Extensions.Base;
using EltaTo.Utilities.Extensions;

namespace EltaTo.BimTreeCore.Models.Categories
{
    public class CategoryVM : BindableBase, IEquatable<CategoryVM>, ISelectedItemVM
    {
        #region Private member variables
        private IEventAggregator _eventAggregator;
        private Category _cat;
        private bool _isSelected;
        private bool _countIsValid;
        #endregion

        public string GUID { get; set; }
        public System.Windows.Threading.Dispatcher ParentDispatcher { get; set; }
        public IEventAggregator EventAggregator
        {
            get => _eventAggregator;
            set => _eventAggregator = value;
        }
        public Category Cat
        {
            get => _cat;
            set => _cat = value;
        }
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                SetProperty(ref _isSelected, value);
                // Publishes on every set, even when the value is unchanged, and publishes nothing
                // without an aggregator. Only selecting also sends the category Id, or
                // InvalidElementId when Cat is null.
                _eventAggregator?.GetEvent<SelectionChangedEvent<bool>>().Publish(value);
                if (value)
                {
                    _eventAggregator?.GetEvent<SelectionChangedEvent<ElementId>>().Publish(_cat?.Id ?? ElementId.InvalidElementId);
                }
            }
        }
        public string Name => LabelUtils.GetLabelFor(BiC);


        /// <summary>
        /// Casts the numeric Id straight to the enum; a null Cat gives -1.
        /// </summary>
        public BuiltInCategory BiC => _cat != null ? (BuiltInCategory)_cat.Id.IntOrLong() : (BuiltInCategory)(-1L);
        public IIBimElementsByCategoriesProvider ElementsByCategoriesProvider { get; set; }

        public bool CountIsValid
        {
            get => _countIsValid;
            set => SetProperty(ref _countIsValid, value);
        }

        /// <summary>
        /// -1 marks a count not yet computed. The first read returns -1 while counting starts, and
        /// each read before the count lands starts another count.
        /// </summary>
        private int _elementsCount = -1;
        public int ElementsCount
        {
            get
            {
                if (_elementsCount == -1) CountCategoryElements();
                return _elementsCount;
            }
            set => SetProperty(ref _elementsCount, value);
        }

        private async void CountCategoryElements()
        {
            try
            {
                await Task.Run(() =>
                {
                    _elementsCount = ElementsByCategoriesProvider?.Provide([_cat != null ? (BuiltInCategory)_cat.Id.IntOrLong() : (BuiltInCategory)(-1L)])?.Count() ?? 0;
                });

                CountIsValid = true;
            }
            catch (Exception)
            {
                // On failure the count becomes 0 and CountIsValid stays false.
                _elementsCount = 0;
            }

            // The background work assigns the field without notification, so this makes bindings
            // re-read the count.
            OnPropertyChanged("ElementsCount");
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as CategoryVM);
        }

        public bool Equals(CategoryVM other)
        {
            return Cat.Id == other?.Cat?.Id;
        }

        /// <summary>
        /// Uses the same Id as Equals, so equal wrappers hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return Cat.Id.GetHashCode();
        }
    }
}
