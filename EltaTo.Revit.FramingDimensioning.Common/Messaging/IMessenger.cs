namespace EltaTo.Revit.FramingDimensioning.Common.Messaging
{
    /// <summary>
    /// Tells the user something: a message, or an error that stopped a job.
    /// </summary>
    public interface IMessenger
    {
        void ShowMessage(string message, string caption);

        void ShowError(string message, string caption);
    }
}
