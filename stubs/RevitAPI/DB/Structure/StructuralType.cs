// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Structure.StructuralType.
namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralType
    {
        Beam = 0,
    }
}
