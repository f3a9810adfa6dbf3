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
  

    /// <summary>
    /// The element's model bounding box, or null when it has none.
    /// </summary>
    public static BoundingBoxXYZ GetBoundingBox(this Element element)
    {
      return element?.get_BoundingBox(null);
    }

    public static BoundingBoxXYZ GetSectionBox(View3D view)
    {
      return view.GetSectionBox();
    }

    public static void SetSectionBox(View3D view, BoundingBoxXYZ box)
    {
      view.SetSectionBox(box);
    }

    /// <summary>
    /// Grows the box by the distance both ways along each of the two directions (taken as unit
    /// vectors); Min and Max stay the lower and upper corner on every axis.
    /// </summary>
    public static void Expand3(this BoundingBoxXYZ box, XYZ direction1, XYZ direction2, double distance)
    {
      XYZ offset = (Unit(direction1) + Unit(direction2)) * distance;
      XYZ min = box.Min - offset;
      XYZ max = box.Max + offset;
      box.Min = new XYZ(System.Math.Min(min.X, max.X), System.Math.Min(min.Y, max.Y), System.Math.Min(min.Z, max.Z));
      box.Max = new XYZ(System.Math.Max(min.X, max.X), System.Math.Max(min.Y, max.Y), System.Math.Max(min.Z, max.Z));
    }

    private static XYZ Unit(XYZ vector)
    {
      return vector == null || vector.IsZeroLength() ? XYZ.Zero : vector.Normalize();
    }

    /// <summary>
    /// The outline between the box's corners, taken in the box's coordinates; null for no box.
    /// </summary>
    public static Outline GetOutline(this BoundingBoxXYZ box)
    {
      return box == null ? null : new Outline(box.Min, box.Max);
    }

    /// <summary>
    /// Orders two corner points coordinate by coordinate, so that min holds the smallest and max
    /// the largest of each.
    /// </summary>
    public static void FixBBoxMinMax(ref XYZ min, ref XYZ max)
    {
      XYZ a = min;
      XYZ b = max;
      min = new XYZ(System.Math.Min(a.X, b.X), System.Math.Min(a.Y, b.Y), System.Math.Min(a.Z, b.Z));
      max = new XYZ(System.Math.Max(a.X, b.X), System.Math.Max(a.Y, b.Y), System.Math.Max(a.Z, b.Z));
    }
  }
}
