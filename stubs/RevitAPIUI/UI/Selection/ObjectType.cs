// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.Selection.ObjectType, what a pick selects.
namespace Autodesk.Revit.UI.Selection
{
    public enum ObjectType
    {
        Nothing = 0,
        Element = 1,
        PointOnElement = 2,
        Edge = 3,
        Face = 4,
        LinkedElement = 5,
        Subelement = 6,
    }
}
