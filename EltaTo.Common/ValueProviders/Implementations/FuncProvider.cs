using System;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.Common.ValueProviders.Implementations
{
    /// <summary>
    /// Provides what the function gives, asked anew each time.
    /// </summary>
    public class FuncProvider<T> : IProvider<T>
    {
        private readonly Func<T> _func;

        public FuncProvider(Func<T> func)
        {
            _func = func;
        }

        public T Provide()
        {
            return _func();
        }
    }
}
