// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.HostObjAttributes, the type of a host object, with its layers.
namespace Autodesk.Revit.DB
{
    public class HostObjAttributes : ElementType
    {
        public HostObjAttributes(Document document)
            : base(document)
        {
        }

        private CompoundStructure _structure;

        public CompoundStructure GetCompoundStructure() => _structure;

        public void SetCompoundStructure(CompoundStructure structure) => _structure = structure;
    }
}
