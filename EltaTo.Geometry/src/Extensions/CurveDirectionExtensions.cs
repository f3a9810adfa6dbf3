using Autodesk.Revit.DB;

namespace EltaTo.Geometry.Extensions
{
  /// <summary>
  /// The direction of a curve.
  /// </summary>
  public static class CurveDirectionExtensions
  {
    /// <summary>
    /// The unit vector from the curve's start point to its end point.
    /// </summary>
    public static XYZ Direction(this Curve curve)
    {
      return (curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize();
    }
  }
}
