// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.ExternalEvent, an event an add-in raises for the host to run its handler.
namespace Autodesk.Revit.UI
{
    public class ExternalEvent
    {
        private readonly IExternalEventHandler _handler;

        private ExternalEvent(IExternalEventHandler handler)
        {
            _handler = handler;
        }

        /// <summary>The application the host runs raised handlers with.</summary>
        public static UIApplication HostApplication { get; set; }

        public bool IsPending { get; private set; }

        public static ExternalEvent Create(IExternalEventHandler handler) => new ExternalEvent(handler);

        /// <summary>The host runs the handler when it is idle; here that is at once when a host application is set.</summary>
        public ExternalEventRequest Raise()
        {
            if (HostApplication == null)
            {
                IsPending = true;
                return ExternalEventRequest.Pending;
            }

            _handler.Execute(HostApplication);
            return ExternalEventRequest.Accepted;
        }

        public void Dispose()
        {
        }
    }
}
