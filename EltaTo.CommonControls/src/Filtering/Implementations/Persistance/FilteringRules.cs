/*
 * Holds the persisted rule list for a flat filter of up to three rules and reports whether any of
 * them is in use. XmlSerializer reads and writes the list through the array-typed
 * FiltersSerializationHack, while the list property itself is excluded from the XML.
 */
using EltaTo.BimCore.Filtering.FiltersBy;
using EltaTo.Common.Filtering.Implementations.CriteriaComparers;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace EltaTo.CommonControls.Filtering.Implementations.Persistance
{
    public class FilteringRules : IFilters
    {
        #region

        [XmlIgnore]
        public List<PersistedFilterWithBooleanOperation> Filters
        {
            get { return _filters; }
            set { _filters = value; }
        }

        [XmlArray(ElementName = "Filters")]
        public PersistedFilterWithBooleanOperation[] FiltersSerializationHack
        {
            get { return _filters.ToArray(); }
            // A null or empty array leaves the current list in place, so a file with no rules
            // keeps the three placeholders.
            set
            {
                if (value != null && value.Length > 0)
                    _filters = value.ToList();
            }
        }

        /// <summary>
        /// Starts with three empty placeholders because
        /// FilteringRulesConverterToFilter.ConstructFilter reads indexes 0 to 2.
        /// </summary>
        private List<PersistedFilterWithBooleanOperation> _filters = new List<PersistedFilterWithBooleanOperation>()
        {
            new PersistedFilterWithBooleanOperation()
            {
                FilterByGuid = FilterByConstants.EmptyFilterByGuid,
                FilterCriteriaGuid = CriteriaComparersConstants.EmptyCriteriaComparerGuid,
            },
            new PersistedFilterWithBooleanOperation()
            {
                FilterByGuid = FilterByConstants.EmptyFilterByGuid,
                FilterCriteriaGuid = CriteriaComparersConstants.EmptyCriteriaComparerGuid,
            },
            new PersistedFilterWithBooleanOperation()
            {
                FilterByGuid = FilterByConstants.EmptyFilterByGuid,
                FilterCriteriaGuid = CriteriaComparersConstants.EmptyCriteriaComparerGuid,
            }
        };

        #endregion

        #region Methods

        /// <summary>
        /// Returns false when Filters is null; a rule counts only if its FilterByGuid differs from
        /// the empty constant.
        /// </summary>
        public bool HasFilters()
        {
            return Filters?.Any(filter => filter.FilterByGuid != FilterByConstants.EmptyFilterByGuid) ?? false;
        }

        #endregion Methods
    }
}
