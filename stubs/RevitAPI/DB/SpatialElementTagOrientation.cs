// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.SpatialElementTagOrientation, how a room, space or area tag is turned.
namespace Autodesk.Revit.DB
{
    public enum SpatialElementTagOrientation
    {
        Horizontal = 0,
        Vertical = 1,
        Model = 2,
    }
}
