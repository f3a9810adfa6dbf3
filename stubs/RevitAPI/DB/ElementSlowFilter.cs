// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ElementSlowFilter, a filter that needs the element expanded.
namespace Autodesk.Revit.DB
{
    public abstract class ElementSlowFilter : ElementFilter
    {
        protected ElementSlowFilter(bool inverted = false)
            : base(inverted)
        {
        }
    }
}
