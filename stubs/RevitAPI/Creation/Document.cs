// Stand-in for the host API (RevitAPI): Autodesk.Revit.Creation.Document, creation methods of a project document.
namespace Autodesk.Revit.Creation
{
    public class Document : ItemFactoryBase
    {
        internal Document(Autodesk.Revit.DB.Document document)
            : base(document)
        {
        }
    }
}
