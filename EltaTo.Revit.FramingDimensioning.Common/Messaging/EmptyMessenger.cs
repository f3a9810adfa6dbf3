using System.Diagnostics;

namespace EltaTo.Revit.FramingDimensioning.Common.Messaging
{
    /// <summary>
    /// Shows the user nothing, for jobs that run over many items at once: what would have been
    /// said goes to the trace log only.
    /// </summary>
    public class EmptyMessenger : IMessenger
    {
        public void ShowMessage(string message, string caption)
        {
            Trace.WriteLine(caption + ": " + message);
        }

        public void ShowError(string message, string caption)
        {
            Trace.WriteLine(caption + ": " + message);
        }
    }
}
