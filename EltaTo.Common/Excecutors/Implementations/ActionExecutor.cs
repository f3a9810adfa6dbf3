using System;
using System.Collections.Generic;
using Autodesk.Revit.UI;
using EltaTo.Common.Excecutors.Interfaces;

namespace EltaTo.Common.Excecutors.Implementations
{
    /// <summary>
    /// Runs the model tasks of a modeless window: each task is queued and handed to the host
    /// through an external event, which the host runs when it is idle, in the order given. The
    /// executor is made in the host's API context, while a command runs.
    /// </summary>
    public class ActionExecutor : IExecutor<Action>, IExternalEventHandler
    {
        private readonly Queue<Action> _tasks = new Queue<Action>();
        private readonly ExternalEvent _externalEvent;

        public ActionExecutor(UIApplication uiApp)
        {
            _externalEvent = ExternalEvent.Create(this);
        }

        public void Execute(Action task)
        {
            _tasks.Enqueue(task);
            _externalEvent.Raise();
        }

        void IExternalEventHandler.Execute(UIApplication app)
        {
            while (_tasks.Count > 0)
            {
                _tasks.Dequeue()();
            }
        }

        public string GetName()
        {
            return nameof(ActionExecutor);
        }
    }
}
