using System;
using System.Reflection;

namespace EltaTo.Wpf.Extensions.EventsHandlers.WeakAction
{
    /// <summary>
    /// An action without arguments that does not keep its target alive: once the target is
    /// collected, Execute does nothing.
    /// </summary>
    public class WeakAction
    {
        private readonly WeakReference _target;
        private readonly MethodInfo _method;
        private readonly Action _staticAction;

        public WeakAction(Action action)
            : this(action, false)
        {
        }

        /// <summary>
        /// A static or anonymous method has no target worth a weak reference (a closure is held by
        /// nothing else): the action then holds it like a plain delegate, so it runs for as long as
        /// the action is kept.
        /// </summary>
        public WeakAction(Action action, bool isStaticOrAnonymousMethod)
        {
            if (isStaticOrAnonymousMethod || action.Target == null)
            {
                _staticAction = action;
            }
            else
            {
                _target = new WeakReference(action.Target);
                _method = action.Method;
            }
        }

        public void Execute()
        {
            if (_staticAction != null)
            {
                _staticAction();
                return;
            }

            var target = _target.Target;
            if (target != null)
                _method.Invoke(target, null);
        }
    }
}
