using Autodesk.Revit.DB;

namespace EltaTo.Geometry
{
  /// <summary>
  /// Helpers for the bounding boxes of elements.
  /// </summary>
  public static class BoundingBoxUtils
  {
    /// <summary>
    /// The middle of the element's model bounding box, or null when it has none.
    /// </summary>
    public static XYZ GetBoundingBoxMidPoint(this Element element)
    {
      var box = element?.get_BoundingBox(null);
      if (box == null)
        return null;
      return (box.Min + box.Max) / 2;
    }
  }
}
