/*
 * Holds one filter setting (what to filter by and the criteria text) and converts it into the
 * TypesFilter model. The constructor calls Initialize, so FilterBy, Filter and FilterCriteria
 * start as empty objects rather than null. Migrate reads only FilterBy and FilterCriteria. It
 * turns FilterBy.Id into a FilterByGuid string, pairs it with a string-equality comparer and
 * copies the criteria text into the first filter entry.
 */
using EltaTo.Common.Model;
using EltaTo.CollectionExtensions;
using EltaTo.Common.Filtering.Model;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Common.Filtering.Implementations.CriteriaComparers.StringComparers;
using EltaTo.ElementUtils;
using System;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public class FilteringConfiguration
    {
        public FilteringConfiguration()
        {
            Initialize();
        }

        public DisplayModel FilterBy { get; set; }
        public DisplayModel Filter { get; set; }

        public string FilterCriteriaApi { get; set; }

        public string FilterCriteria { get; set; }

        public FilterBooleanOperation BooleanOperation { get; set; }

        /// <summary>
        /// Initialize is public, so calling it later resets FilterBy, Filter and FilterCriteria to
        /// empty values. FilterCriteriaApi and BooleanOperation keep whatever they held.
        /// </summary>
        public void Initialize()
        {
            FilterBy = new DisplayModel();
            Filter = new DisplayModel();
            FilterCriteria = string.Empty;
        }


        public static TypesFilter Migrate(FilteringConfiguration filteringConfig)
        {
            var persisted = new TypesFilter();

            // A null source yields a default TypesFilter, so callers always get a non-null result.
            if (filteringConfig == null)
                return persisted;

            // Writes into the first entry of a freshly created TypesFilter, so that constructor
            // must supply at least one entry or this indexing throws.
            var filterItem = persisted.Filters[0];

            // Ids "1" to "12" map to fixed parameter identifiers written as the decimal text of a
            // long; for example, id "3" gives "-1010103". The strings produced for ids "3" to "10"
            // are also keys in the DimensionBuiltinFiltersMigrator table, which later rewrites
            // them into their composite form.
            switch (filteringConfig.FilterBy.Id)
            {
                case "1":
                    filterItem.FilterByGuid = ((long)ParameterUtilsAc.GetAssemblyCode()).ToString();
                    break;
                case "2":
                    filterItem.FilterByGuid = ((long)ParameterUtilsAc.GetAssemblyDescription()).ToString();
                    break;
                case "3":
                    filterItem.FilterByGuid = ((long)-1010103).ToString();
                    break;
                case "4":
                    filterItem.FilterByGuid = ((long)-1140422).ToString();
                    break;
                case "5":
                    filterItem.FilterByGuid = ((long)-1010109).ToString();
                    break;
                case "6":
                    filterItem.FilterByGuid = ((long)-1010105).ToString();
                    break;
                case "7":
                    filterItem.FilterByGuid = ((long)-1001405).ToString();
                    break;
                case "8":
                    filterItem.FilterByGuid = ((long)-1001205).ToString();
                    break;
                case "9":
                    filterItem.FilterByGuid = ((long)-1010108).ToString();
                    break;
                case "10":
                    filterItem.FilterByGuid = ((long)-1010104).ToString();
                    break;
                case "11":
                    filterItem.FilterByGuid = ((long)-1002051).ToString();
                    break;
                case "12":
                    filterItem.FilterByGuid = ((long)-1002050).ToString();
                    break;
                default:
                    // Any other id falls back to the display name, unless that name is blank or
                    // the literal "None". In that case FilterByGuid keeps the value the new
                    // TypesFilter gave it.
                    if (!string.IsNullOrWhiteSpace(filteringConfig.FilterBy.Name) && filteringConfig.FilterBy.Name != "None")
                    {
                        filterItem.FilterByGuid = filteringConfig.FilterBy.Name;
                    }
                    break;
            }
                
            // Every migrated entry, whatever its id, uses exact string equality between a Revit
            // element's parameter and the copied criteria text.
            filterItem.FilterCriteriaGuid = new IsStringEqual<Autodesk.Revit.DB.Element, Autodesk.Revit.DB.Parameter>().Guid;
            filterItem.Criteria = filteringConfig.FilterCriteria;

            return persisted;
        }
    }
}
