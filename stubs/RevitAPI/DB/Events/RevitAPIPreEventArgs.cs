// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Events.RevitAPIPreEventArgs, arguments of an event raised before an action; it can be cancelled.
namespace Autodesk.Revit.DB.Events
{
    public class RevitAPIPreEventArgs : RevitAPIEventArgs
    {
        private bool _cancelled;

        public RevitAPIPreEventArgs()
        {
            Cancellable = true;
        }

        public void Cancel() => _cancelled = true;

        public bool IsCancelled() => _cancelled;
    }
}
