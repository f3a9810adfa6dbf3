using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace EltaTo.Geometry
{
    /// <summary>
    /// A face with the transform that places it in the model.
    /// </summary>
    public class FaceAndTransfom
    {
        public FaceAndTransfom(Face face, Transform t)
        {
            Face = face;
            T = t;
        }

        public Face Face { get; }

        public Transform T { get; }

        /// <summary>
        /// A point of the face in the model: a planar face's origin, else the face's point at the
        /// low corner of its parameter box.
        /// </summary>
        public XYZ GetOrigin()
        {
            XYZ origin = Face is PlanarFace planar ? planar.Origin : Face.Evaluate(Face.GetBoundingBox().Min);
            return ToModel.OfPoint(origin);
        }

        /// <summary>
        /// How the model line meets the face (taken where the transform places it).
        /// </summary>
        public SetComparisonResult Intersect(Line line)
        {
            return Face.Intersect(line.CreateTransformed(ToModel.Inverse));
        }

        /// <summary>
        /// The model points the line shares with the face: where it crosses it, or its ends when
        /// it lies on it; empty when they do not meet.
        /// </summary>
        public List<XYZ> GetIntersections(Line line)
        {
            List<XYZ> points = new List<XYZ>();
            SetComparisonResult result = Face.Intersect(line.CreateTransformed(ToModel.Inverse), out IntersectionResultArray results);
            if (result == SetComparisonResult.Subset)
            {
                points.Add(line.GetEndPoint(0));
                points.Add(line.GetEndPoint(1));
            }
            else if (result == SetComparisonResult.Overlap)
            {
                foreach (IntersectionResult hit in results)
                {
                    points.Add(ToModel.OfPoint(hit.XYZPoint));
                }
            }
            return points;
        }

        /// <summary>
        /// The face's normal where the transform places the face in the model.
        /// </summary>
        public XYZ GetNormal()
        {
            return ToModel.OfVector(FaceUtils.GetNormal(Face));
        }

        private Transform ToModel => T ?? Transform.Identity;
    }
}
