// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Group, a group of elements.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Group : Element
    {
        public Group(Document document)
            : base(document)
        {
        }

        public GroupType GroupType
        {
            get => Document.GetElement(GetTypeId()) as GroupType;
            set => TypeId = value?.Id ?? ElementId.InvalidElementId;
        }

        public IList<ElementId> GetMemberIds() => Document.AllElements.Where(e => e.GroupId == Id).Select(e => e.Id).ToList();

        public ICollection<ElementId> UngroupMembers()
        {
            IList<ElementId> members = GetMemberIds();
            foreach (ElementId id in members)
                Document.GetElement(id).GroupId = ElementId.InvalidElementId;
            Document.Delete(Id);
            return members;
        }
    }
}
