using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Geometry.Extensions;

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

    public static Line NewLineUnbound(this XYZ origin, XYZ direction)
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

    /// <summary>
    /// The line through the same start along the same direction, without ends.
    /// </summary>
    public static Line MakeLineUnbound(this Line line)
    {
      return Line.CreateUnbound(line.IsBound ? line.GetEndPoint(0) : line.Origin, line.Direction);
    }

    /// <summary>
    /// The direction perpendicular to the line nearest to up (up without its part along the
    /// line), of length one; the zero vector when up runs along the line.
    /// </summary>
    public static XYZ GetPerpendicularVectorToCurveUp(this Line line, XYZ up)
    {
      var direction = line.Direction.Normalize();
      var perpendicular = up - direction * direction.DotProduct(up);
      return perpendicular.GetLength() < 1e-9 ? XYZ.Zero : perpendicular.Normalize();
    }

    /// <summary>
    /// The line extended or trimmed so that its nearer end is at the point (a point on the line).
    /// </summary>
    public static Line ExtendLineToPoint(this Line line, XYZ point)
    {
      var moveStart = line.GetEndPoint(0).DistanceTo(point) < line.GetEndPoint(1).DistanceTo(point);
      return NewLine(line, point, moveStart);
    }

    /// <summary>
    /// The line extended to the point (a point on its line) when the point lies beyond an end,
    /// or trimmed at it so that the part holding the clicked point remains. movedEnd is 0 when
    /// the start was moved and 1 when the end was.
    /// </summary>
    public static Line ExtendLineToPoint(this Line line, XYZ point, XYZ clickedPoint, out int movedEnd)
    {
      var start = line.GetEndPoint(0);
      var direction = (line.GetEndPoint(1) - start).Normalize();
      var at = direction.DotProduct(point - start);
      bool moveStart;
      if (at <= 0)
        moveStart = true;
      else if (at >= line.Length)
        moveStart = false;
      else
        moveStart = direction.DotProduct(clickedPoint - start) > at;
      movedEnd = moveStart ? 0 : 1;
      return NewLine(line, point, moveStart);
    }

    /// <summary>
    /// The point halfway between the ends of the line.
    /// </summary>
    public static XYZ GetCenter(Line line)
    {
      return (line.GetEndPoint(0) + line.GetEndPoint(1)) / 2;
    }

    /// <summary>
    /// True when the point lies on the bound line, its ends included (within 1e-5 feet).
    /// </summary>
    public static bool IsPointInLine(this Line line, XYZ point)
    {
      return line.Distance(point) < 1e-5;
    }

    /// <summary>
    /// Lines are parallel when their directions are equal or opposite.
    /// </summary>
    public static bool IsLinesParallel(this Line line, Line other)
    {
      return line.Direction.IsAlmostEqualTo(other.Direction) || line.Direction.IsAlmostEqualTo(other.Direction.Negate());
    }

  /// <summary>
  /// The line lengthened by atStart before its start and by atEnd after its end.
  /// </summary>
  public static Line LengthenLine(this Line line, double atStart, double atEnd)
  {
    return (Line)line.LenthenCurve(atStart, atEnd);
  }

  /// <summary>
  /// The line drawn out to the point, which lies on its extension: the end nearer the point moves
  /// to it.
  /// </summary>
  public static Line LengthenLineToPoint(Line line, XYZ point)
  {
    return line.GetEndPoint(0).DistanceTo(point) < line.GetEndPoint(1).DistanceTo(point)
      ? Line.CreateBound(point, line.GetEndPoint(1))
      : Line.CreateBound(line.GetEndPoint(0), point);
  }

  /// <summary>
  /// The same line run the other way: a bound line from its end to its start, an unbound one
  /// through the same origin in the opposite direction.
  /// </summary>
  public static Line ReverseLine(this Line line)
  {
    return line.IsBound
      ? Line.CreateBound(line.GetEndPoint(1), line.GetEndPoint(0))
      : Line.CreateUnbound(line.Origin, line.Direction.Negate());
  }

    /// <summary>
    /// The line moved by the vector.
    /// </summary>
    public static Line MoveLine(this Line line, XYZ vector)
    {
      return Line.CreateBound(line.GetEndPoint(0) + vector, line.GetEndPoint(1) + vector);
    }

    /// <summary>
    /// The shortest distance between the two bound lines, between their nearest points.
    /// </summary>
    public static double Distance3D(this Line line, Line other)
    {
      XYZ p1 = line.GetEndPoint(0), p2 = other.GetEndPoint(0);
      XYZ d1 = line.GetEndPoint(1) - p1, d2 = other.GetEndPoint(1) - p2, r = p1 - p2;
      double a = d1.DotProduct(d1), e = d2.DotProduct(d2), f = d2.DotProduct(r);
      double c = d1.DotProduct(r), b = d1.DotProduct(d2), denominator = a * e - b * b;
      // Parameters of the nearest points along each line, kept within their ends.
      double s = denominator > 1e-12 ? Clamp((b * f - c * e) / denominator) : 0;
      double t = (b * s + f) / e;
      if (t < 0)
      {
        t = 0;
        s = Clamp(-c / a);
      }
      else if (t > 1)
      {
        t = 1;
        s = Clamp((b - c) / a);
      }
      return (p1 + d1 * s).DistanceTo(p2 + d2 * t);
    }

    private static double Clamp(double value)
    {
      return System.Math.Max(0, System.Math.Min(1, value));
    }

    private static Line NewLine(Line line, XYZ point, bool moveStart)
    {
      var start = moveStart ? point : line.GetEndPoint(0);
      var end = moveStart ? line.GetEndPoint(1) : point;
      return start.DistanceTo(end) < 1e-9 ? null : Line.CreateBound(start, end);
    }
  
    /// <summary>
    /// The line with its end (0 the start, 1 the end) moved onto the plane, along the line:
    /// trimmed or extended to where the line meets the plane; with projection the meeting point
    /// may lie beyond the other end too. The line as it is when it runs along the plane.
    /// </summary>
    public static Line TrimExtendLineEndPointToPlane(this Line line, Plane plane, int end, bool projection)
    {
      Line unbound = (Line)CurveUtils.MakeUnbound(line);
      XYZ point = IntersectionUtils.CurvePlaneIntersection(unbound, plane, true);
      if (point == null)
      {
        return line;
      }

      XYZ other = line.GetEndPoint(1 - end);
      if (!projection && (point - other).DotProduct(line.GetEndPoint(end) - other) <= 0)
      {
        return line;
      }

      return end == 0 ? Line.CreateBound(point, other) : Line.CreateBound(other, point);
    }

    /// <summary>
    /// The line turned to run along the direction (reversed when it runs against it).
    /// </summary>
    public static Line MakeLineGoDirection(Line line, XYZ direction)
    {
      return (Line)CurveUtils.MakeCurveGoDirection(line, direction);
    }

    /// <summary>
    /// A line from the point to the end point, bound or unbound (then through both points).
    /// </summary>
    public static Line NewLine(this XYZ start, XYZ end, bool bound)
    {
      return bound ? NewLineBound(start, end) : NewLineUnbound(start, end - start);
    }

    /// <summary>
    /// The line cut back at the plane it crosses: the part on the side of the start point is kept,
    /// or with keepStart false the part on the side of the end. A line that does not cross the
    /// plane is returned as it is.
    /// </summary>
    public static Line TrimLineToPlane(Line line, Plane plane, bool keepStart)
    {
      XYZ n = plane.Normal;
      double d0 = n.DotProduct(line.GetEndPoint(0) - plane.Origin);
      double d1 = n.DotProduct(line.GetEndPoint(1) - plane.Origin);
      if (d0 * d1 >= 0 || System.Math.Abs(d0 - d1) < 1e-9)
      {
        return line;
      }
      XYZ crossing = line.GetEndPoint(0) + (line.GetEndPoint(1) - line.GetEndPoint(0)) * (d0 / (d0 - d1));
      return keepStart ? NewLineBound(line.GetEndPoint(0), crossing) : NewLineBound(crossing, line.GetEndPoint(1));
    }

    /// <summary>
    /// The line cut back at the plane it crosses, keeping the part on the side the plane's normal
    /// points to.
    /// </summary>
    public static Line TrimLineToPlane(this Line line, Plane plane)
    {
      return TrimLineToPlane(line, plane, plane.Normal.DotProduct(line.GetEndPoint(0) - plane.Origin) > 0);
    }

    /// <summary>
    /// The start and end points of all curves, in curve order.
    /// </summary>
    public static List<XYZ> GetPointsOfCurves(List<Curve> curves)
    {
      return CurveUtils.GetPointsOfCurves(curves, false, false, false, false);
    }

    /// <summary>
    /// The start and end point of the line.
    /// </summary>
    public static List<XYZ> GetPointsOfLine(Line line)
    {
      return new List<XYZ> { line.GetEndPoint(0), line.GetEndPoint(1) };
    }

    /// <summary>
    /// Every point lies on the (bound) line.
    /// </summary>
    public static bool IsAllPointsInLine(Line line, List<XYZ> points)
    {
      return line != null && points.All(p => line.IsOnCurve(p, 1e-6));
    }

    /// <summary>
    /// The shortest line the host accepts (the document's short curve tolerance; without a
    /// document the host's usual 1/256 ft) from the point along the direction.
    /// </summary>
    public static Line GetLineOfMinimalLength(Document doc, XYZ start, XYZ direction)
    {
      return NewLineBound(start, start + direction.Normalize() * GetShortCurveTolerance(doc) * 2);
    }

    /// <summary>
    /// The shortest line the host accepts along the direction, with the point in its middle.
    /// </summary>
    public static Line GetLineOfMinimalLengthFromMidPoint(Document doc, XYZ middle, XYZ direction)
    {
      XYZ half = direction.Normalize() * GetShortCurveTolerance(doc);
      return NewLineBound(middle - half, middle + half);
    }

    /// <summary>
    /// The stretch both curves share along the direction, both flattened onto the plane of the
    /// normal through the first curve's start; null when they share none.
    /// </summary>
    public static Line GetCommonLine(Curve first, Curve second, XYZ normal, XYZ direction)
    {
      XYZ origin = first.GetEndPoint(0);
      XYZ along = direction.Normalize();
      XYZ Flat(XYZ p) => p - normal.Normalize() * normal.Normalize().DotProduct(p - origin);
      double a0 = along.DotProduct(Flat(first.GetEndPoint(0)) - origin);
      double a1 = along.DotProduct(Flat(first.GetEndPoint(1)) - origin);
      double b0 = along.DotProduct(Flat(second.GetEndPoint(0)) - origin);
      double b1 = along.DotProduct(Flat(second.GetEndPoint(1)) - origin);
      double from = System.Math.Max(System.Math.Min(a0, a1), System.Math.Min(b0, b1));
      double to = System.Math.Min(System.Math.Max(a0, a1), System.Math.Max(b0, b1));
      if (to - from < 1e-9)
      {
        return null;
      }
      return NewLineBound(origin + along * from, origin + along * to);
    }

    private static double GetShortCurveTolerance(Document doc)
    {
      return doc?.Application?.ShortCurveTolerance ?? 1.0 / 256.0;
    }
  }
}
