// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ShellLayerType.
namespace Autodesk.Revit.DB
{
    public enum ShellLayerType
    {
        Exterior = 0,
        Interior = 1,
    }
}
