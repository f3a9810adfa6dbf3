using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Revit.InsertExtensions.Model.Hosts;
using Autodesk.Revit.DB;
using EltaTo.Revit.InsertExtensions.Intersections.Validators;
using Location = EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace EltaTo.Revit.InsertExtensions.Model.Base;

/// <summary>
/// A line-based element that details are placed on, measured as a box along its location line:
/// its length, its width across the line (horizontal) and its height.
/// </summary>
public class ElementHost : ElementHostBase
{
    private const double Tolerance = 1e-5;
    private readonly double _bottom;
    private readonly double _top;

    protected ElementHost(Element element, Line locationLine, BoundingBoxXYZ box)
    {
        Element = new ElementOrLinkedElement(element, element.Document);
        LengthCurve = locationLine;
        _bottom = box.Min.Z;
        _top = box.Max.Z;

        XYZ center = LineUtils.GetCenter(locationLine);
        XYZ across = XYZ.BasisZ.CrossProduct(locationLine.Direction);
        double width = 0;
        if (!across.IsZeroLength())
        {
            across = across.Normalize();
            // The width is the box's extent across the line, measured over its plan corners.
            double min = double.MaxValue, max = double.MinValue;
            foreach (XYZ corner in new[] { box.Min, box.Max, new XYZ(box.Min.X, box.Max.Y, 0), new XYZ(box.Max.X, box.Min.Y, 0) })
            {
                double at = across.DotProduct(new XYZ(corner.X - center.X, corner.Y - center.Y, 0));
                min = System.Math.Min(min, at);
                max = System.Math.Max(max, at);
            }
            width = max - min;
        }
        if (width > Tolerance)
        {
            WidthCurve = Line.CreateBound(center - across * (width / 2), center + across * (width / 2));
        }
        if (_top - _bottom > Tolerance)
        {
            HeightCurve = Line.CreateBound(new XYZ(center.X, center.Y, _bottom), new XYZ(center.X, center.Y, _top));
        }
    }

    public ElementOrLinkedElement Element { get; }

    /// <summary>
    /// The faces that take details are searched from inside the host outward: the host is a duct,
    /// pipe or other MEP curve.
    /// </summary>
    public bool IsFacesInsideHost => Element.Instance is MEPCurve;

    /// <summary>
    /// True when a detail's voids can cut the host.
    /// </summary>
    public bool CanBeCut => InstanceVoidCutUtils.CanBeCutWithVoid(Element.Instance);

    public bool IsFacingFlipped()
    {
        return Element.Instance is FamilyInstance { FacingFlipped: true };
    }

    public bool IsHandFlipped()
    {
        return Element.Instance is FamilyInstance { HandFlipped: true };
    }

    /// <summary>
    /// True when the host has a length, a width and a height.
    /// </summary>
    public bool HasMeasures => LengthCurve != null && WidthCurve != null && HeightCurve != null;

    /// <summary>
    /// The host of an element placed along a straight line, a column's or a beam's own kind of
    /// host for structural columns and framing; null for any other element.
    /// </summary>
    public static ElementHost GetObjectHost(Element element)
    {
        return GetObjectHost(element, true, true);
    }

    /// <summary>
    /// The host of an element placed along a straight line; structural columns get a column's
    /// host only with asColumn, structural framing a beam's host only with asFraming.
    /// </summary>
    public static ElementHost GetObjectHost(Element element, bool asColumn, bool asFraming)
    {
        if (element?.Location is LocationCurve { Curve: Line line } && line.IsBound)
        {
            BoundingBoxXYZ box = element.get_BoundingBox(null);
            if (box != null)
            {
                switch ((BuiltInCategory?)element.Category?.Id.IntegerValue)
                {
                    case BuiltInCategory.OST_StructuralColumns when asColumn:
                        return new StrColumnHost(element, line, box);
                    case BuiltInCategory.OST_StructuralFraming when asFraming:
                        return new StructuralFramingHost(element, line, box);
                    default:
                        return element is FabricationPart ? new FabricationMepHost(element, line, box)
                            : element is MEPCurve ? new MepHost(element, line, box)
                            : new ElementHost(element, line, box);
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The faces of the element's solids; those of a linked element are placed by its link.
    /// </summary>
    public override List<FaceAndTransfom> AllFaces =>
        Element.Instance.GetElementSolids()
            .SelectMany(s => s.Faces.Cast<Face>())
            .Select(f => new FaceAndTransfom(f, Element.LinkedInstance?.Transform ?? Transform.Identity))
            .ToList();

    /// <summary>
    /// The direction a face-based detail is given along the face it is placed on: along the
    /// host's length, or on its end faces (searched along the length) across it, or up it when
    /// it has no width; on the end faces of an upright host, which has no line across it, the
    /// project's X (its Y when searching along X).
    /// </summary>
    public XYZ GetReferenceDirection(XYZ faceSearchingDirection, Location location, IPlaceOnHostSideValidator placeOnHostSideValidator, bool reverseBeam)
    {
        XYZ searching = faceSearchingDirection.Normalize();
        return GetDefiningLines()
            .Select(l => l.Direction)
            .FirstOrDefault(d => d.CrossProduct(searching).GetLength() > Tolerance)
            ?? (XYZ.BasisX.CrossProduct(searching).GetLength() > Tolerance ? XYZ.BasisX : XYZ.BasisY);
    }

    /// <summary>
    /// The document the host is worked on from.
    /// </summary>
    public Document CurrentProjectDocument => Element.CurrentProjectDocument;

    /// <summary>
    /// The placed elements of the category, other than the host, whose boxes come within the
    /// distance of the host's box.
    /// </summary>
    public IEnumerable<Element> GetAroundElements(BuiltInCategory category, double distance)
    {
        BoundingBoxXYZ box = Element.Instance.get_BoundingBox(null);
        var near = new Outline(box.Min - new XYZ(distance, distance, distance), box.Max + new XYZ(distance, distance, distance));
        return new FilteredElementCollector(Element.Instance.Document)
            .OfCategory(category)
            .WhereElementIsNotElementType()
            .WherePasses(new BoundingBoxIntersectsFilter(near))
            .Where(e => e.Id != Element.Instance.Id)
            .ToList();
    }

    public Line GetLocationLine()
    {
        return LengthCurve;
    }

    public XYZ GetLocationLineDirection()
    {
        return LengthCurve.Direction;
    }

    /// <summary>
    /// True when the point lies in the host's box: along its length, within half its width of
    /// the location line and between its bottom and top (all within 1e-5 feet).
    /// </summary>
    public bool IsPointInsideHost(XYZ point)
    {
        XYZ start = LengthCurve.GetEndPoint(0);
        double along = LengthCurve.Direction.DotProduct(point - start);
        if (along < -Tolerance || along > LengthCurve.Length + Tolerance || point.Z < _bottom - Tolerance || point.Z > _top + Tolerance)
        {
            return false;
        }
        double halfWidth = WidthCurve == null ? 0 : WidthCurve.Length / 2;
        XYZ offset = point - (start + LengthCurve.Direction * along);
        return new XYZ(offset.X, offset.Y, 0).GetLength() <= halfWidth + Tolerance;
    }
}
