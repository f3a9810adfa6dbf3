using System;
using System.Reflection;

namespace EltaTo.Wpf.Extensions.EventsHandlers.WeakAction
{
    /// <summary>
    /// A function of two arguments that does not keep its target alive: once the target is
    /// collected, Execute returns the default value. A function made to keep its target alive
    /// holds it like any delegate.
    /// </summary>
    public class WeakFunc<T1, T2, TResult>
    {
        private readonly WeakReference _target;
        private readonly MethodInfo _method;
        private readonly Func<T1, T2, TResult> _staticFunc;

        public WeakFunc(Func<T1, T2, TResult> func, bool keepTargetAlive = false)
        {
            if (func.Target == null || keepTargetAlive)
            {
                _staticFunc = func;
            }
            else
            {
                _target = new WeakReference(func.Target);
                _method = func.Method;
            }
        }

        public TResult Execute(T1 argument1, T2 argument2)
        {
            if (_staticFunc != null)
                return _staticFunc(argument1, argument2);

            var target = _target.Target;
            if (target == null)
                return default;
            return (TResult)_method.Invoke(target, new object[] { argument1, argument2 });
        }
    }
}
