// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ElementBinding, the categories a parameter is bound to.
namespace Autodesk.Revit.DB
{
    public abstract class ElementBinding : APIObject
    {
        protected ElementBinding(CategorySet categories)
        {
            Categories = categories ?? new CategorySet();
        }

        public CategorySet Categories { get; set; }
    }
}
