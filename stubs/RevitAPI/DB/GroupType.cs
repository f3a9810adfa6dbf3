// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.GroupType, a group type.
namespace Autodesk.Revit.DB
{
    public class GroupType : ElementType
    {
        public GroupType(Document document)
            : base(document)
        {
        }
    }
}
