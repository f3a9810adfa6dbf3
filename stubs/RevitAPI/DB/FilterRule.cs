// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FilterRule, a test on a parameter value of an element.
namespace Autodesk.Revit.DB
{
    public abstract class FilterRule : APIObject
    {
        public abstract bool ElementPasses(Element element);
    }
}
