// Stand-in for the host API (RevitAPI): Autodesk.Revit.Exceptions.ArgumentNullException.
namespace Autodesk.Revit.Exceptions
{
    public class ArgumentNullException : ArgumentException
    {
        public ArgumentNullException()
        {
        }

        public ArgumentNullException(string message)
            : base(message)
        {
        }

        public ArgumentNullException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
