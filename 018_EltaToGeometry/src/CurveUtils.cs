using Autodesk.Revit.DB;

namespace EltaTo.Geometry
{
  /// <summary>
  /// Helpers for curves of any kind.
  /// </summary>
  public static class CurveUtils
  {
    /// <summary>
    /// End point 0 (start) or 1 (end) of the curve; throws for an unbound curve, as the host does.
    /// </summary>
    public static XYZ GetEndPoint(Curve curve, int index) => curve.GetEndPoint(index);
  }
}
