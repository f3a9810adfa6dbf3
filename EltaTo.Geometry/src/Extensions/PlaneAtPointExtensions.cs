using Autodesk.Revit.DB;

namespace EltaTo.Geometry.Extensions
{
  /// <summary>
  /// Planes made at a point.
  /// </summary>
  public static class PlaneAtPointExtensions
  {
    /// <summary>
    /// The plane through the point that faces the given normal.
    /// </summary>
    public static Plane NewPlane(this XYZ origin, XYZ normal)
    {
      return Plane.CreateByNormalAndOrigin(normal, origin);
    }
  }
}
