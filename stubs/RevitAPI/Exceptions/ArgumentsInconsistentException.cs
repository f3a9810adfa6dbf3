// Stand-in for the host API (RevitAPI): Autodesk.Revit.Exceptions.ArgumentsInconsistentException.
namespace Autodesk.Revit.Exceptions
{
    public class ArgumentsInconsistentException : ArgumentException
    {
        public ArgumentsInconsistentException()
        {
        }

        public ArgumentsInconsistentException(string message)
            : base(message)
        {
        }

        public ArgumentsInconsistentException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
