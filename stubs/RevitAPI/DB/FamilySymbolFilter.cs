// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FamilySymbolFilter, passes the symbols of a family.
namespace Autodesk.Revit.DB
{
    public class FamilySymbolFilter : ElementQuickFilter
    {
        private readonly ElementId _familyId;

        public FamilySymbolFilter(ElementId familyId)
        {
            _familyId = familyId;
        }

        internal override bool Matches(Element element) => element is FamilySymbol symbol && symbol.Family?.Id == _familyId;
    }
}
