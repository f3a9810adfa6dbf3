using Autodesk.Revit.DB;

namespace EltaTo.Revit.InsertExtensions.Model.Trajectories
{
    /// <summary>
    /// Shows lines in the model, to see where shapes lie.
    /// </summary>
    public static class DrawUtils
    {
        /// <summary>
        /// A model line along the line, on a sketch plane through it.
        /// </summary>
        public static ModelCurve DrawLine(Document doc, Line line)
        {
            XYZ direction = line.Direction.Normalize();
            XYZ normal = direction.CrossProduct(XYZ.BasisZ);
            if (normal.IsZeroLength())
            {
                normal = direction.CrossProduct(XYZ.BasisX);
            }
            var sketchPlane = SketchPlane.Create(doc, Plane.CreateByNormalAndOrigin(normal.Normalize(), line.GetEndPoint(0)));
            return doc.Create.NewModelCurve(line, sketchPlane);
        }
    }
}
