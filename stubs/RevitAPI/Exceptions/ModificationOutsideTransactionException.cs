// Stand-in for the host API (RevitAPI): Autodesk.Revit.Exceptions.ModificationOutsideTransactionException.
namespace Autodesk.Revit.Exceptions
{
    public class ModificationOutsideTransactionException : ModificationForbiddenException
    {
        public ModificationOutsideTransactionException()
        {
        }

        public ModificationOutsideTransactionException(string message)
            : base(message)
        {
        }

        public ModificationOutsideTransactionException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
