using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    public static class HostObjectUtilities
    {
        /// <summary>
        /// A floor or roof whose top is broken into several faces takes its direction from its
        /// single bottom face instead, unless this is switched off.
        /// </summary>
        public static bool Is_BottomFaceAllowedInVectorCalculations { get; set; } = true;

        /// <summary>
        /// References to the host's faces of the layer, in the order the host gives them
        /// (layers from exterior to interior).
        /// </summary>
        public static IList<Reference> GetFaceReferences(HostObject ho, LayerType layerType)
        {
            switch (layerType)
            {
                case LayerType.Top: return HostObjectUtils.GetTopFaces(ho);
                case LayerType.Bottom: return HostObjectUtils.GetBottomFaces(ho);
                case LayerType.Exterior: return HostObjectUtils.GetSideFaces(ho, ShellLayerType.Exterior);
                default: return HostObjectUtils.GetSideFaces(ho, ShellLayerType.Interior);
            }
        }

        /// <summary>
        /// True for a host that carries load: one marked structural.
        /// </summary>
        public static bool IsBearing(HostObject host)
        {
            return host?.get_Parameter(BuiltInParameter.WALL_STRUCTURAL_SIGNIFICANT)?.AsInteger() == 1;
        }

        /// <summary>
        /// The type of the host (a wall, floor or roof type); null when it has none.
        /// </summary>
        public static HostObjAttributes GetHostObjectType(this Element host)
        {
            return host?.Document?.GetElement(host.GetTypeId()) as HostObjAttributes;
        }

        /// <summary>
        /// True for a wall type whose function is interior; false for any other type.
        /// </summary>
        public static bool IsInteriorWallType(HostObjAttributes hostType)
        {
            return hostType is WallType wallType && wallType.Function == WallFunction.Interior;
        }

        /// <summary>
        /// The host bears load: a wall or floor marked structural.
        /// </summary>
        public static bool IsStructural(this HostObject host)
        {
            switch (host)
            {
                case Wall wall: return wall.GetParameterValueAsBooleanNotNullable(BuiltInParameter.WALL_STRUCTURAL_SIGNIFICANT);
                case Floor floor: return floor.GetParameterValueAsBooleanNotNullable(BuiltInParameter.FLOOR_PARAM_IS_STRUCTURAL);
                default: return false;
            }
        }

        /// <summary>
        /// The face the host's openings are seen in: a wall's exterior side, the top of other
        /// hosts; null when the host gives none.
        /// </summary>
        public static Face GetFaceForOpeningAnalysis(this HostObject host)
        {
            IList<Reference> references = host is Wall
                ? HostObjectUtils.GetSideFaces(host, ShellLayerType.Exterior)
                : HostObjectUtils.GetTopFaces(host);
            Reference reference = references?.FirstOrDefault();
            return reference == null ? null : host.GetGeometryObjectFromReference(reference) as Face;
        }

        /// <summary>
        /// The point a host is placed by: the start of its location line, its location point, or
        /// else the lowest corner of its box; null when it has none of them.
        /// </summary>
        public static XYZ GetHostObjectOrigin(this HostObject host)
        {
            switch (host?.Location)
            {
                case LocationCurve curve when curve.Curve != null:
                    return curve.Curve.GetEndPoint(0);
                case LocationPoint point:
                    return point.Point;
                default:
                    return host?.get_BoundingBox(null)?.Min;
            }
        }

        /// <summary>
        /// A curtain wall, or the type of one.
        /// </summary>
        public static bool IsCurtainWall(Element hostOrType)
        {
            var wallType = hostOrType as WallType ?? (hostOrType as Wall)?.WallType;
            return wallType != null && wallType.Kind == WallKind.Curtain;
        }

        /// <summary>
        /// The direction up the host: up for a host with a location line (a wall); up the slope
        /// of the face a floor or roof is framed on; for a flat one, across its longer side.
        /// </summary>
        public static XYZ GetHostObjectBottomToTopVector(HostObject host)
        {
            if (host.Location is LocationCurve)
            {
                return XYZ.BasisZ;
            }

            PlanarFace face = GetFaceForVectors(host);
            if (face != null && !face.FaceNormal.CrossProduct(XYZ.BasisZ).IsZeroLength())
            {
                XYZ normal = face.FaceNormal;
                return (XYZ.BasisZ - normal * normal.DotProduct(XYZ.BasisZ)).Normalize();
            }

            BoundingBoxXYZ box = host.get_BoundingBox(null);
            bool alongX = box == null || box.Max.X - box.Min.X >= box.Max.Y - box.Min.Y;
            return XYZ.BasisZ.CrossProduct(alongX ? XYZ.BasisX : XYZ.BasisY);
        }

        /// <summary>
        /// A floor whose top was shape edited into several faces while its single bottom face
        /// stays level, so that it is framed flat along its bottom.
        /// </summary>
        public static bool IsSlabShapeEditedAndFrameHorizontally(HostObject host)
        {
            if (!(host is Floor) || HostObjectUtils.GetTopFaces(host).Count < 2 || !Is_BottomFaceAllowedInVectorCalculations)
            {
                return false;
            }

            IList<Reference> bottom = HostObjectUtils.GetBottomFaces(host);
            return bottom.Count == 1 && host.GetGeometryObjectFromReference(bottom[0]) is PlanarFace face
                && face.FaceNormal.CrossProduct(XYZ.BasisZ).IsZeroLength();
        }

        /// <summary>
        /// The face a floor or roof takes its direction from: its largest top face, or its single
        /// bottom face where the top has several and that is allowed.
        /// </summary>
        private static PlanarFace GetFaceForVectors(HostObject host)
        {
            IList<Reference> references = HostObjectUtils.GetTopFaces(host);
            IList<Reference> bottom = HostObjectUtils.GetBottomFaces(host);
            if (references.Count > 1 && Is_BottomFaceAllowedInVectorCalculations && bottom.Count == 1)
            {
                references = bottom;
            }

            return references.Select(r => host.GetGeometryObjectFromReference(r)).OfType<PlanarFace>()
                .OrderByDescending(f => f.Area).FirstOrDefault();
        }
    }
}
