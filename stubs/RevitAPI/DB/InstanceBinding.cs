// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.InstanceBinding, a parameter bound to the instances of categories.
namespace Autodesk.Revit.DB
{
    public class InstanceBinding : ElementBinding
    {
        public InstanceBinding(CategorySet categories)
            : base(categories)
        {
        }
    }
}
