using Autodesk.Revit.DB;

namespace EltaTo.Geometry
{
  /// <summary>
  /// Equality of points compared coordinate by coordinate.
  /// </summary>
  public static class PointComparison
  {
    /// <summary>
    /// Two points are equal when each of their coordinates differs by less than 1e-9, the host's
    /// tolerance; two nulls are equal, a null and a point are not.
    /// </summary>
    public static bool IsTwoPointsEqualByDoubleComparison(this XYZ point, XYZ other)
    {
      if (point == null || other == null)
        return point == null && other == null;
      return System.Math.Abs(point.X - other.X) < 1.0e-9
          && System.Math.Abs(point.Y - other.Y) < 1.0e-9
          && System.Math.Abs(point.Z - other.Z) < 1.0e-9;
    }

    /// <summary>
    /// Two points are equal when they lie within the host's tolerance of each other.
    /// </summary>
    public static bool IsTwoPointsEqual(this XYZ point, XYZ other)
    {
      return point.IsAlmostEqualTo(other);
    }
  }
}
