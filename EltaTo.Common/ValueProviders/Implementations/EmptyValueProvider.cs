using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.Common.ValueProviders.Implementations
{
    /// <summary>
    /// Provides nothing: every read gives the default value and every write is ignored.
    /// </summary>
    public class EmptyValueProvider<T, TSource, TValue> : IValueGeterAndSetter<T, TSource, TValue>
    {
        public IValueProvider<T, TSource> ParameterProvider { get; set; }

        public TValue Provide(T item)
        {
            return default;
        }

        public bool SetValue(T item, TValue value)
        {
            return false;
        }
    }
}
