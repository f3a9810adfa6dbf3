// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.CopyPasteOptions, options of a copy between documents.
namespace Autodesk.Revit.DB
{
    public class CopyPasteOptions
    {
    }
}
