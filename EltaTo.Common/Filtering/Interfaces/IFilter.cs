namespace EltaTo.Common.Filtering.Interfaces
{
    /// <summary>
    /// Decides whether an element belongs to a set.
    /// </summary>
    public interface IFilter<T>
    {
        bool Belongs(T element);
    }
}
