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

        public string ClientName { get; set; } = string.Empty;

        public string Address { get; set; } = string.Empty;

        public string Status { get; set; } = string.Empty;

        public string IssueDate { get; set; } = string.Empty;

        public string BuildingName { get; set; } = string.Empty;

        public string Author { get; set; } = string.Empty;

        public string OrganizationName { get; set; } = string.Empty;

        public string OrganizationDescription { get; set; } = string.Empty;
    }
}
