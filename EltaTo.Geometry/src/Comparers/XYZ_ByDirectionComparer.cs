using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace EltaTo.Geometry.Comparers
{
  /// <summary>
  /// Orders points by how far they lie along a direction: the one with the smaller projection
  /// onto the direction comes first; projections within 1e-9 are equal.
  /// </summary>
  public class XYZ_ByDirectionComparer : IComparer<XYZ>
  {
    private readonly XYZ _direction;

    public XYZ_ByDirectionComparer(XYZ direction)
    {
      _direction = direction;
    }

    public int Compare(XYZ x, XYZ y)
    {
      var dx = x.DotProduct(_direction);
      var dy = y.DotProduct(_direction);
      if (System.Math.Abs(dx - dy) < 1.0e-9)
        return 0;
      return dx.CompareTo(dy);
    }

    /// <summary>
    /// x lies farther along the direction than y.
    /// </summary>
    public bool IsGreater(XYZ x, XYZ y)
    {
      return Compare(x, y) > 0;
    }
  }
}
