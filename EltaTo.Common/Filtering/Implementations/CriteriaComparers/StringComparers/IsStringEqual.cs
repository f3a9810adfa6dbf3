using EltaTo.Common.Filtering.Interfaces;

namespace EltaTo.Common.Filtering.Implementations.CriteriaComparers.StringComparers
{
    /// <summary>
    /// Compares text for equality. Guid identifies this comparer in saved filters.
    /// </summary>
    public class IsStringEqual<T, TSource> : ICriteriaComparer<T, TSource, string>
    {
        public string Guid => "5E1F4B0C-7C2A-4D6B-9E43-2B8F0A6C1D57";
    }
}
