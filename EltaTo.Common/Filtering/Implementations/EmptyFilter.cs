using EltaTo.Common.Filtering.Interfaces;

namespace EltaTo.Common.Filtering.Implementations
{
    /// <summary>
    /// A filter that sets no condition: every element belongs.
    /// </summary>
    public class EmptyFilter<T> : IFilter<T>
    {
        public bool Belongs(T element)
        {
            return true;
        }
    }
}
