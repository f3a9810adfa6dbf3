// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ProjectInfo, the project information element.
namespace Autodesk.Revit.DB
{
    public class ProjectInfo : Element
    {
        public ProjectInfo(Document document)
            : base(document)
        {
        }

        public string Number { get; set; } = string.Empty;

        public string Status { get; set; } = string.Empty;

        public string Author { get; set; } = string.Empty;
    }
}
