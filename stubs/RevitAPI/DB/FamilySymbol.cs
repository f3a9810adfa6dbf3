// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FamilySymbol, a type of a loaded family.
namespace Autodesk.Revit.DB
{
    public class FamilySymbol : InsertableObject
    {
        public FamilySymbol(Document document)
            : base(document)
        {
        }

        private Family _family;

        public Family Family
        {
            get => _family;
            set
            {
                _family = value;
                if (value != null && Category == null)
                    Category = value.FamilyCategory;
            }
        }

        public override string FamilyName
        {
            get => Family?.Name ?? base.FamilyName;
            set => base.FamilyName = value;
        }

        public bool IsActive { get; private set; }

        public void Activate() => IsActive = true;

        public bool IsValidFittingPartType() => false;
    }
}
