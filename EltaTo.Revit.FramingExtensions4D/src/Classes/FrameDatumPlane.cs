using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace EltaTo.Revit.FramingExtensions4D.Classes
{
    /// <summary>
    /// The surface a frame is laid on: a plane with the frame's left-to-right and bottom-to-top
    /// directions, or, for a curved host, the upright cylinder through the host's arc
    /// (CurrentArc). Points and curves are pushed onto it along its normal, or radially onto a
    /// curved one.
    /// </summary>
    public class FrameDatumPlane
    {
        private const double Tolerance = 1e-9;

        // The radius of the host's location arc: offsets along a curved frame are measured on it.
        private readonly double _locationRadius;

        /// <summary>
        /// A flat datum on the given plane. Bottom to top is the frame's upward direction laid into
        /// the plane (the plane's own Y axis when that direction is the plane's normal).
        /// </summary>
        public FrameDatumPlane(FramingHost frameHost, Plane framePlane)
        {
            FrameHost = frameHost;
            FramePlane = framePlane;
            XYZ up = frameHost != null ? frameHost.Fv.BottomToTop : XYZ.BasisZ;
            XYZ inPlane = up - framePlane.Normal * up.DotProduct(framePlane.Normal);
            BottomToTop = inPlane.GetLength() > Tolerance ? inPlane.Normalize() : framePlane.YVec;
            LeftToRight = BottomToTop.CrossProduct(framePlane.Normal).Normalize();
        }

        private FrameDatumPlane(FramingHost frameHost, Plane framePlane, Arc currentArc, double locationRadius)
        {
            FrameHost = frameHost;
            FramePlane = framePlane;
            LeftToRight = framePlane.XVec;
            BottomToTop = framePlane.YVec;
            CurrentArc = currentArc;
            _locationRadius = locationRadius;
        }

        public FramingHost FrameHost { get; }

        public Plane FramePlane { get; }

        public XYZ Normal => FramePlane.Normal;

        public XYZ LeftToRight { get; }

        public XYZ BottomToTop { get; }

        /// <summary>The arc of a curved host; null for a flat datum.</summary>
        public Arc CurrentArc { get; }

        /// <summary>The upright datum through a wall's location line.</summary>
        public static FrameDatumPlane GetLocationCurveDatumnPlane(Wall wall)
        {
            return GetCurveDatumPlane(null, wall, LocationUtils.GetLocationCurveCurve(wall));
        }

        /// <summary>
        /// The upright datum through the host's location line; for a host without one (a floor, a
        /// roof) the plane of the frame's vectors through the middle of the host's extent.
        /// </summary>
        public static FrameDatumPlane GetLocationCurveDatumnPlane(FramingHost frameHost)
        {
            Element host = frameHost.GetParentHostOrMainElement();
            Curve location = LocationUtils.GetLocationCurveCurve(host);
            if (location != null)
            {
                return GetCurveDatumPlane(frameHost, host, location);
            }

            BoundingBoxXYZ box = host.get_BoundingBox(null);
            XYZ origin = box == null ? XYZ.Zero : (box.Min + box.Max) / 2;
            return new FrameDatumPlane(frameHost,
                Plane.CreateByOriginAndBasis(origin, frameHost.Fv.LeftToRight, frameHost.Fv.BottomToTop), null, 0);
        }

        /// <summary>The upright datum through the wall's core layer curve.</summary>
        public static FrameDatumPlane GetCoreLayerDatumnPlane(Wall wall, Curve coreLayerCurve)
        {
            return GetCurveDatumPlane(null, wall, coreLayerCurve);
        }

        private static FrameDatumPlane GetCurveDatumPlane(FramingHost frameHost, Element host, Curve curve)
        {
            XYZ start = curve.GetEndPoint(0);
            XYZ leftToRight = (curve.GetEndPoint(1) - start).Normalize();
            var plane = Plane.CreateByOriginAndBasis(start, leftToRight, XYZ.BasisZ);
            var locationArc = LocationUtils.GetLocationCurveCurve(host) as Arc;
            return new FrameDatumPlane(frameHost, plane, curve as Arc, locationArc?.Radius ?? 0);
        }

        public XYZ PointProjectionOnPlane(XYZ point)
        {
            if (point == null)
            {
                return null;
            }

            if (CurrentArc != null)
            {
                return ProjectOnArcSurface(point);
            }

            return point - Normal * Normal.DotProduct(point - FramePlane.Origin);
        }

        public XYZ PushPointsOnPlane(XYZ point)
        {
            return PointProjectionOnPlane(point);
        }

        /// <summary>
        /// The line between the line's ends put onto the datum (the points of the surface they
        /// project to); null for no line or where the ends meet.
        /// </summary>
        public Line LineProjectationOnPlane(Line line)
        {
            if (line == null)
            {
                return null;
            }

            var start = PointProjectionOnPlane(line.GetEndPoint(0));
            var end = PointProjectionOnPlane(line.GetEndPoint(1));
            return start.IsAlmostEqualTo(end) ? null : Line.CreateBound(start, end);
        }

        public List<XYZ> PushPointsOnPlane(List<XYZ> points)
        {
            return points?.Select(PointProjectionOnPlane).ToList();
        }

        /// <summary>
        /// The curve with its ends pushed onto the datum. On a curved datum a level curve becomes
        /// the arc of the surface between its pushed ends, unless followArc is off: a line then
        /// stays a line. Null when the pushed ends meet.
        /// </summary>
        public Curve PushCurveOnPlane(Curve curve, bool followArc = true)
        {
            if (curve == null)
            {
                return null;
            }

            if (!curve.IsBound && curve is Line unbound)
            {
                XYZ direction = unbound.Direction - FramePlane.Normal * unbound.Direction.DotProduct(FramePlane.Normal);
                if (direction.GetLength() < Tolerance)
                {
                    return null;
                }

                XYZ origin = unbound.Origin - FramePlane.Normal * FramePlane.Normal.DotProduct(unbound.Origin - FramePlane.Origin);
                return Line.CreateUnbound(origin, direction.Normalize());
            }

            XYZ p0 = PointProjectionOnPlane(curve.GetEndPoint(0));
            XYZ p1 = PointProjectionOnPlane(curve.GetEndPoint(1));
            if (p0.IsAlmostEqualTo(p1))
            {
                return null;
            }

            XYZ middle = null;
            if (curve is Arc)
            {
                middle = PointProjectionOnPlane(curve.Evaluate(0.5, true));
            }
            else if (CurrentArc != null && followArc && Math.Abs((p1 - p0).DotProduct(CurrentArc.Normal)) < 1e-6)
            {
                middle = ProjectOnArcSurface((p0 + p1) / 2);
            }

            if (middle != null)
            {
                try
                {
                    return Arc.Create(p0, p1, middle);
                }
                catch (Autodesk.Revit.Exceptions.ArgumentsInconsistentException)
                {
                    // The pushed points lie on one line.
                }
            }

            return Line.CreateBound(p0, p1);
        }

        /// <summary>
        /// The curve moved by the distance in the direction along the datum: on a flat datum along
        /// the direction laid into the plane, on a curved one turned about the arc's axis so that
        /// it keeps lying on the surface.
        /// </summary>
        public Curve GetCurvePushedAlongsideCurve(Curve curve, XYZ direction, double distance)
        {
            if (curve == null || direction == null)
            {
                return null;
            }

            if (CurrentArc == null)
            {
                XYZ inPlane = direction - Normal * direction.DotProduct(Normal);
                if (inPlane.GetLength() < Tolerance)
                {
                    return curve;
                }

                return curve.CreateTransformed(Transform.CreateTranslation(inPlane.Normalize() * distance));
            }

            XYZ tangent = GetArcTangent(curve.GetEndPoint(0));
            double sign = direction.DotProduct(tangent) < 0 ? -1 : 1;
            return curve.CreateTransformed(
                Transform.CreateRotationAtPoint(CurrentArc.Normal, sign * distance / CurrentArc.Radius, CurrentArc.Center));
        }

        /// <summary>
        /// The point moved by the distance in the direction and kept on the datum. With
        /// followSlope the whole distance is laid along the surface; without it the point is moved
        /// in the direction and then dropped onto the surface. On a curved datum with followArc
        /// the part of the move along the frame runs along the arc.
        /// </summary>
        public XYZ OffsetPointOnLayerSurface(XYZ point, XYZ direction, double distance, bool followSlope = true,
            bool followArc = true)
        {
            XYZ unit = direction.Normalize();
            if (CurrentArc != null && followArc)
            {
                XYZ onSurface = ProjectOnArcSurface(point);
                XYZ axis = CurrentArc.Normal;
                double along = unit.DotProduct(GetArcTangent(onSurface));
                double up = unit.DotProduct(axis);
                if (followSlope)
                {
                    double length = Math.Sqrt(along * along + up * up);
                    if (length < Tolerance)
                    {
                        return onSurface;
                    }

                    along /= length;
                    up /= length;
                }

                XYZ turned = Transform.CreateRotationAtPoint(axis, distance * along / CurrentArc.Radius, CurrentArc.Center)
                    .OfPoint(onSurface);
                return turned + axis * (distance * up);
            }

            if (followSlope)
            {
                XYZ inPlane = unit - Normal * unit.DotProduct(Normal);
                if (inPlane.GetLength() < Tolerance)
                {
                    return PointProjectionOnPlane(point);
                }

                return PointProjectionOnPlane(point) + inPlane.Normalize() * distance;
            }

            return PointProjectionOnPlane(point + unit * distance);
        }

        /// <summary>
        /// The frame's left-to-right direction at the point: the arc's tangent, pointing the way
        /// the frame runs, on a curved datum.
        /// </summary>
        public XYZ GetRotateVector(XYZ point)
        {
            if (CurrentArc == null)
            {
                return LeftToRight;
            }

            XYZ tangent = GetArcTangent(point);
            return tangent.DotProduct(LeftToRight) < 0 ? tangent.Negate() : tangent;
        }

        /// <summary>
        /// A distance measured along the host's location line as a distance on the datum surface:
        /// on a curved datum scaled by the ratio of the radii.
        /// </summary>
        public double GetDistanceOnSurface(double distance)
        {
            if (CurrentArc == null || _locationRadius < Tolerance)
            {
                return distance;
            }

            return distance * CurrentArc.Radius / _locationRadius;
        }

        public XYZ GetMiddlePoint(XYZ first, XYZ second, XYZ normal)
        {
            return RecalculateMiddlePointIfArc((first + second) / 2, normal);
        }

        /// <summary>
        /// On a curved datum the point moved along the normal onto the surface (the middle of a
        /// chord goes to the middle of its arc); on a flat one the point as it is.
        /// </summary>
        public XYZ RecalculateMiddlePointIfArc(XYZ point, XYZ normal)
        {
            if (CurrentArc == null || point == null)
            {
                return point;
            }

            var hits = LineCylinderParameters(point, normal.Normalize());
            if (hits.Count == 0)
            {
                return ProjectOnArcSurface(point);
            }

            double t = hits.OrderBy(Math.Abs).First();
            return point + normal.Normalize() * t;
        }

        /// <summary>
        /// Where the curve meets the datum (the point nearest the curve's ends when it meets it
        /// more than once). With extend the curve is taken as running on past its ends. Null when
        /// they do not meet.
        /// </summary>
        public XYZ CurvePlaneIntersection(Curve curve, bool extend)
        {
            if (curve == null)
            {
                return null;
            }

            var candidates = new List<XYZ>();
            if (curve is Line line)
            {
                XYZ start = line.IsBound ? line.GetEndPoint(0) : line.Origin;
                XYZ direction = line.Direction.Normalize();
                double length = line.IsBound ? line.Length : double.PositiveInfinity;
                IEnumerable<double> parameters;
                if (CurrentArc != null)
                {
                    parameters = LineCylinderParameters(start, direction);
                }
                else
                {
                    double denominator = Normal.DotProduct(direction);
                    parameters = Math.Abs(denominator) < Tolerance
                        ? Enumerable.Empty<double>()
                        : new[] { Normal.DotProduct(FramePlane.Origin - start) / denominator };
                }

                candidates.AddRange(parameters
                    .Where(t => extend || !line.IsBound || (t >= -1e-6 && t <= length + 1e-6))
                    .Select(t => start + direction * t));
            }
            else if (curve is Arc arc)
            {
                candidates.AddRange((CurrentArc != null ? CircleCylinderPoints(arc) : CirclePlanePoints(arc))
                    .Where(p => extend || arc.Distance(p) < 1e-6));
            }

            if (candidates.Count == 0)
            {
                return null;
            }

            if (!curve.IsBound)
            {
                return candidates.First();
            }

            XYZ end0 = curve.GetEndPoint(0);
            XYZ end1 = curve.GetEndPoint(1);
            return candidates.OrderBy(p => Math.Min(p.DistanceTo(end0), p.DistanceTo(end1))).First();
        }

        private XYZ ProjectOnArcSurface(XYZ point)
        {
            XYZ axis = CurrentArc.Normal;
            XYZ axisPoint = CurrentArc.Center + axis * axis.DotProduct(point - CurrentArc.Center);
            XYZ radial = point - axisPoint;
            if (radial.GetLength() < Tolerance)
            {
                return point;
            }

            return axisPoint + radial.Normalize() * CurrentArc.Radius;
        }

        // The direction of the arc's turning (counter-clockwise about its normal) at the point.
        private XYZ GetArcTangent(XYZ point)
        {
            XYZ axis = CurrentArc.Normal;
            XYZ radial = point - CurrentArc.Center;
            radial -= axis * axis.DotProduct(radial);
            return axis.CrossProduct(radial).Normalize();
        }

        // Parameters t at which start + direction * t lies on the cylinder of the current arc.
        private List<double> LineCylinderParameters(XYZ start, XYZ direction)
        {
            XYZ axis = CurrentArc.Normal;
            XYZ offset = start - CurrentArc.Center;
            offset -= axis * axis.DotProduct(offset);
            XYZ across = direction - axis * axis.DotProduct(direction);
            double a = across.DotProduct(across);
            double b = 2 * offset.DotProduct(across);
            double c = offset.DotProduct(offset) - CurrentArc.Radius * CurrentArc.Radius;
            if (a < Tolerance)
            {
                return new List<double>();
            }

            double discriminant = b * b - 4 * a * c;
            if (discriminant < 0)
            {
                return new List<double>();
            }

            double root = Math.Sqrt(discriminant);
            return new List<double> { (-b - root) / (2 * a), (-b + root) / (2 * a) };
        }

        // Points of the arc's whole circle on the flat datum.
        private IEnumerable<XYZ> CirclePlanePoints(Arc arc)
        {
            double k = Normal.DotProduct(arc.Center - FramePlane.Origin);
            double a = arc.Radius * Normal.DotProduct(arc.XDirection);
            double b = arc.Radius * Normal.DotProduct(arc.YDirection);
            double r = Math.Sqrt(a * a + b * b);
            if (r < Tolerance || Math.Abs(k) > r)
            {
                yield break;
            }

            double phi = Math.Atan2(b, a);
            double delta = Math.Acos(Math.Max(-1, Math.Min(1, -k / r)));
            foreach (double angle in new[] { phi - delta, phi + delta })
            {
                yield return arc.Center + (arc.XDirection * Math.Cos(angle) + arc.YDirection * Math.Sin(angle)) * arc.Radius;
            }
        }

        // Points of the arc's whole circle on the curved datum, for a circle across the datum's
        // axis.
        private IEnumerable<XYZ> CircleCylinderPoints(Arc arc)
        {
            XYZ axis = CurrentArc.Normal;
            XYZ center = CurrentArc.Center + axis * axis.DotProduct(arc.Center - CurrentArc.Center);
            XYZ between = center - arc.Center;
            double d = between.GetLength();
            double r1 = arc.Radius;
            double r2 = CurrentArc.Radius;
            if (d < Tolerance || d > r1 + r2 || d < Math.Abs(r1 - r2))
            {
                yield break;
            }

            double along = (d * d + r1 * r1 - r2 * r2) / (2 * d);
            double height = Math.Sqrt(Math.Max(0, r1 * r1 - along * along));
            XYZ unit = between / d;
            XYZ side = axis.CrossProduct(unit).Normalize();
            XYZ foot = arc.Center + unit * along;
            yield return foot + side * height;
            yield return foot - side * height;
        }
    }
}
