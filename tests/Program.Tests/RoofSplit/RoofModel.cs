/*
 * Builds the in-memory roof, the selection and the layout lines that the roof split tests share.
 * Layout lines are model curves tagged with their roof's UniqueId through one paneling layout
 * schema, and LayoutCurves finds them again through that same schema.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.SplitExtentions.Models;
using EltaTo.SplitExtentions.Persistance.Schemas;

namespace Program.Tests.RoofSplit
{
    /// <summary>
    /// A gable roof in memory: two slopes over a 12 x 8 ft plan, the ridge along X at y = 4.
    /// </summary>
    internal static class RoofModel
    {
        /// <summary>
        /// Built once and used both to save and to read, so what LayoutLine writes is what
        /// LayoutCurves matches.
        /// </summary>
        public static readonly LayoutCurvePersistanceSchema LayoutSchema = LayoutCurvePersistanceSchema.CreatePanelingLayoutCurveDataSchema();

        public static RoofBase NewGableRoof(Document doc)
        {
            var roof = new RoofBase(doc) { Category = Category.GetCategory(doc, BuiltInCategory.OST_Roofs) };
            // The faces are the front slope from the eave at y = 0 up to the ridge at z = 3, the
            // back slope from y = 8, and a flat bottom at z = -0.5.
            roof.Geometry = new GeometryElement(new GeometryObject[]
            {
                new Solid(new Face[]
                {
                    Slope(new XYZ(0, 0, 0), new XYZ(12, 0, 0), new XYZ(12, 4, 3), new XYZ(0, 4, 3)),
                    Slope(new XYZ(12, 8, 0), new XYZ(0, 8, 0), new XYZ(0, 4, 3), new XYZ(12, 4, 3)),
                    Slope(new XYZ(0, 0, -0.5), new XYZ(0, 8, -0.5), new XYZ(12, 8, -0.5), new XYZ(12, 0, -0.5)),
                }, null, 40),
            });
            return roof;
        }

        public static UIApplication Select(Document doc, params Element[] elements)
        {
            // The active document of the returned application selects exactly the given elements;
            // with none given, the selection is empty.
            var uiApp = new UIApplication(doc.Application) { ActiveUIDocument = new UIDocument(doc) };
            uiApp.ActiveUIDocument.Selection.SetElementIds(elements.Select(e => e.Id).ToList());
            return uiApp;
        }

        /// <summary>
        /// Curves without layout data read null and so never match a roof.
        /// </summary>
        public static List<ModelCurve> LayoutCurves(Document doc, Element roof) =>
            new FilteredElementCollector(doc).OfClass(typeof(ModelCurve)).Cast<ModelCurve>()
                .Where(c => LayoutSchema.GetLayoutCurveInfoFromElement(c)?.HostGuid == roof.UniqueId).ToList();

        public static ModelCurve LayoutLine(Document doc, Element roof, XYZ start, XYZ end)
        {
            var curve = doc.Create.NewModelCurve(Line.CreateBound(start, end), null);
            LayoutSchema.SaveInfo(curve, new LayoutCurve { UID = curve.UniqueId, HostGuid = roof.UniqueId });
            return curve;
        }

        private static PlanarFace Slope(params XYZ[] corners)
        {
            // Each corner joins the next and the index wraps, so with four corners the last edge
            // runs from corners[3] back to corners[0], closing the loop.
            var edges = corners.Select((p, i) => (Curve)Line.CreateBound(p, corners[(i + 1) % corners.Length])).ToList();
            // Corner order sets the side of the normal. For the front slope, (12, 0, 0) x (0, 4,
            // 3) = (0, -36, 48), which normalizes to (0, -0.6, 0.8), pointing up and out.
            XYZ normal = (corners[1] - corners[0]).CrossProduct(corners[3] - corners[0]).Normalize();
            return new PlanarFace(Plane.CreateByNormalAndOrigin(normal, corners[0]), new List<CurveLoop> { CurveLoop.Create(edges) });
        }
    }
}
