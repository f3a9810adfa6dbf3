using System.Collections.Generic;
using System.Linq;
using System.Windows;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.Common.Filtering.Model
{
    /// <summary>
    /// View model of one rule: what it filters by, the comparer chosen among those the filter-by
    /// offers, and the typed search term.
    /// </summary>
    public class FilterVmModel<T, TSource, TValue> : BindableBase
    {
        private List<IFilterBy<T, TSource, TValue>> _availableFilters = new List<IFilterBy<T, TSource, TValue>>();
        private IFilterBy<T, TSource, TValue> _currentFilter;
        private List<ICriteriaComparer<T, TSource, TValue>> _availableCriterias = new List<ICriteriaComparer<T, TSource, TValue>>();
        private ICriteriaComparer<T, TSource, TValue> _currentCriteria;
        private string _currentSearchTerm;
        private bool _lodaded;
        private FilterBooleanOperation _currentBooleanOperation;
        // Kept as the number of its Visibility so that the model loads without the presentation assemblies.
        private int _booleanOperationVisibility;

        public List<IFilterBy<T, TSource, TValue>> AvailableFilters
        {
            get => _availableFilters;
            set => SetProperty(ref _availableFilters, value);
        }

        /// <summary>
        /// Choosing a filter-by offers its comparers.
        /// </summary>
        public virtual IFilterBy<T, TSource, TValue> CurrentFilter
        {
            get => _currentFilter;
            set
            {
                SetProperty(ref _currentFilter, value);
                AvailableCriterias = value?.Criterias ?? new List<ICriteriaComparer<T, TSource, TValue>>();
            }
        }

        public List<ICriteriaComparer<T, TSource, TValue>> AvailableCriterias
        {
            get => _availableCriterias;
            set => SetProperty(ref _availableCriterias, value);
        }

        public virtual ICriteriaComparer<T, TSource, TValue> CurrentCriteria
        {
            get => _currentCriteria;
            set => SetProperty(ref _currentCriteria, value);
        }

        public virtual string CurrentSearchTerm
        {
            get => _currentSearchTerm;
            set => SetProperty(ref _currentSearchTerm, value);
        }

        /// <summary>
        /// The operation that joins the rule to the next one.
        /// </summary>
        public virtual FilterBooleanOperation CurrentBooleanOperation
        {
            get => _currentBooleanOperation;
            set => SetProperty(ref _currentBooleanOperation, value);
        }

        /// <summary>
        /// Whether the rule shows the and/or choice that joins it to the rule before it.
        /// </summary>
        public Visibility BooleanOperationVisibility
        {
            get => (Visibility)_booleanOperationVisibility;
            set => SetProperty(ref _booleanOperationVisibility, (int)value);
        }

        /// <summary>
        /// Set once stored values have been applied.
        /// </summary>
        public bool Lodaded
        {
            get => _lodaded;
            set => SetProperty(ref _lodaded, value);
        }

        /// <summary>
        /// Keeps the chosen comparer only while the current filter-by offers it; otherwise the
        /// first one offered is chosen.
        /// </summary>
        public void CheckIfSearchCriteriasAreAvailable()
        {
            if (AvailableCriterias == null)
                return;
            if (CurrentCriteria == null || !AvailableCriterias.Any(x => x.Guid == CurrentCriteria.Guid))
                CurrentCriteria = AvailableCriterias.FirstOrDefault();
        }
    }
}
