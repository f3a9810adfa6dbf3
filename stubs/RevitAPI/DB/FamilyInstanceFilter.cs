// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FamilyInstanceFilter, passes the instances of a family symbol.
namespace Autodesk.Revit.DB
{
    public class FamilyInstanceFilter : ElementSlowFilter
    {
        private readonly ElementId _symbolId;

        public FamilyInstanceFilter(Document document, ElementId familySymbolId)
        {
            _symbolId = familySymbolId;
        }

        internal override bool Matches(Element element) => element is FamilyInstance instance && instance.GetTypeId() == _symbolId;
    }
}
