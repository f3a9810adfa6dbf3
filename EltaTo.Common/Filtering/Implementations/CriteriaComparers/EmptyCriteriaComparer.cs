using EltaTo.Common.Filtering.Interfaces;

namespace EltaTo.Common.Filtering.Implementations.CriteriaComparers
{
    /// <summary>
    /// The comparer in place when no criterion has been chosen.
    /// </summary>
    public class EmptyCriteriaComparer<T, TSource> : ICriteriaComparer<T, TSource, object>
    {
    }
}
