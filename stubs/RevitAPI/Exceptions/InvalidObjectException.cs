// Stand-in for the host API (RevitAPI): Autodesk.Revit.Exceptions.InvalidObjectException.
namespace Autodesk.Revit.Exceptions
{
    public class InvalidObjectException : InvalidOperationException
    {
        public InvalidObjectException()
        {
        }

        public InvalidObjectException(string message)
            : base(message)
        {
        }

        public InvalidObjectException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
