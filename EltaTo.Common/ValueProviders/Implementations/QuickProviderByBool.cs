using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.Common.ValueProviders.Implementations
{
    /// <summary>
    /// Provides one of two values it was given, the first when asked with true and the second when
    /// asked with false; given one value it provides that value either way.
    /// </summary>
    public class QuickProviderByBool<T> : IValueProvider<bool, T>
    {
        private readonly T _whenTrue;
        private readonly T _whenFalse;

        public QuickProviderByBool(T value) : this(value, value)
        {
        }

        public QuickProviderByBool(T whenTrue, T whenFalse)
        {
            _whenTrue = whenTrue;
            _whenFalse = whenFalse;
        }

        public T Provide(bool item)
        {
            return item ? _whenTrue : _whenFalse;
        }
    }
}
