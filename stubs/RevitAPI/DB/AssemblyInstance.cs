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

        public ICollection<ElementId> GetMemberIds() => _members.ToList();

        public void AddMemberIds(ICollection<ElementId> memberIds)
        {
            foreach (ElementId id in memberIds.Where(i => !_members.Contains(i)))
            {
                _members.Add(id);
                SetAssembly(id, Id);
            }
        }

        public Transform GetTransform() => Transform;

        /// <summary>Takes the assembly apart: the members stay, in no assembly, and the assembly is deleted.</summary>
        public ICollection<ElementId> Disassemble()
        {
            ICollection<ElementId> members = GetMemberIds();
            foreach (ElementId id in members)
                SetAssembly(id, ElementId.InvalidElementId);
            Document.Delete(Id);
            return members;
        }

        private void SetAssembly(ElementId memberId, ElementId assemblyId)
        {
            Element member = Document.GetElement(memberId);
            if (member != null)
                member.AssemblyInstanceId = assemblyId;
        }
    }
}
