// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Structure.StructuralMaterialType.
namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralMaterialType
    {
        Steel = 0,
        Concrete = 1,
        Wood = 2,
        Other = 3,
        PrecastConcrete = 4,
        Undefined = 5,
    }
}
