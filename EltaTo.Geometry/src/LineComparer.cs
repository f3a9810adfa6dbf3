/*
 * Lets Revit lines act as keys in hash-based collections, using a helper for equality and hashing
 * the joined text of both endpoints.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace EltaTo.Geometry
{
  public class LineComparer : IEqualityComparer<Line>
  {
    public bool Equals(Line x, Line y) => LineUtils.AreLinesEqual(x, y);

    public int GetHashCode(Line obj)
    {
      try
      {
        return (CurveUtils.GetEndPoint(obj, 0).ToString() + CurveUtils.GetEndPoint(obj, 1).ToString()).GetHashCode();
      }
      catch
      {
      }
      // If reading either endpoint throws, the line's own object hash is used instead.
      return obj.GetHashCode();
    }
  }
}
