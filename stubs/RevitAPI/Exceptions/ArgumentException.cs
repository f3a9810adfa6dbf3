// Stand-in for the host API (RevitAPI): Autodesk.Revit.Exceptions.ArgumentException.
namespace Autodesk.Revit.Exceptions
{
    public class ArgumentException : ApplicationException
    {
        public ArgumentException()
        {
        }

        public ArgumentException(string message)
            : base(message)
        {
        }

        public ArgumentException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
