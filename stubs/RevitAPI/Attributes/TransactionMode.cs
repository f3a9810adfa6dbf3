// Stand-in for the host API (RevitAPI): Autodesk.Revit.Attributes.TransactionMode.
namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode
    {
        Manual = 0,
        ReadOnly = 1,
    }
}
