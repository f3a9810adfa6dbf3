using System;
using System.Collections.Generic;
using System.Diagnostics;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.FramingDimensioning.Common.Executors
{
    /// <summary>
    /// Runs the actions of a modeless window where the model may be changed: each action is
    /// queued and handed to the host through an external event, which the host runs when it is
    /// idle. The executor is made in the host's API context, while a command runs or while the
    /// application starts.
    /// </summary>
    public class AsyncExecutor : IExecutor, IExternalEventHandler
    {
        private readonly Queue<KeyValuePair<Action<UIApplication>, Action<bool>>> _actions = new Queue<KeyValuePair<Action<UIApplication>, Action<bool>>>();
        private readonly ExternalEvent _externalEvent;

        public AsyncExecutor(UIApplication uiApp)
        {
            _externalEvent = ExternalEvent.Create(this);
        }

        public AsyncExecutor(UIControlledApplication uiControlledApp)
        {
            _externalEvent = ExternalEvent.Create(this);
        }

        /// <summary>
        /// Queues the action; finished is told whether it ran without an exception.
        /// </summary>
        public void Execute(Action<UIApplication> action, Action<bool> finished)
        {
            _actions.Enqueue(new KeyValuePair<Action<UIApplication>, Action<bool>>(action, finished));
            _externalEvent.Raise();
        }

        void IExternalEventHandler.Execute(UIApplication app)
        {
            while (_actions.Count > 0)
            {
                var action = _actions.Dequeue();
                var success = true;
                try
                {
                    action.Key(app);
                }
                catch (Exception exception)
                {
                    Trace.WriteLine(exception);
                    success = false;
                }

                action.Value?.Invoke(success);
            }
        }

        public string GetName()
        {
            return nameof(AsyncExecutor);
        }
    }
}
