// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Family, a loaded family.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Family : Element
    {
        public Family(Document document)
            : base(document)
        {
        }

        public FamilyPlacementType FamilyPlacementType { get; set; } = FamilyPlacementType.OneLevelBased;

        public Category FamilyCategory
        {
            get => Category;
            set => Category = value;
        }

        public Structure.StructuralMaterialType StructuralMaterialType { get; set; }

        public ISet<ElementId> GetFamilySymbolIds() =>
            new HashSet<ElementId>(Document.AllElements.OfType<FamilySymbol>().Where(s => s.Family == this).Select(s => s.Id));
    }
}
