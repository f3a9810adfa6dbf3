using Autodesk.Revit.DB;

namespace EltaTo.Geometry
{
    /// <summary>
    /// Shows curves, lines and boxes in the model as model lines, to see where shapes lie.
    /// </summary>
    public static class ModelDrawUtils
    {
        /// <summary>
        /// A model curve along the curve, on a sketch plane through it (a line's plane holds the
        /// line and the vertical, or the X axis for a vertical line).
        /// </summary>
        public static ModelCurve DrawCurve(this Document doc, Curve curve)
        {
            Plane plane;
            if (curve is Line line)
            {
                XYZ direction = line.Direction.Normalize();
                XYZ normal = direction.CrossProduct(XYZ.BasisZ);
                if (normal.IsZeroLength())
                {
                    normal = direction.CrossProduct(XYZ.BasisX);
                }
                plane = Plane.CreateByNormalAndOrigin(normal.Normalize(), line.GetEndPoint(0));
            }
            else
            {
                plane = Plane.CreateByThreePoints(curve.GetEndPoint(0), curve.Evaluate(0.5, true), curve.GetEndPoint(1));
            }
            return doc.Create.NewModelCurve(curve, SketchPlane.Create(doc, plane));
        }

        /// <summary>
        /// A model line between the two points.
        /// </summary>
        public static ModelCurve DrawLine(this Document doc, XYZ start, XYZ end)
        {
            return doc.DrawCurve(Line.CreateBound(start, end));
        }

        /// <summary>
        /// The twelve edges of the box as model lines.
        /// </summary>
        public static void DrawBoundingBox(this Document doc, BoundingBoxXYZ box)
        {
            XYZ min = box.Min;
            XYZ max = box.Max;
            XYZ[] bottom =
            {
                new XYZ(min.X, min.Y, min.Z), new XYZ(max.X, min.Y, min.Z),
                new XYZ(max.X, max.Y, min.Z), new XYZ(min.X, max.Y, min.Z)
            };
            for (int i = 0; i < 4; i++)
            {
                XYZ a = bottom[i];
                XYZ b = bottom[(i + 1) % 4];
                XYZ aTop = new XYZ(a.X, a.Y, max.Z);
                XYZ bTop = new XYZ(b.X, b.Y, max.Z);
                DrawIfLong(doc, a, b);
                DrawIfLong(doc, aTop, bTop);
                DrawIfLong(doc, a, aTop);
            }
        }

        /// <summary>
        /// Brings the model up to date with the changes made, for the active view to show them.
        /// </summary>
        public static void RegenerateWithRefreshActiveView(this Document doc)
        {
            doc.Regenerate();
        }

        private static void DrawIfLong(Document doc, XYZ a, XYZ b)
        {
            if (!a.IsAlmostEqualTo(b))
            {
                doc.DrawLine(a, b);
            }
        }
    }
}
