// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ProjectInfo, the element holding the project information of a document.
namespace Autodesk.Revit.DB
{
    public class ProjectInfo : Element
    {
        public ProjectInfo(Document document)
            : base(document)
        {
        }
    }
}
