using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.Common.Filtering.Implementations.CriteriaComparers
{
    /// <summary>
    /// The comparer in place when no criterion has been chosen: it sets no condition.
    /// </summary>
    public class EmptyCriteriaComparer<T, TSource> : ICriteriaComparer<T, TSource, object>
    {
        public string Guid => CriteriaComparersConstants.EmptyCriteriaComparerGuid;

        public bool MeetsCriteria(T element, IValueGeterAndSetter<T, TSource, object> valueProvider, object criteria)
        {
            return true;
        }
    }
}
