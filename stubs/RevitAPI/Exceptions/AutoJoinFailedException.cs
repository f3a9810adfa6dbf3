// Stand-in for the host API (RevitAPI): Autodesk.Revit.Exceptions.AutoJoinFailedException.
namespace Autodesk.Revit.Exceptions
{
    public class AutoJoinFailedException : InvalidOperationException
    {
        public AutoJoinFailedException()
        {
        }

        public AutoJoinFailedException(string message)
            : base(message)
        {
        }

        public AutoJoinFailedException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
