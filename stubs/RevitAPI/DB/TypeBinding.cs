// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.TypeBinding, a parameter bound to the types of categories.
namespace Autodesk.Revit.DB
{
    public class TypeBinding : ElementBinding
    {
        public TypeBinding(CategorySet categories)
            : base(categories)
        {
        }
    }
}
