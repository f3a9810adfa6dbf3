// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Structure.StructuralMaterialType.
namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralMaterialType
    {
        Undefined = 0,
        Steel = 1,
        Concrete = 2,
        PrecastConcrete = 3,
        Wood = 4,
        Other = 5,
        Aluminum = 6,
        Generic = 7,
    }
}
