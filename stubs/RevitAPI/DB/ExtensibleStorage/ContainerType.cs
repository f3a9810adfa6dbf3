// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ExtensibleStorage.ContainerType.
namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public enum ContainerType
    {
        Simple = 0,
        Array = 1,
        Map = 2,
    }
}
