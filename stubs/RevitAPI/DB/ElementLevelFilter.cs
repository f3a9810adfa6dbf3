// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ElementLevelFilter, passes the elements on a level.
namespace Autodesk.Revit.DB
{
    public class ElementLevelFilter : ElementSlowFilter
    {
        private readonly ElementId _levelId;

        public ElementLevelFilter(ElementId levelId)
            : this(levelId, false)
        {
        }

        public ElementLevelFilter(ElementId levelId, bool inverted)
            : base(inverted)
        {
            _levelId = levelId;
        }

        internal override bool Matches(Element element) => element.LevelId == _levelId;
    }
}
