/*
 * Describes one node of a nested filter tree: its own persisted rules, the boolean operation that
 * joins them, and child sets. The tree is built from the editing view-models and stored as XML,
 * with the rule list written through an array property. When elements are tested,
 * RecursiveFilteringRulesConverterToFilter turns the tree into an element filter.
 */
using Ac.Mui;
using EltaTo.BimCore.Filtering.FiltersBy;
using EltaTo.Common.Filtering.Implementations;
using EltaTo.Common.Filtering.Implementations.CriteriaComparers;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.Filtering.Model;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.CommonControls.Filtering.Implementations.RecursiveFilter.ViewModel;
using EltaTo.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace EltaTo.CommonControls.Filtering.Implementations.RecursiveFilter.Model
{
    public class RecursiveFilterSetModel : BindableBase
    {
        /// <summary>
        /// Fallback for ActiveFilterName when the name cannot be built from the rules.
        /// </summary>
        private string _activeFilterName = "";

        #region Properties

        [XmlIgnore]
        public List<PersistedFilterWithBooleanOperation> Filters { get; set; } = new List<PersistedFilterWithBooleanOperation>();

        // many recursive set
        public FilterBooleanOperation BooleanOperation { get; set; }
        /// <summary>
        /// Child sets, joined with this node's rules under BooleanOperation. May be null, which the
        /// converter and HasFilters both check for.
        /// </summary>
        public List<RecursiveFilterSetModel> RecursiveSets { get; set; }
        #endregion Properties

        #region

        [XmlArray(ElementName = "Filters")]
        public PersistedFilterWithBooleanOperation[] FiltersSerializationHack
        {
            get { return Filters.ToArray(); }
            // A null or empty array keeps the existing list, which by default is empty.
            set
            {
                if (value != null && value.Length > 0)
                    Filters = value.ToList();
            }
        }

        /// <summary>
        /// True when at least one direct rule is non-empty. Otherwise it returns the result of the
        /// first child set, or false when RecursiveSets is null or empty.
        /// </summary>
        public bool HasFilters()
        {
            bool hasRule = false;
            foreach (PersistedFilterWithBooleanOperation filter in Filters)
            {
                if (!filter.IsEmpty())
                    hasRule = true;
            }

            if (!hasRule)
            {
                if (RecursiveSets != null)
                {
                    foreach (RecursiveFilterSetModel set in RecursiveSets)
                    {
                        return set.HasFilters();
                    }
                }
            }

            return hasRule;
        }

        /// <summary>
        /// Converts each rule view-model through the manager, drops empty rules, copies the current
        /// operation and recurses into FilterSets, leaving out child sets for which HasFilters is
        /// false.
        /// </summary>
        public static RecursiveFilterSetModel BuildModel(FilterSetViewModel<Element, Parameter, object> vm)
        {
            RecursiveFilterSetModel model = new RecursiveFilterSetModel();
            List<PersistedFilterWithBooleanOperation> filters = new List<PersistedFilterWithBooleanOperation>();
            foreach (FilterRuleViewModel filter in vm.Filters)
            {
                PersistedFilterWithBooleanOperation f = PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(filter);
                if (!f.IsEmpty())
                    filters.Add(f);
            }

            model.BooleanOperation = vm.CurrentBooleanOperation;
            model.Filters = filters;

            model.RecursiveSets = new List<RecursiveFilterSetModel>();
            foreach (FiltersViewModel set in vm.FilterSets)
            {
                RecursiveFilterSetModel nested = BuildModel(set);
                if (nested.HasFilters())
                {
                    model.RecursiveSets.Add(nested);
                }
            }

            return model;
        }

        /// <summary>
        /// Requires a non-null RecursiveSets. A flat model with two or fewer rules is padded with
        /// empty placeholders up to three, the count ConstructFilter indexes; for example, one rule
        /// gains two. One direct rule plus a single child set holding one rule gains one
        /// placeholder, giving two direct rules.
        /// </summary>
        public static RecursiveFilterSetModel FixModelFor3Filters(RecursiveFilterSetModel model)
        {
            if (model.RecursiveSets.Count() == 0 && model.Filters.Count() <= 2)
            {
                while (model.Filters.Count <= 2)
                {
                    model.Filters.Add(new PersistedFilterWithBooleanOperation()
                    {
                        FilterByGuid = new EmptyFilterBy<Element, Parameter>().Guid,
                        FilterCriteriaGuid = new EmptyCriteriaComparer<Element, Parameter>().Guid,
                    });
                }
            }

            if (model.RecursiveSets.Count() == 1 && model.Filters.Count() == 1 && model.RecursiveSets[0].Filters.Count() == 1)
            {

                model.Filters.Add(new PersistedFilterWithBooleanOperation()
                {
                    FilterByGuid = new EmptyFilterBy<Element, Parameter>().Guid,
                    FilterCriteriaGuid = new EmptyCriteriaComparer<Element, Parameter>().Guid,
                });
            }

            return model;
        }

        /// <summary>
        /// Reading recomputes the name from the rules. If that throws, for instance when
        /// RecursiveSets is null and no direct rule has criteria, the last assigned value is
        /// returned.
        /// </summary>
        [XmlIgnore]
        public string ActiveFilterName
        {
            get
            {
                try
                {
                    return GetActiveFilterName();
                }
                catch { }
                return _activeFilterName;
            }
            set
            {
                _activeFilterName = value;
                OnPropertyChanged(nameof(ActiveFilterName));
            }
        }

        /// <summary>
        /// Joins the Criteria of non-empty rules with "; ", adding the separator only when both the
        /// text so far and the next criteria are non-empty: criteria A, empty, B give "A; B". With
        /// no text, the first child set's name is used.
        /// </summary>
        public string GetActiveFilterName()
        {
            string name = "";
            foreach (PersistedFilterWithBooleanOperation filter in Filters)
            {
                if (filter.IsEmpty())
                    continue;

                name += ((!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(filter.Criteria)) ? "; " : "") + "" + filter.Criteria;
            }

            if (!string.IsNullOrEmpty(name))
                return name;

            foreach (RecursiveFilterSetModel set in RecursiveSets)
            {
                return set.GetActiveFilterName();
            }

            return "";
        }

        /// <summary>
        /// A null filter or any exception lets the element through. The filter is rebuilt on every
        /// call, whereas BuildFilterFromFilteringRules returns one that can be reused across
        /// elements.
        /// </summary>
        public bool Allow(Element element, List<IFilterBy<Element, Parameter, object>> availableFilters)
        {
            try
            {
                IFilter<Element> f = RecursiveFilteringRulesConverterToFilter<Element, Parameter>.ConstructRecursiveFilter(this, availableFilters);
                if (f != null)
                    return f.Belongs(element);
            }
            catch { }
            return true;
        }

        public IFilter<Element> BuildFilterFromFilteringRules(List<IFilterBy<Element, Parameter, object>> availableFilters)
        {
            return RecursiveFilteringRulesConverterToFilter<Element, Parameter>.ConstructRecursiveFilter(this, availableFilters);
        }
        #endregion
    }
}
