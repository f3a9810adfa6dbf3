using System;
using System.Reflection;

namespace EltaTo.Wpf.Extensions.EventsHandlers
{
    /// <summary>
    /// Event handlers that do not keep their subscriber alive.
    /// </summary>
    public static class EventHandlerUtils
    {
        /// <summary>
        /// A handler of the same kind that calls the given one while its target lives; the first
        /// event after the target was collected passes the wrapper to unregister, which takes it off
        /// the event. A handler of a static method needs no wrapping and is returned as it is.
        /// </summary>
        public static TDelegate MakeWeakSpecial<TDelegate>(this TDelegate handler, Action<TDelegate> unregister)
            where TDelegate : Delegate
        {
            if (handler.Target == null)
            {
                return handler;
            }

            return new WeakHandler<TDelegate>(handler, unregister).Handler;
        }

        private class WeakHandler<TDelegate> where TDelegate : Delegate
        {
            private readonly WeakReference _target;
            private readonly MethodInfo _method;
            private readonly Action<TDelegate> _unregister;

            public WeakHandler(TDelegate handler, Action<TDelegate> unregister)
            {
                _target = new WeakReference(handler.Target);
                _method = handler.Method;
                _unregister = unregister;
                Handler = (TDelegate)Delegate.CreateDelegate(typeof(TDelegate), this,
                    typeof(WeakHandler<TDelegate>).GetMethod(nameof(Invoke)));
            }

            public TDelegate Handler { get; }

            public void Invoke(object sender, EventArgs e)
            {
                var target = _target.Target;
                if (target == null)
                {
                    _unregister?.Invoke(Handler);
                    return;
                }

                _method.Invoke(target, new[] { sender, e });
            }
        }
    }
}
