// Stand-in for the host API (RevitAPI): Autodesk.Revit.Exceptions.FileNotFoundException.
namespace Autodesk.Revit.Exceptions
{
    public class FileNotFoundException : ApplicationException
    {
        public FileNotFoundException()
        {
        }

        public FileNotFoundException(string message)
            : base(message)
        {
        }

        public FileNotFoundException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
