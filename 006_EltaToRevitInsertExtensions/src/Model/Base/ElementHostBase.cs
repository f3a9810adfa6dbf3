using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.InsertExtensions.Common.ExtensionMethods;
using Location = EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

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

    /// <summary>
    /// The length, width or height line that runs along the side the location names.
    /// </summary>
    public Line GetDimensionLine(Location location)
    {
        var direction = GetSearchingDirections(location).FirstOrDefault();
        return direction == null ? null : GetDimensionLine(direction);
    }

    /// <summary>
    /// The directions out of the box toward the sides the location names: left along the width
    /// line, right against it, top and above up the height line, bottom and below down it, end
    /// along the length line and start against it; a location on both sides gives both.
    /// </summary>
    public IEnumerable<XYZ> GetSearchingDirections(Location location)
    {
        XYZ left = WidthCurve?.Direction, up = HeightCurve?.Direction, end = LengthCurve?.Direction;
        var directions = location switch
        {
            Location.Left => new[] { left },
            Location.Right or Location.RightFull => new[] { left?.Negate() },
            Location.LeftAndRight => new[] { left, left?.Negate() },
            Location.Top or Location.Above => new[] { up },
            Location.Bottom or Location.Below => new[] { up?.Negate() },
            Location.TopAndBottom => new[] { up, up?.Negate() },
            Location.Start or Location.HostStart => new[] { end?.Negate() },
            Location.End or Location.HostEnd => new[] { end },
            Location.StartAndEnd => new[] { end?.Negate(), end },
            _ => new XYZ[0]
        };
        return directions.Where(d => d != null);
    }

    /// <summary>
    /// The side of the box a direction points to (left, right, top, bottom, start or end); null
    /// when it runs along none of the box's lines.
    /// </summary>
    public Location? GetLocationSearch(XYZ direction)
    {
        if (direction == null || direction.IsZeroLength())
        {
            return null;
        }
        XYZ unit = direction.Normalize();
        foreach (var side in new[] { Location.Left, Location.Right, Location.Top, Location.Bottom, Location.Start, Location.End })
        {
            if (GetSearchingDirections(side).Any(d => d.IsAlmostEqualTo(unit)))
            {
                return side;
            }
        }
        return null;
    }

    /// <summary>
    /// The plane of the side of the box that the line runs toward from its start: square to the
    /// box line the line runs most along, through that line's end on the line's side.
    /// </summary>
    public Plane GetSidePlane(Line line)
    {
        var axis = new[] { LengthCurve, WidthCurve, HeightCurve }
            .Where(l => l != null)
            .OrderByDescending(l => System.Math.Abs(l.Direction.DotProduct(line.Direction)))
            .First();
        XYZ normal = axis.Direction.DotProduct(line.Direction) >= 0 ? axis.Direction : axis.Direction.Negate();
        XYZ side = LineUtils.GetCenter(axis) + normal * (axis.Length / 2);
        return Plane.CreateByNormalAndOrigin(normal, Center + normal * normal.DotProduct(side - Center));
    }
}
