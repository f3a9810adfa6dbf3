using System;
using System.Reflection;

namespace EltaTo.Wpf.Extensions.EventsHandlers.WeakAction
{
    /// <summary>
    /// A function of one argument that does not keep its target alive: once the target is
    /// collected, Execute returns the default value.
    /// </summary>
    public class WeakFunc<T, TResult>
    {
        private readonly WeakReference _target;
        private readonly MethodInfo _method;
        private readonly Func<T, TResult> _staticFunc;

        public WeakFunc(Func<T, TResult> func)
        {
            if (func.Target == null)
            {
                _staticFunc = func;
            }
            else
            {
                _target = new WeakReference(func.Target);
                _method = func.Method;
            }
        }

        public TResult Execute(T argument)
        {
            if (_staticFunc != null)
                return _staticFunc(argument);

            var target = _target.Target;
            if (target == null)
                return default;
            return (TResult)_method.Invoke(target, new object[] { argument });
        }
    }
}
