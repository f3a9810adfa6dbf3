using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.Common.Filtering.Interfaces
{
    /// <summary>
    /// Compares a value read from an element (through its source, e.g. a parameter) against a criterion.
    /// </summary>
    public interface ICriteriaComparer<T, TSource, TValue>
    {
        string Guid { get; }

        bool MeetsCriteria(T element, IValueGeterAndSetter<T, TSource, TValue> valueProvider, TValue criteria);
    }
}
