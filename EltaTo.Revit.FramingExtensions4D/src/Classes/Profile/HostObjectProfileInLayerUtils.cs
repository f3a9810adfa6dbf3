using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.CompoundStructureExtensions.Classes;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Profile
{
    /// <summary>
    /// The outline of a wall in one of its layers: the band the wall's location line sweeps from
    /// its base up to its height, moved to the middle of the layer, with the openings of the
    /// elements cut in the wall. A roof's outline is its top face moved down to the middle of the
    /// layer, its inner loops the openings.
    /// </summary>
    public static class HostObjectProfileInLayerUtils
    {
        private const double Tolerance = 1e-6;

        public static HostObjectProfileInLayer GetFrameHostsProfileInLayer(Wall wall, CompoundStructureLayerInfo layer)
        {
            return GetFrameHostsProfileInLayer(new FramingHost(wall), layer);
        }

        /// <summary>
        /// With frameLayersByCurrentLayerProfile the profile is taken in the layer as the host has
        /// it now, and the frame's offsets cut it: its ends move in by the left and right offsets,
        /// its bottom up and its top down by the bottom and top offsets. Null for a host that is no
        /// wall with a location curve or roof with a flat top face.
        /// </summary>
        public static HostObjectProfileInLayer GetFrameHostsProfileInLayer(FramingHost frameHost, CompoundStructureLayerInfo layer,
            bool frameLayersByCurrentLayerProfile = false, OffsetInfo offsets = null)
        {
            if (frameHost?.ParentHost is RoofBase roof)
            {
                return GetRoofProfileInLayer(frameHost, roof, layer, frameLayersByCurrentLayerProfile);
            }

            if (!(frameHost?.ParentHost is Wall wall) || !(wall.Location is LocationCurve location) || location.Curve == null)
            {
                return null;
            }

            var result = new HostObjectProfileInLayer(frameHost, layer, new CurveArray(), new CurveArray(), null);
            CompoundStructureLayerInfo profileLayer = frameLayersByCurrentLayerProfile ? result.GetCurrentLayer() : layer;
            Curve baseCurve = profileLayer?.CenterCurve ?? location.Curve;
            OffsetInfo cut = frameLayersByCurrentLayerProfile ? offsets ?? new OffsetInfo() : new OffsetInfo();
            double bottom = ((wall.Document.GetElement(wall.LevelId) as Level)?.Elevation ?? baseCurve.GetEndPoint(0).Z)
                            + GetLength(wall, BuiltInParameter.WALL_BASE_OFFSET) + cut.BottomOffset;
            double top = bottom - cut.BottomOffset + GetLength(wall, BuiltInParameter.WALL_USER_HEIGHT_PARAM) - cut.TopOffset;
            if (baseCurve is Line line)
            {
                XYZ direction = line.Direction;
                baseCurve = Line.CreateBound(line.GetEndPoint(0) + direction * cut.LeftOffset, line.GetEndPoint(1) - direction * cut.RightOffset);
            }

            if (top - bottom < Tolerance || baseCurve.ApproximateLength < Tolerance)
            {
                return null;
            }

            Curve bottomCurve = baseCurve.CreateTransformed(Transform.CreateTranslation(XYZ.BasisZ * (bottom - baseCurve.GetEndPoint(0).Z)));
            Curve topCurve = bottomCurve.CreateTransformed(Transform.CreateTranslation(XYZ.BasisZ * (top - bottom))).CreateReversed();
            var outline = new List<Curve>
            {
                bottomCurve,
                Line.CreateBound(bottomCurve.GetEndPoint(1), topCurve.GetEndPoint(0)),
                topCurve,
                Line.CreateBound(topCurve.GetEndPoint(1), bottomCurve.GetEndPoint(0))
            };
            result.ProfilePlane = FrameDatumPlane.GetCoreLayerDatumnPlane(wall, bottomCurve);
            outline.ForEach(x =>
            {
                result.Profile.Append(x);
                result.ProfileWithOpenings.Append(x);
            });
            foreach (Curve edge in GetOpenings(wall, result.ProfilePlane, bottom, top))
            {
                result.ProfileWithOpenings.Append(edge);
            }

            return result;
        }

        private static HostObjectProfileInLayer GetRoofProfileInLayer(FramingHost frameHost, RoofBase roof, CompoundStructureLayerInfo layer,
            bool frameLayersByCurrentLayerProfile)
        {
            var result = new HostObjectProfileInLayer(frameHost, layer, new CurveArray(), new CurveArray(), null);
            CompoundStructureLayerInfo profileLayer = frameLayersByCurrentLayerProfile ? result.GetCurrentLayer() : layer;
            PlanarFace top = RoofUtilities.GetTopOrBottomFaces(roof, true).Cast<Face>().OfType<PlanarFace>().FirstOrDefault();
            if (top == null || profileLayer?.Layer == null)
            {
                return null;
            }

            // The layers lie under the top face one after another, from the exterior.
            double depth = result.GetAllLayers(true).Where(x => x.LayerIndex < profileLayer.LayerIndex).Sum(x => x.Layer.Width)
                           + profileLayer.Layer.Width / 2;
            Transform down = Transform.CreateTranslation(-top.FaceNormal * depth);
            IList<CurveLoop> loops = top.GetEdgesAsCurveLoops();
            for (int i = 0; i < loops.Count; i++)
            {
                foreach (Curve edge in loops[i])
                {
                    Curve moved = edge.CreateTransformed(down);
                    if (i == 0)
                    {
                        result.Profile.Append(moved);
                    }

                    result.ProfileWithOpenings.Append(moved);
                }
            }

            result.ProfilePlane = new FrameDatumPlane(frameHost, Plane.CreateByNormalAndOrigin(top.FaceNormal, down.OfPoint(top.Origin)));
            return result;
        }

        /// <summary>
        /// The outline of each element cut in the wall, from its box, on the profile's plane and
        /// within the profile's height.
        /// </summary>
        private static IEnumerable<Curve> GetOpenings(Wall wall, FrameDatumPlane plane, double bottom, double top)
        {
            XYZ leftToRight = plane.LeftToRight;
            foreach (FamilyInstance insert in wall.Document.AllElements.OfType<FamilyInstance>().Where(x => x.Host?.Id == wall.Id))
            {
                BoundingBoxXYZ box = insert.get_BoundingBox(null);
                if (box == null)
                {
                    continue;
                }

                var corners = new[] { box.Min, box.Max, new XYZ(box.Min.X, box.Max.Y, box.Min.Z), new XYZ(box.Max.X, box.Min.Y, box.Max.Z) }
                    .Select(plane.PointProjectionOnPlane).ToList();
                double left = corners.Min(x => x.DotProduct(leftToRight));
                double right = corners.Max(x => x.DotProduct(leftToRight));
                double low = System.Math.Max(box.Min.Z, bottom);
                double high = System.Math.Min(box.Max.Z, top);
                if (right - left < Tolerance || high - low < Tolerance)
                {
                    continue;
                }

                XYZ origin = plane.PointProjectionOnPlane(XYZ.Zero);
                XYZ along = origin - leftToRight * origin.DotProduct(leftToRight);
                XYZ p0 = new XYZ((along + leftToRight * left).X, (along + leftToRight * left).Y, low);
                XYZ p1 = new XYZ((along + leftToRight * right).X, (along + leftToRight * right).Y, low);
                XYZ p2 = new XYZ(p1.X, p1.Y, high);
                XYZ p3 = new XYZ(p0.X, p0.Y, high);
                yield return Line.CreateBound(p0, p1);
                yield return Line.CreateBound(p1, p2);
                yield return Line.CreateBound(p2, p3);
                yield return Line.CreateBound(p3, p0);
            }
        }

        private static double GetLength(Element element, BuiltInParameter parameter)
        {
            Parameter value = element.get_Parameter(parameter);
            return value != null && value.HasValue ? value.AsDouble() : 0;
        }
    }
}
