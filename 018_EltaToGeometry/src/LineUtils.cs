using Autodesk.Revit.DB;

namespace EltaTo.Geometry
{
  /// <summary>
  /// Helpers for straight lines.
  /// </summary>
  public static class LineUtils
  {
    /// <summary>
    /// Lines are equal when their start points and their end points coincide within the host's
    /// tolerance; a reversed line is not equal.
    /// </summary>
    public static bool AreLinesEqual(Line line1, Line line2)
    {
      if (ReferenceEquals(line1, line2))
      {
        return true;
      }
      if (line1 == null || line2 == null)
      {
        return false;
      }
      return CurveUtils.GetEndPoint(line1, 0).IsAlmostEqualTo(CurveUtils.GetEndPoint(line2, 0))
             && CurveUtils.GetEndPoint(line1, 1).IsAlmostEqualTo(CurveUtils.GetEndPoint(line2, 1));
    }

    /// <summary>
    /// Bound line from start to end; null when the points are missing or too close.
    /// </summary>
    public static Line NewLineBound(XYZ start, XYZ end)
    {
        try
        {
            if (start != null && end != null && !start.IsAlmostEqualTo(end))
                return Line.CreateBound(start, end);
        }
        catch
        {
        }

        return null;
    }

    public static Line NewLineUnbound(XYZ origin, XYZ direction)
    {
        return Line.CreateUnbound(origin, direction);
    }

    /// <summary>
    /// True for a line along the Z axis, False for any other, UseDefault for a line without
    /// direction (zero length).
    /// </summary>
    public static Microsoft.VisualBasic.TriState IsLineVertical(Line line)
    {
      XYZ direction = line.GetEndPoint(1) - line.GetEndPoint(0);
      if (direction.IsZeroLength())
        return Microsoft.VisualBasic.TriState.UseDefault;
      return direction.Normalize().CrossProduct(XYZ.BasisZ).IsZeroLength() ? Microsoft.VisualBasic.TriState.True : Microsoft.VisualBasic.TriState.False;
    }

    /// <summary>
    /// True for a line of some length whose ends lie at the same height.
    /// </summary>
    public static bool IsHorizontal(Line line)
    {
      XYZ direction = line.GetEndPoint(1) - line.GetEndPoint(0);
      return !direction.IsZeroLength() && System.Math.Abs(direction.Normalize().Z) < 1e-9;
    }

    /// <summary>
    /// Both curves are lines at right angles (their unit directions' dot product under 1e-6).
    /// </summary>
    public static bool IsLinesPerpendicular(Curve c1, Curve c2)
    {
      return c1 is Line l1 && c2 is Line l2 && System.Math.Abs(l1.Direction.Normalize().DotProduct(l2.Direction.Normalize())) < 1e-6;
    }
  }
}
