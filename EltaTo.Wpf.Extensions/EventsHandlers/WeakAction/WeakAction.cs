using System;
using System.Reflection;

namespace EltaTo.Wpf.Extensions.EventsHandlers.WeakAction
{
    /// <summary>
    /// An action that does not keep its target alive: once the target is collected, Execute does
    /// nothing.
    /// </summary>
    public class WeakAction<T>
    {
        private readonly WeakReference _target;
        private readonly MethodInfo _method;
        private readonly Action<T> _staticAction;

        public WeakAction(Action<T> action)
        {
            if (action.Target == null)
            {
                _staticAction = action;
            }
            else
            {
                _target = new WeakReference(action.Target);
                _method = action.Method;
            }
        }

        /// <summary>
        /// With keepTargetAlive the action holds its target like a plain delegate, so it runs for as
        /// long as the action is kept.
        /// </summary>
        public WeakAction(Action<T> action, bool keepTargetAlive)
        {
            if (keepTargetAlive || action.Target == null)
            {
                _staticAction = action;
            }
            else
            {
                _target = new WeakReference(action.Target);
                _method = action.Method;
            }
        }

        public void Execute(T parameter)
        {
            if (_staticAction != null)
            {
                _staticAction(parameter);
                return;
            }

            var target = _target.Target;
            if (target != null)
                _method.Invoke(target, new object[] { parameter });
        }
    }
}
