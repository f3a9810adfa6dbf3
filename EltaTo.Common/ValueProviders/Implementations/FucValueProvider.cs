using System;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.Common.ValueProviders.Implementations
{
    /// <summary>
    /// Provides for an item what the function gives for it.
    /// </summary>
    public class FucValueProvider<T, TValue> : IValueProvider<T, TValue>
    {
        private readonly Func<T, TValue> _func;

        public FucValueProvider(Func<T, TValue> func)
        {
            _func = func;
        }

        public TValue Provide(T item)
        {
            return _func(item);
        }
    }
}
