using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.InsertExtensions.Common.ExtensionMethods;

namespace EltaTo.Revit.InsertExtensions.Model.Base;

/// <summary>
/// What details are placed on, measured as a box: its length, its width across the length
/// (horizontal) and its height, each as a line through the box.
/// </summary>
public abstract class ElementHostBase
{
    public Line LengthCurve { get; protected set; }
    public Line WidthCurve { get; protected set; }
    public Line HeightCurve { get; protected set; }

    /// <summary>
    /// The middle of the box: the middle of its height line, or of its length line when it has
    /// no height.
    /// </summary>
    public XYZ Center => LineUtils.GetCenter(HeightCurve ?? LengthCurve);

    /// <summary>
    /// The one of the length, width and height lines that runs along the direction (either way),
    /// moved to pass through the middle of the box; null when none does.
    /// </summary>
    public Line GetDimensionLine(XYZ direction)
    {
        foreach (var line in new[] { LengthCurve, WidthCurve, HeightCurve })
        {
            if (line != null && line.Direction.IsParallel(direction))
            {
                return line.MoveLine(Center - LineUtils.GetCenter(line));
            }
        }
        return null;
    }
}
