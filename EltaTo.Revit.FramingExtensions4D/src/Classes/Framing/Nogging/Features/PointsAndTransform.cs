/*
 * Holds model points together with the curve and frame vectors they belong to, and compares two
 * such sets in the frame of the first. IsIntersecting and GetDistance map the points of both
 * instances with a transform built from this instance's LeftToRight and BottomToTop. Each set is
 * wrapped in an axis-aligned Outline, and the smallest gap between their Y bounds is measured.
 * Both methods overwrite the Outline property of both instances.
 */
using System.Collections.Generic;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Features
{
    public class PointsAndTransform
    {
        public List<XYZ> Points { get; set; }

        public Transform T { get; set; }

        public FrameVectorBase FvInModel { get; set; }

        /// <summary>
        /// Null until IsIntersecting or GetDistance assigns it.
        /// </summary>
        public Outline Outline { get; set; }

        public Curve Curve { get; set; }

        public PointsAndTransform(List<XYZ> points, Curve curve, FrameVectorBase fvInModel)
        {
            Points = points;
            FvInModel = fvInModel;
            Curve = curve;
        }
        
        public Transform GetTransform()
        {
            return TransformUtils.GetTransformToXYPlane(FvInModel.LeftToRight, FvInModel.BottomToTop);
        }

        public List<XYZ> GetTransformedPoints(Transform t)
        {
            return Points.Select(t.OfPoint)
                        .ToList();
        }

        /// <summary>
        ///     Проверяет пересекается ли 2 тачки после преобразования координат.
        /// </summary>
        /// <param name="other"></param>
        /// <param name="distance">Вернет минимальное расстояние</param>
        public bool IsIntersecting(PointsAndTransform other, out double distance)
        {
            // The other box is mapped with this instance's transform, so both outlines share one
            // frame.
            var t = GetTransform();
            var pts = GetTransformedPoints(t);
            Outline = new Outline(pts.GetXYZMinFromMany(),
                                  pts.GetXYZMaxFromMany());
            pts = other.GetTransformedPoints(t);

            other.Outline = new Outline(pts.GetXYZMinFromMany(),
                                        pts.GetXYZMaxFromMany());

            // The negative tolerance means boxes that only touch are not counted as intersecting.
            var intersects = Outline.Intersects(other.Outline, -1e-5);

            // Only Y bounds are compared. Example: this spans Y 0..0.1 and the other 0.3..0.35,
            // giving min(0.3, 0.35, 0.2, 0.25) = 0.2.
            distance = DoubleUtilities.GetMin(Math.Abs(Outline.MinimumPoint.Y - other.Outline.MinimumPoint.Y),
                               Math.Abs(Outline.MinimumPoint.Y - other.Outline.MaximumPoint.Y),
                               Math.Abs(Outline.MaximumPoint.Y - other.Outline.MinimumPoint.Y),
                               Math.Abs(Outline.MaximumPoint.Y - other.Outline.MaximumPoint.Y)
                              );

            return intersects;
        }
        /// <summary>
        /// Gives the same Y-bound distance as IsIntersecting and also overwrites both Outline
        /// properties.
        /// </summary>
        public double GetDistance(PointsAndTransform other)
        {
            var t = GetTransform();
            var pts = GetTransformedPoints(t);

            Outline = new Outline(pts.ToArray().GetXYZMinFromMany(),
                                  pts.ToArray().GetXYZMaxFromMany());
            pts = other.GetTransformedPoints(t);

            other.Outline = new Outline(pts.ToArray().GetXYZMinFromMany(),
                                        pts.ToArray().GetXYZMaxFromMany());

            Outline.Intersects(other.Outline, 0D);

            return DoubleUtilities.GetMin(Math.Abs(Outline.MinimumPoint.Y - other.Outline.MinimumPoint.Y),
                               Math.Abs(Outline.MinimumPoint.Y - other.Outline.MaximumPoint.Y),
                               Math.Abs(Outline.MaximumPoint.Y - other.Outline.MinimumPoint.Y),
                               Math.Abs(Outline.MaximumPoint.Y - other.Outline.MaximumPoint.Y)
                              );
        }
    }
}
