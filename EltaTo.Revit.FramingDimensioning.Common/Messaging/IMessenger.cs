namespace EltaTo.Revit.FramingDimensioning.Common.Messaging
{
    /// <summary>
    /// Tells the user something.
    /// </summary>
    public interface IMessenger
    {
        void ShowMessage(string message, string caption);
    }
}
