// Stand-in for the host API (RevitAPI): Autodesk.Revit.Attributes.RegenerationOption.
namespace Autodesk.Revit.Attributes
{
    public enum RegenerationOption
    {
        Manual = 0,
    }
}
