// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ElementQuickFilter, a filter on data kept by the element record.
namespace Autodesk.Revit.DB
{
    public abstract class ElementQuickFilter : ElementFilter
    {
        protected ElementQuickFilter(bool inverted = false)
            : base(inverted)
        {
        }
    }
}
