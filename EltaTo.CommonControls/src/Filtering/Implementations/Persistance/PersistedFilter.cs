/*
 * Stores one filter rule as strings: which filter-by and criteria comparer it uses, plus its
 * criteria value in display and API form. From these it derives a key and an emptiness test.
 */
using EltaTo.BimCore.Filtering.FiltersBy;

namespace EltaTo.CommonControls.Filtering.Implementations.Persistance
{
    public class PersistedFilter 
    {
        private string _criteriaApi;

        #region

        public string FilterByGuid { get; set; }
        public string FilterCriteriaGuid { get; set; }

        public string CriteriaApi
        {
            get { return _criteriaApi; }
            set
            {
                _criteriaApi = value;
            }
        }

        public string Criteria { get; set; }

        #endregion

        #region

        public PersistedFilter()
        {
        }

        /// <summary>
        /// Joins the two GUIDs and the criteria with dashes, preferring CriteriaApi over Criteria
        /// whenever CriteriaApi is non-null.
        /// </summary>
        public virtual string GetUid()
        {
            if (CriteriaApi != null)
            {
                return $"{FilterByGuid}-{FilterCriteriaGuid}-{CriteriaApi}";
            }
            else
            {
                return $"{FilterByGuid}-{FilterCriteriaGuid}-{Criteria}";
            }
        }

        public bool IsEmpty()
        {
            return string.IsNullOrEmpty(FilterByGuid) || FilterByGuid == FilterByConstants.EmptyFilterByGuid;
        }

        #endregion
    }
}
