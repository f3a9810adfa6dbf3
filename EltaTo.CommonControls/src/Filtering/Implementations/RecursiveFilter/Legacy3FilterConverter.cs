using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.CommonControls.Filtering.Implementations.RecursiveFilter.Model;
using EltaTo.Common.Filtering.Model;

namespace EltaTo.CommonControls.Filtering.Implementations.RecursiveFilter
{
    /// <summary>
    /// Turns the old fixed three-rule filter into the nested rule-set form.
    /// </summary>
    public static class Legacy3FilterConverter
    {
        
        /// <summary>
        /// Creates recursive filter from legacy hardcoded 3 filters-filter structure, trims empty filters and tries to reconstruct the logic behind it
        /// </summary>
        public static RecursiveFilterSetModel ConstructRecursiveModelFromLegacy3Filter(IFilters legacyFilter)
        {
            // Padding to three rules first means the indexes 0 to 2 below are always present.
            legacyFilter =
                CreateMissingFiltersIfNeeded(legacyFilter, 3); //this can happen when there are fewer than 3 filters
            var model = new RecursiveFilterSetModel();
            List<PersistedFilterWithBooleanOperation> filterList = new List<PersistedFilterWithBooleanOperation>();
            
            // Empty rules are dropped, but the first rule's operation still sets the top level
            // even when that rule is empty.
            if (!legacyFilter.Filters[0].IsEmpty()) filterList.Add(legacyFilter.Filters[0]);
            model.BooleanOperation = legacyFilter.Filters[0].BooleanOperation;
            
            List<RecursiveFilterSetModel> sets = new List<RecursiveFilterSetModel>();

            // Each rule's operation joins it to the next one. Example: AND, AND keeps all three
            // side by side; AND, OR puts rules 2 and 3 into a child set joined by OR.
            if (legacyFilter.Filters[0].BooleanOperation == legacyFilter.Filters[1].BooleanOperation)//all filters are on the same level
            {
                if (!legacyFilter.Filters[1].IsEmpty())  filterList.Add(legacyFilter.Filters[1]); 
                if (!legacyFilter.Filters[2].IsEmpty())  filterList.Add(legacyFilter.Filters[2]); 
            }
            else//filters 2 and 3 are in a different level, thus nesting is needed
            {
                var childSetModel = new RecursiveFilterSetModel();
                var childSetModelFilterList = new List<PersistedFilterWithBooleanOperation>();

                // The child set may end up with no rules when both later rules are empty; it is
                // still added.
                for (int i = 1; i < 3; i++)//1 and 2 in 2nd level...
                    {
                        if (!legacyFilter.Filters[i].IsEmpty()) childSetModelFilterList.Add(legacyFilter.Filters[i]);  
                    }

                childSetModel.Filters = childSetModelFilterList;
                childSetModel.BooleanOperation = legacyFilter.Filters[1].BooleanOperation;
                sets.Add(childSetModel);
            }

            model.RecursiveSets = sets;
            model.Filters = filterList;
  
            return model;

        }
        /// <summary>
        /// Pads the given filter with "none" rules up to nFilters and returns the same object;
        /// lists already that long are left unchanged.
        /// </summary>
        public static  IFilters CreateMissingFiltersIfNeeded(IFilters legacyFilter,int nFilters)
            
        {
            for (int i = legacyFilter.Filters.Count; i < nFilters; i++)
            {
                legacyFilter.Filters.Add(PersitedFilterWithBooleanOperationManager<Element, Parameter>.GetNone());
            }

            return legacyFilter;

        }
    }
}
