using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.InsertExtensions.Common.ExtensionMethods;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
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
    /// The length of the host along its length line.
    /// </summary>
    public double Length => LengthCurve.Length;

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

    /// <summary>
    /// The faces of the host, each with the transform that places it in the model.
    /// </summary>
    public abstract List<FaceAndTransfom> AllFaces { get; }

    /// <summary>
    /// The directions toward the faces the location names; with topByProject top and bottom are
    /// the project's up and down instead of along the host's height line.
    /// </summary>
    public IEnumerable<XYZ> GetFaceSearchingDirections(Location location, bool topByProject)
    {
        var directions = GetSearchingDirections(location);
        if (!topByProject || HeightCurve == null)
        {
            return directions;
        }
        XYZ up = HeightCurve.Direction;
        return directions.Select(d => d.IsAlmostEqualTo(up) ? XYZ.BasisZ : d.IsAlmostEqualTo(up.Negate()) ? XYZ.BasisZ.Negate() : d);
    }

    /// <summary>
    /// A reversed beam's rule takes top and bottom by the project.
    /// </summary>
    public IEnumerable<XYZ> GetFaceSearchingDirections(Location location, SDRule rule)
    {
        return GetFaceSearchingDirections(location, rule.DetailSettings.ReverseBeam);
    }

    /// <summary>
    /// The project's axis a beam location names: X for its length, Y for its side, Z for its
    /// height; null for any other location.
    /// </summary>
    public XYZ GetDirectionByProject(Location location)
    {
        return location switch
        {
            Location.BeamLengthX => XYZ.BasisX,
            Location.BeamSideY => XYZ.BasisY,
            Location.BeamHeightZ => XYZ.BasisZ,
            _ => null
        };
    }

    /// <summary>
    /// The length, width and height lines the host has.
    /// </summary>
    public IEnumerable<Line> GetDefiningLines()
    {
        return new[] { LengthCurve, WidthCurve, HeightCurve }.Where(l => l != null);
    }

    /// <summary>
    /// A line through the point along the direction, reaching as far as the box measures both
    /// ways, so that it crosses every face of the host on that line.
    /// </summary>
    public Line GetFaceSearchingLine(XYZ point, XYZ direction)
    {
        double reach = GetDefiningLines().Sum(l => l.Length);
        XYZ unit = direction.Normalize();
        return Line.CreateBound(point - unit * reach, point + unit * reach);
    }

    /// <summary>
    /// A face searching line through the point for each direction.
    /// </summary>
    public IEnumerable<Line> GetFaceSearchingLines(XYZ point, IEnumerable<XYZ> directions)
    {
        return directions.Select(d => GetFaceSearchingLine(point, d));
    }

    /// <summary>
    /// The line moved onto the side of the box that the direction points to.
    /// </summary>
    public Line GetSideLine(XYZ direction, Line line)
    {
        return GetSidePlane(Line.CreateBound(Center, Center + direction.Normalize())).LineProjectationOnPlane(line);
    }

    /// <summary>
    /// The host's face the line lies on whose normal runs along the direction (either way); null
    /// when there is none.
    /// </summary>
    public FaceAndTransfom GetFaceOnLine(Line line, XYZ direction)
    {
        return AllFaces.FirstOrDefault(f => f.GetNormal().IsParallel(direction) && f.Intersect(line) == SetComparisonResult.Subset);
    }

    /// <summary>
    /// The single side a face searching direction points to; top or bottom by the project's
    /// up and down with topByProject; else the searching direction given.
    /// </summary>
    public Location? GetSingleLocationFormDoubleLocationAndSearchingDirection(XYZ faceSearchingDirection, bool topByProject, Location? searchingDirection)
    {
        if (topByProject && faceSearchingDirection.Normalize().IsAlmostEqualTo(XYZ.BasisZ))
        {
            return Location.Top;
        }
        if (topByProject && faceSearchingDirection.Normalize().IsAlmostEqualTo(XYZ.BasisZ.Negate()))
        {
            return Location.Bottom;
        }
        return GetLocationSearch(faceSearchingDirection) ?? searchingDirection;
    }

    /// <summary>
    /// Of the host's faces the line crosses, the one crossed farthest along the line, and the
    /// point where it is crossed; null (and no point) when the line crosses none.
    /// </summary>
    public FaceAndTransfom GetFarestFace(Line faceSearchingLine, out XYZ point)
    {
        point = null;
        FaceAndTransfom farest = null;
        double farestAt = double.MinValue;
        XYZ start = faceSearchingLine.GetEndPoint(0);
        foreach (var face in AllFaces)
        {
            Transform toFace = face.T?.Inverse ?? Transform.Identity;
            Line local = (Line)faceSearchingLine.CreateTransformed(toFace);
            if (face.Face.Intersect(local, out IntersectionResultArray results) != SetComparisonResult.Overlap)
            {
                continue;
            }
            foreach (IntersectionResult result in results)
            {
                XYZ hit = face.T == null ? result.XYZPoint : face.T.OfPoint(result.XYZPoint);
                double at = faceSearchingLine.Direction.DotProduct(hit - start);
                if (at > farestAt)
                {
                    farestAt = at;
                    farest = face;
                    point = hit;
                }
            }
        }
        return farest;
    }
}
