using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace EltaTo.Geometry.Comparers
{
  /// <summary>
  /// Orders points along the first direction, and points that lie equally far along it along the
  /// next direction, and so on.
  /// </summary>
  public class XYZ_ByMultipleDirectionComparer : IComparer<XYZ>
  {
    private readonly List<XYZ_ByDirectionComparer> _comparers = new List<XYZ_ByDirectionComparer>();

    public XYZ_ByMultipleDirectionComparer(params XYZ[] directions)
    {
      foreach (var direction in directions)
        _comparers.Add(new XYZ_ByDirectionComparer(direction));
    }

    public int Compare(XYZ x, XYZ y)
    {
      foreach (var comparer in _comparers)
      {
        var result = comparer.Compare(x, y);
        if (result != 0)
          return result;
      }
      return 0;
    }
  }
}
