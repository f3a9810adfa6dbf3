using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.SplitExtentions.Models;
using EltaTo.SplitExtentions.Persistance.Schemas;
using EltaTo.SplitExtentions.Providers;
using Localization = Ac.Mui.Localization;

namespace EltaTo.SplitExtentions.Utilities
{
    /// <summary>
    /// Roofs taken to be split into panels. A roof face's layout curves run up its slope; the
    /// panels of the face lie between two neighbouring layout curves (and between the face's ends
    /// and its outer curves). A panel is a shape of the roof's thickness under its part of the
    /// face, carrying a created panel record of the roof it was cut from.
    /// </summary>
    public static class RoofToPanelsSplit
    {
        private const double Tolerance = 1.0e-6;

        /// <summary>
        /// The roof with the face picked on it as a host to split, placed as its link is when the
        /// face was picked in a linked model; null without a roof or a face.
        /// </summary>
        public static HostSplitM CreateRoofHostSplitModel(DocumentContainer docH, RoofBase roof, FaceInfo faceInfo,
            HostInfoPersistanceSchema hostInfoPersistance, LayoutCurvePersistanceSchema curvePersistanceSchema)
        {
            return HostSplitM.Create(docH, roof, faceInfo, hostInfoPersistance, curvePersistanceSchema, faceInfo?.TLinked, LayerType.Revit);
        }

        /// <summary>
        /// Splits (or updates) the roof panels of one picked roof face of the model by its layout:
        /// Cancelled when the pick is cancelled, Failed when it meets no face of a roof of this
        /// document or gives no panel.
        /// </summary>
        public static Result Split(DocumentContainer docH, LayerType layerType)
        {
            var filter = new RoofFaceSelectionFilter(docH.AllDocuments, layerType);
            Reference picked = SelectionUtils.PromptUserToSelectAndGetReference(docH.UiApp, ObjectType.Face, filter, Localization.GetString("messageSelectRoofFace", "Select roof face"));
            if (picked == null)
            {
                return Result.Cancelled;
            }

            Transform linked = null;
            var face = RoofUtilities.GetFaceAndRoofByReference(docH.AllDocuments, picked, ref linked, out HostObject host, ref layerType) as PlanarFace;
            if (!(host is RoofBase roof) || face == null || linked != null)
            {
                return Result.Failed;
            }

            var panels = CreatePanels(docH.Doc, roof, face, BuiltInCategory.OST_Roofs, LayoutCurvePersistanceSchema.CreatePanelingLayoutCurveDataSchema());
            return panels.Count > 0 ? Result.Succeeded : Result.Failed;
        }

        /// <summary>
        /// Makes the panels of the roof face anew, as elements of the category: the panels of the
        /// category made before from this face are deleted first. None when the roof's type
        /// gives it no thickness.
        /// </summary>
        public static List<Element> CreatePanels(Document doc, RoofBase roof, PlanarFace face, BuiltInCategory category, LayoutCurvePersistanceSchema layoutCurveSchema)
        {
            var old = PanelsOf(doc, roof, face, category).Select(p => p.Id).ToList();
            if (old.Count > 0)
            {
                doc.Delete(old);
            }

            double thickness = roof.RoofType?.GetCompoundStructure()?.GetWidth() ?? 0;
            var panels = new List<Element>();
            if (thickness < Tolerance)
            {
                return panels;
            }

            XYZ right = EaveDirection(face);
            List<XYZ> outline = face.GetEdgesAsCurveLoops()[0].Select(c => c.GetEndPoint(0)).ToList();
            var cuts = new SortedSet<double>(outline.Select(p => p.DotProduct(right)));
            double first = cuts.Min, last = cuts.Max;
            cuts = new SortedSet<double>(LayoutPositions(doc, roof, face, layoutCurveSchema, right).Where(x => x > first + Tolerance && x < last - Tolerance)) { first, last };
            List<double> bounds = cuts.ToList();
            for (int i = 1; i < bounds.Count; i++)
            {
                List<XYZ> part = Clip(Clip(outline, right, bounds[i - 1]), -right, -bounds[i]);
                if (part.Count < 3)
                {
                    continue;
                }

                var loop = CurveLoop.Create(part.Select((p, j) => (Curve)Line.CreateBound(p, part[(j + 1) % part.Count])).ToList());
                var panel = DirectShape.CreateElement(doc, new ElementId(category));
                panel.SetShape(new List<GeometryObject> { GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { loop }, -face.FaceNormal, thickness) });
                CreatedPanelPersistanceSchema.SaveInfo(panel, new SidePanel { HostGUID = roof.UniqueId });
                panels.Add(panel);
            }

            return panels;
        }

        /// <summary>
        /// The panels of the category cut from the roof, those whose outline lies on the face
        /// when a face is given.
        /// </summary>
        public static List<Element> PanelsOf(Document doc, RoofBase roof, PlanarFace face, BuiltInCategory category)
        {
            return new FilteredElementCollector(doc).WhereElementIsNotElementType().ToElements()
                .Where(e => e.Category != null && e.Category.Id.Value == (long)category)
                .Where(e => CreatedPanelPersistanceSchema.GetInfoFromElement(e)?.HostGUID == roof.UniqueId)
                .Where(e => face == null || OnFace(e, face))
                .ToList();
        }

        private static bool OnFace(Element panel, PlanarFace face)
        {
            var points = panel.get_Geometry(new Options())?.OfType<Solid>().SelectMany(s => s.Faces.Cast<Face>()).OfType<PlanarFace>()
                .FirstOrDefault()?.GetEdgesAsCurveLoops()[0].Select(c => c.GetEndPoint(0)).ToList();
            return points != null && points.All(p => Math.Abs((p - face.Origin).DotProduct(face.FaceNormal)) < Tolerance);
        }

        /// <summary>
        /// Where the roof's layout curves that lie on the face cross the eave direction.
        /// </summary>
        private static IEnumerable<double> LayoutPositions(Document doc, RoofBase roof, PlanarFace face, LayoutCurvePersistanceSchema layoutCurveSchema, XYZ right)
        {
            var filter = new LayotCurveInfoFilter(layoutCurveSchema, roof.UniqueId);
            return new FilteredElementCollector(doc).OfClass(typeof(ModelCurve)).ToElements()
                .Where(filter.Belongs)
                .Select(c => (c as ModelCurve)?.GeometryCurve as Line)
                .Where(l => l != null && Math.Abs((l.Origin - face.Origin).DotProduct(face.FaceNormal)) < Tolerance
                            && Math.Abs(l.Direction.DotProduct(face.FaceNormal)) < Tolerance)
                .Select(l => l.Origin.DotProduct(right));
        }

        /// <summary>
        /// The direction along the eave of the face: level, in the face, with the slope going up
        /// to its left.
        /// </summary>
        public static XYZ EaveDirection(PlanarFace face)
        {
            XYZ right = XYZ.BasisZ.CrossProduct(face.FaceNormal);
            return right.GetLength() < Tolerance ? face.XVector : right.Normalize();
        }

        /// <summary>
        /// The part of the polygon where the distance along the direction is at least the limit.
        /// </summary>
        private static List<XYZ> Clip(List<XYZ> polygon, XYZ direction, double limit)
        {
            var result = new List<XYZ>();
            for (int i = 0; i < polygon.Count; i++)
            {
                XYZ a = polygon[i], b = polygon[(i + 1) % polygon.Count];
                double da = a.DotProduct(direction) - limit, db = b.DotProduct(direction) - limit;
                if (da >= -Tolerance)
                {
                    result.Add(a);
                }
                if ((da < -Tolerance && db > Tolerance) || (da > Tolerance && db < -Tolerance))
                {
                    result.Add(a + (b - a) * (da / (da - db)));
                }
            }

            return result.Where((p, i) => !p.IsAlmostEqualTo(result[(i + 1) % result.Count])).ToList();
        }
    }
}
