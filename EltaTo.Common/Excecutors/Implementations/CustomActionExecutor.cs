using System;
using System.Collections.Generic;
using Autodesk.Revit.UI;
using EltaTo.Common.Excecutors.Interfaces;

namespace EltaTo.Common.Excecutors.Implementations
{
    /// <summary>
    /// Runs the model tasks of a modeless framing window through the host's external event, like
    /// <see cref="ActionExecutor"/>, with the command's own start before the queued tasks and its
    /// end after them, so that each run opens and closes the command's transactions around them.
    /// </summary>
    public class CustomActionExecutor : IExecutor<Action>, IExternalEventHandler
    {
        private readonly Queue<Action> _tasks = new Queue<Action>();
        private readonly ExternalEvent _externalEvent;
        private readonly Action _onStart;
        private readonly Action _onEnd;

        public CustomActionExecutor(UIApplication uiApp, Action onStart, Action onEnd)
        {
            _onStart = onStart;
            _onEnd = onEnd;
            _externalEvent = ExternalEvent.Create(this);
        }

        public void Execute(Action task)
        {
            _tasks.Enqueue(task);
            _externalEvent.Raise();
        }

        void IExternalEventHandler.Execute(UIApplication app)
        {
            _onStart();
            try
            {
                while (_tasks.Count > 0)
                {
                    _tasks.Dequeue()();
                }
            }
            finally
            {
                _onEnd();
            }
        }

        public string GetName()
        {
            return nameof(CustomActionExecutor);
        }
    }
}
