// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.AssemblyInstance, an assembly of elements.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class AssemblyInstance : Element
    {
        public AssemblyInstance(Document document)
            : base(document)
        {
        }

        private readonly List<ElementId> _members = new List<ElementId>();

        public string AssemblyTypeName
        {
            get => Name;
            set => Name = value;
        }

        public ElementId NamingCategoryId { get; set; } = ElementId.InvalidElementId;

        public Transform Transform { get; set; } = Transform.Identity;

        public static AssemblyInstance Create(Document document, ICollection<ElementId> assemblyMemberIds, ElementId namingCategoryId)
        {
            var assembly = new AssemblyInstance(document) { NamingCategoryId = namingCategoryId, Category = Category.GetCategory(document, BuiltInCategory.OST_Assemblies) };
            assembly.AddMemberIds(assemblyMemberIds);
            return assembly;
        }

        /// <summary>The members still in the document: a member deleted from the model leaves its assembly.</summary>
        public ICollection<ElementId> GetMemberIds() => _members.Where(id => Document.GetElement(id) != null).ToList();

        public void AddMemberIds(ICollection<ElementId> memberIds)
        {
            foreach (ElementId id in memberIds.Where(i => !_members.Contains(i)))
            {
                _members.Add(id);
                SetAssembly(id, Id);
            }
        }

        public void RemoveMemberIds(ICollection<ElementId> memberIds)
        {
            foreach (ElementId id in memberIds.Where(i => _members.Contains(i)).ToList())
            {
                _members.Remove(id);
                SetAssembly(id, ElementId.InvalidElementId);
            }
        }

        /// <summary>
        /// Takes the assembly apart: its members stay in the model on their own, the assembly and the views made of it
        /// are deleted; the members are returned.
        /// </summary>
        public ICollection<ElementId> Disassemble()
        {
            ICollection<ElementId> members = GetMemberIds();
            RemoveMemberIds(_members);
            var views = Document.AllElements.OfType<View>().Where(v => v.AssociatedAssemblyInstanceId == Id).Select(v => v.Id);
            Document.Delete(views.Concat(new[] { Id }).ToList());
            return members;
        }

        public Transform GetTransform() => Transform;

        private void SetAssembly(ElementId memberId, ElementId assemblyId)
        {
            Element member = Document.GetElement(memberId);
            if (member != null)
                member.AssemblyInstanceId = assemblyId;
        }
    }
}
