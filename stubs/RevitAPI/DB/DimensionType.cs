// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.DimensionType.
namespace Autodesk.Revit.DB
{
    public class DimensionType : ElementType
    {
        public DimensionType(Document document)
            : base(document)
        {
        }

        public DimensionStyleType StyleType { get; set; }
    }
}
