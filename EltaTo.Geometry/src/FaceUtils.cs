using System.Collections.Generic;
using EltaTo.Geometry.Extensions;
using Autodesk.Revit.DB;

namespace EltaTo.Geometry
{
    public static class FaceUtils
    {
        /// <summary>
        /// End points of all the face's edges, each once.
        /// </summary>
        public static List<XYZ> GetPointsOfFaceEadges(Face f)
        {
            return f.GetEdges().GetPoints().GetDistinctPoints();
        }

        /// <summary>
        /// The direction along line that leads from point into the face: a step of
        /// shortCurveTolerance that way still lands on the face. Null when neither way does.
        /// </summary>
        public static XYZ GetVectorToFaceInsideFromPointAndLine(XYZ point, Line line, Face f, double shortCurveTolerance)
        {
            var direction = line.Direction.Normalize();

            foreach (var d in new[] { direction, direction.Negate() })
            {
                var step = point + d * shortCurveTolerance;
                var projected = f.Project(step);

                if (projected != null && projected.XYZPoint.DistanceTo(step) < shortCurveTolerance / 2)
                    return d;
            }

            return null;
        }

        /// <summary>
        /// Every face of every solid the element's geometry holds, instance geometry included,
        /// in model coordinates. An element without geometry gives an empty list.
        /// </summary>
        public static List<Face> GetFacesAll(Element element)
        {
            var faces = new List<Face>();
            AddFaces(element.get_Geometry(new Options()), faces);
            return faces;
        }

        /// <summary>
        /// Every face of every solid of the element's geometry (with references when asked). With
        /// useGeometryInstance the faces of an instance's geometry are taken in the symbol's own
        /// coordinates and transform is the instance's placement; otherwise all faces are in model
        /// coordinates and transform is the identity.
        /// </summary>
        public static List<Face> GetFacesAll(Element element, out Transform transform, bool useGeometryInstance, bool computeReferences)
        {
            transform = Transform.Identity;
            var faces = new List<Face>();
            var geometry = element.get_Geometry(new Options { ComputeReferences = computeReferences });
            if (geometry == null)
                return faces;

            foreach (GeometryObject geometryObject in geometry)
            {
                if (useGeometryInstance && geometryObject is GeometryInstance instance)
                {
                    transform = instance.Transform;
                    AddFaces(instance.GetSymbolGeometry(), faces);
                }
                else
                {
                    AddFaces(geometryObject, faces);
                }
            }

            return faces;
        }

        private static void AddFaces(GeometryElement geometry, List<Face> faces)
        {
            if (geometry == null)
                return;

            foreach (GeometryObject geometryObject in geometry)
                AddFaces(geometryObject, faces);
        }

        private static void AddFaces(GeometryObject geometryObject, List<Face> faces)
        {
            if (geometryObject is Solid solid)
            {
                foreach (Face face in solid.Faces)
                    faces.Add(face);
            }
            else if (geometryObject is GeometryInstance instance)
            {
                AddFaces(instance.GetInstanceGeometry(), faces);
            }
        }

        /// <summary>
        /// The face's normal (a planar face's own, otherwise at the middle of its parameters).
        /// </summary>
        public static XYZ GetNormal(Face f)
        {
            return f.GetNormal();
        }

        /// <summary>
        /// All edges of all the face's loops.
        /// </summary>
        public static List<Edge> GetEdges(Face f)
        {
            return f.GetEdges();
        }

        /// <summary>
        /// The middle of the face's edge points; null for a face without edges.
        /// </summary>
        public static XYZ GetFaceCenter(Face f)
        {
            return f.GetFaceCenter(null);
        }

        /// <summary>
        /// The face the reference points to, with the transform of the instance it belongs to
        /// (identity for other elements); null when the reference is not to a face.
        /// </summary>
        public static FaceAndTransfom GetFaceFromReference(Reference reference, Document doc)
        {
            Element element = reference == null ? null : doc.GetElement(reference);
            if (!(element?.GetGeometryObjectFromReference(reference) is Face face))
                return null;
            return new FaceAndTransfom(face, (element as Instance)?.GetTransform() ?? Transform.Identity);
        }

        /// <summary>
        /// The face's normal turned by its transform.
        /// </summary>
        public static XYZ GetNormal(FaceAndTransfom faceAndTransform)
        {
            return faceAndTransform.T.OfVector(faceAndTransform.Face.GetNormal());
        }
    }
}
