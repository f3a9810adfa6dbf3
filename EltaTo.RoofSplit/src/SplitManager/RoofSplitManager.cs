using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using EltaTo.Common.Excecutors.Implementations;
using EltaTo.Common.Excecutors.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.SplitExtentions;
using EltaTo.SplitExtentions.Enums;
using EltaTo.SplitExtentions.Models;
using EltaTo.SplitExtentions.Persistance.Schemas;
using EltaTo.SplitExtentions.Providers;
using EltaTo.SplitExtentions.Utilities;
using EltaTo.RoofSplit.Forms;

namespace EltaTo.RoofSplit.SplitManager
{
    /// <summary>
    /// The roof layout jobs of the commands. A roof's layout is a set of layout curves: model lines
    /// on the roof's top faces, running from the eave up the slope, each tagged with the roof it
    /// splits; the panels of a face lie between two neighbouring layout curves. Every job reports
    /// whether it changed the model.
    /// </summary>
    public partial class RoofSplitManager
    {
        private const double Tolerance = 1.0e-6;

        /// <summary>
        /// The line style of the layout curves: a subcategory of the lines.
        /// </summary>
        private const string LayoutLineStyle = "Roof Split Layout";

        private readonly UIDocument _uidoc;
        private readonly Document _doc;
        private readonly LayoutCurvePersistanceSchema _layoutCurveSchema = LayoutCurvePersistanceSchema.CreatePanelingLayoutCurveDataSchema();
        private readonly HostInfoPersistanceSchema _hostSchema = HostInfoPersistanceSchema.CreateRoofSplitHostDataSchema();

        public RoofSplitManager(UIApplication uiApp)
        {
            _uidoc = uiApp.ActiveUIDocument;
            _doc = _uidoc.Document;
            DocH = new DocumentContainer(uiApp);
            TaskExecutor = new ActionExecutor(uiApp);
        }

        /// <summary>
        /// The document the floating menu's jobs run on, with the transaction each job opens and
        /// commits (or rolls back when it changed nothing).
        /// </summary>
        public DocumentContainer DocH { get; }

        /// <summary>
        /// Hands the floating menu's jobs to the host, which runs them when it is idle: the menu
        /// stays open between commands, outside the host's API context.
        /// </summary>
        public IExecutor<Action> TaskExecutor { get; }

        /// <summary>
        /// Makes sure the document has the line styles the layout is designed with; a style the
        /// document has already is left as it is.
        /// </summary>
        public static void CreateLineStylesForDesigner(Document doc)
        {
            Category lines = Category.GetCategory(doc, BuiltInCategory.OST_Lines);
            if (lines != null && !lines.SubCategories.Contains(LayoutLineStyle))
            {
                doc.Settings.Categories.NewSubcategory(lines, LayoutLineStyle);
            }
        }

        /// <summary>
        /// Lays the layout of each selected roof anew: split lines up the slope of every top face,
        /// one split spacing of the split settings apart. A roof-to-roof split measures the spacing
        /// from the start of the whole roof, along one direction for the faces whose eaves run
        /// alike, so their splits line up; a split by segments measures it from the start of each
        /// face along its own eave.
        /// </summary>
        public bool SplitRoof(SplitType splitType, LayoutSplitOptions splitOptions)
        {
            return LayRoofs(SelectedRoofs(), splitType);
        }

        /// <summary>
        /// Lays the layouts of the selected roofs that have one anew, as SplitRoof lays them; a
        /// roof without a layout is left as it is.
        /// </summary>
        public bool UpdateSplitRoof(SplitType splitType, LayoutSplitOptions splitOptions)
        {
            return LayRoofs(SelectedRoofs().Where(HasLayout), splitType);
        }

        /// <summary>
        /// Lays the layout of one picked roof face anew, as SplitRoof lays it on every face of a
        /// roof; false when the pick is cancelled or meets no roof face.
        /// </summary>
        public bool SplitRoofByFace(SplitType splitType, LayoutSplitOptions splitOptions)
        {
            return PickRoofFace(out RoofBase roof, out PlanarFace face) && LayFace(roof, face, splitType);
        }

        /// <summary>
        /// As SplitRoofByFace, for a face of a roof that has a layout already.
        /// </summary>
        public bool UpdateSplitRoofByFace(SplitType splitType, LayoutSplitOptions splitOptions)
        {
            return PickRoofFace(out RoofBase roof, out PlanarFace face) && HasLayout(roof) && LayFace(roof, face, splitType);
        }

        /// <summary>
        /// Removes the layout curves that lie on one picked roof face; the other faces keep
        /// theirs.
        /// </summary>
        public bool DeleteLayoutFromSide()
        {
            return PickRoofFace(out RoofBase roof, out PlanarFace face) && DeleteLayout(roof, face);
        }

        private bool LayRoofs(IEnumerable<RoofBase> roofs, SplitType splitType)
        {
            bool changed = false;
            foreach (RoofBase roof in roofs.ToList())
            {
                changed |= DeleteLayout(roof, null);
                foreach (PlanarFace face in TopFaces(roof))
                {
                    changed |= LayFace(roof, face, splitType);
                }
            }

            return changed;
        }

        /// <summary>
        /// Replaces the layout curves of the roof face by split lines one split spacing apart. A
        /// roof-to-roof or side split measures the spacing from the start of the whole roof,
        /// along one direction for the faces whose eaves run alike, so their splits line up; a
        /// split by segments measures it from the start of the face along its own eave.
        /// </summary>
        private bool LayFace(RoofBase roof, PlanarFace face, SplitType splitType)
        {
            var settings = SplitPanelSettings.Open();
            List<PlanarFace> faces = TopFaces(roof);
            bool changed = DeleteLayout(roof, face);
            bool wholeRoof = splitType == SplitType.RoofToRoof || splitType == SplitType.SideByFace;
            XYZ right = RightOf(face);
            if (wholeRoof && Math.Abs(right.DotProduct(RightOf(faces[0]))) > 1 - Tolerance)
            {
                right = RightOf(faces[0]);
            }
            XYZ start = (wholeRoof ? faces.SelectMany(Corners) : Corners(face)).OrderBy(p => p.DotProduct(right)).First();
            double end = Corners(face).Max(p => (p - start).DotProduct(right));
            double first = Corners(face).Min(p => (p - start).DotProduct(right));
            for (double position = settings.Spacing; settings.Spacing > Tolerance && position < end - Tolerance; position += settings.Spacing)
            {
                if (position > first + Tolerance)
                {
                    changed |= AddLayoutCurve(roof, face, start, right, position) != null;
                }
            }

            _hostSchema.Save(_doc, new HostInfo { HostGuid = roof.UniqueId });
            return changed;
        }

        /// <summary>
        /// Splits the panel between the two selected layout curves of one roof face by the rule:
        /// in the middle, at the start and end offsets of the panel settings (in the middle
        /// instead when they leave no panel and the options allow it), into equal panels no wider
        /// than the settings' spacing, or by an array of that spacing laid from the middle (with
        /// or without a split in the middle itself).
        /// </summary>
        public bool SplitPanelToPanels(SplitBy splitType, LayoutSplitOptions splitOptions)
        {
            var settings = SplitPanelSettings.Open();
            return SplitSelectedPanel(width => PanelSplitPositions(splitType, splitOptions, width, settings));
        }

        /// <summary>
        /// Splits the panel between the two selected layout curves of one roof face once, at the
        /// start offset of the panel settings measured from the first curve towards the second;
        /// in the middle instead when that offset leaves no panel and the options allow it.
        /// </summary>
        public bool SplitPanelBySelected(LayoutSplitOptions splitOptions)
        {
            double offset = SplitPanelSettings.Open().DGL1;
            return SplitSelectedPanel(width => offset > Tolerance && offset < width - Tolerance
                ? new[] { offset }
                : splitOptions != null && splitOptions.AllowCenterForFreeBoth ? new[] { width / 2 } : new double[0]);
        }

        /// <summary>
        /// Adds layout curves across the panel between the two selected layout curves of one
        /// roof face, at the positions the panel's width gives, measured from the first curve.
        /// </summary>
        private bool SplitSelectedPanel(Func<double, IEnumerable<double>> positionsByWidth)
        {
            if (!SelectedPanel(out RoofBase roof, out PlanarFace face, out Line first, out XYZ across))
            {
                return false;
            }

            bool changed = false;
            foreach (double position in positionsByWidth(across.GetLength()))
            {
                changed |= AddLayoutCurve(roof, face, first.Origin, across.Normalize(), position) != null;
            }

            return changed;
        }

        /// <summary>
        /// The panel between the two selected layout curves of one roof face: the roof, the face,
        /// the first curve and the way across the panel from it to the second; false unless two
        /// layout curves of one face are selected.
        /// </summary>
        private bool SelectedPanel(out RoofBase roof, out PlanarFace face, out Line first, out XYZ across)
        {
            List<ModelCurve> edges = SelectedLayoutCurves();
            LayoutCurve info = edges.Count == 2 ? _layoutCurveSchema.GetLayoutCurveInfoFromElement(edges[0]) : null;
            roof = info == null ? null : _doc.GetElement(info.HostGuid) as RoofBase;
            first = edges.Count == 2 ? edges[0].GeometryCurve as Line : null;
            Line second = edges.Count == 2 ? edges[1].GeometryCurve as Line : null;
            face = roof == null || first == null || second == null ? null : FaceOf(roof, first);
            across = null;
            if (face == null || info.HostGuid != _layoutCurveSchema.GetLayoutCurveInfoFromElement(edges[1])?.HostGuid)
            {
                return false;
            }

            across = second.Origin - first.Origin;
            across -= first.Direction * across.DotProduct(first.Direction);
            return true;
        }

        /// <summary>
        /// Removes the layout curves that lie between the two selected layout curves of one roof
        /// face: the panel between them becomes one again.
        /// </summary>
        public bool DeleteLayoutFromRegion()
        {
            if (!SelectedPanel(out RoofBase roof, out PlanarFace face, out Line first, out XYZ across))
            {
                return false;
            }

            double width = across.GetLength();
            XYZ direction = across.Normalize();
            bool Between(XYZ point)
            {
                double distance = (point - first.Origin).DotProduct(direction);
                return distance > Tolerance && distance < width - Tolerance;
            }

            var filter = new LayotCurveInfoFilter(_layoutCurveSchema, roof.UniqueId);
            List<ElementId> inside = new FilteredElementCollector(_doc).OfClass(typeof(ModelCurve)).ToElements()
                .Where(filter.Belongs)
                .Where(c => (c as ModelCurve)?.GeometryCurve is Line line && FaceOf(roof, line) == face && Between(line.Origin))
                .Select(c => c.Id).ToList();
            if (inside.Count == 0)
            {
                return false;
            }

            _doc.Delete(inside);
            return true;
        }

        /// <summary>
        /// Joins the panels on both sides of each selected layout curve by removing the curve.
        /// </summary>
        public bool JoinPanels()
        {
            List<ModelCurve> curves = SelectedLayoutCurves();
            if (curves.Count == 0)
            {
                return false;
            }

            _doc.Delete(curves.Select(c => c.Id).ToList());
            return true;
        }

        /// <summary>
        /// Removes the layout of each selected roof: its layout curves and its layout record.
        /// </summary>
        public bool DeleteLayoutFromRoof()
        {
            bool changed = false;
            foreach (RoofBase roof in SelectedRoofs())
            {
                changed |= DeleteLayout(roof, null);
                _hostSchema.DeleteAllFrom(_doc, roof.UniqueId);
            }

            return changed;
        }

        /// <summary>
        /// Deletes the panels made from roof layouts: the roof panels, the side panels, both, or
        /// the frames made from roof panels.
        /// </summary>
        public bool DeleteRoof(CreateForType deleteType)
        {
            var categories = new List<BuiltInCategory>();
            if (deleteType == CreateForType.RoofPanels || deleteType == CreateForType.Both)
            {
                categories.Add(BuiltInCategory.OST_Roofs);
            }
            if (deleteType == CreateForType.SidePanels || deleteType == CreateForType.Both)
            {
                categories.Add(BuiltInCategory.OST_Walls);
            }
            if (deleteType == CreateForType.FramesFromRoofPanels)
            {
                categories.Add(BuiltInCategory.OST_StructuralFraming);
            }

            List<ElementId> panels = new FilteredElementCollector(_doc).WhereElementIsNotElementType().ToElements()
                .Where(e => e.Category != null && categories.Any(c => e.Category.Id.Value == (long)c) && CreatedPanelPersistanceSchema.HasHostInfo(e))
                .Select(e => e.Id).ToList();
            if (panels.Count == 0)
            {
                return false;
            }

            _doc.Delete(panels);
            return true;
        }

        /// <summary>
        /// Where the panel of the given width is split, measured from its first edge.
        /// </summary>
        private static IEnumerable<double> PanelSplitPositions(SplitBy splitType, LayoutSplitOptions splitOptions, double width, SplitPanelSettings settings)
        {
            double middle = width / 2;
            double spacing = settings.Spacing;
            switch (splitType)
            {
                case SplitBy.Middle:
                    return new[] { middle };
                case SplitBy.FromBothEnds:
                    if (settings.DGL1 < width - settings.DGR1 - Tolerance)
                    {
                        return new[] { settings.DGL1, width - settings.DGR1 };
                    }
                    return splitOptions != null && splitOptions.AllowCenterForFreeBoth ? new[] { middle } : new double[0];
                case SplitBy.ByMaximalSpacingWhenNecessary:
                    int count = spacing > Tolerance ? (int)Math.Ceiling(width / spacing - Tolerance) : 1;
                    return Enumerable.Range(1, Math.Max(count - 1, 0)).Select(i => width * i / count);
                case SplitBy.ByArrayFromMiddle:
                    return ArrayFrom(middle, spacing / 2, spacing, width);
                case SplitBy.ByMiddleAndArray:
                    return ArrayFrom(middle, 0, spacing, width);
                default:
                    return new double[0];
            }
        }

        /// <summary>
        /// Positions at the offset from the middle and then every spacing further, to both sides,
        /// as far as they stay inside the panel.
        /// </summary>
        private static IEnumerable<double> ArrayFrom(double middle, double offset, double spacing, double width)
        {
            var positions = new SortedSet<double>();
            for (double distance = offset; spacing > Tolerance && distance < middle - Tolerance; distance += spacing)
            {
                positions.Add(middle - distance);
                positions.Add(middle + distance);
            }

            return positions;
        }

        /// <summary>
        /// Draws a layout curve of the roof across the face, up its slope, at the distance from
        /// the start point along the direction; none where that line misses the face.
        /// </summary>
        private ModelCurve AddLayoutCurve(RoofBase roof, PlanarFace face, XYZ start, XYZ direction, double position)
        {
            XYZ top = face.FaceNormal.CrossProduct(direction).Normalize();
            var ends = new List<XYZ>();
            foreach (Curve edge in face.GetEdgesAsCurveLoops()[0])
            {
                double d0 = (edge.GetEndPoint(0) - start).DotProduct(direction) - position;
                double d1 = (edge.GetEndPoint(1) - start).DotProduct(direction) - position;
                if (d0 * d1 <= 0 && Math.Abs(d0 - d1) > Tolerance)
                {
                    ends.Add(edge.GetEndPoint(0) + (edge.GetEndPoint(1) - edge.GetEndPoint(0)) * (d0 / (d0 - d1)));
                }
            }

            if (ends.Count < 2)
            {
                return null;
            }

            XYZ low = ends.OrderBy(p => p.DotProduct(top)).First();
            XYZ high = ends.OrderBy(p => p.DotProduct(top)).Last();
            if (low.DistanceTo(high) < Tolerance)
            {
                return null;
            }

            var sketchPlane = SketchPlane.Create(_doc, Plane.CreateByNormalAndOrigin(face.FaceNormal, face.Origin));
            ModelCurve curve = _doc.Create.NewModelCurve(Line.CreateBound(low, high), sketchPlane);
            _layoutCurveSchema.SaveInfo(curve, new LayoutCurve { UID = curve.UniqueId, HostGuid = roof.UniqueId });
            return curve;
        }

        /// <summary>
        /// Deletes the layout curves of the roof, or only those on the face when one is given;
        /// false when there were none.
        /// </summary>
        private bool DeleteLayout(RoofBase roof, PlanarFace face)
        {
            var filter = new LayotCurveInfoFilter(_layoutCurveSchema, roof.UniqueId);
            List<ElementId> curves = new FilteredElementCollector(_doc).OfClass(typeof(ModelCurve)).ToElements()
                .Where(filter.Belongs)
                .Where(c => face == null || ((c as ModelCurve)?.GeometryCurve is Line line && FaceOf(roof, line) == face))
                .Select(e => e.Id).ToList();
            if (curves.Count == 0)
            {
                return false;
            }

            _doc.Delete(curves);
            return true;
        }

        /// <summary>
        /// Lines up the split lines of the roof's other slopes with the selected layout curve:
        /// SplitsByOne moves, on each other slope whose eave runs alike, the layout curve nearest
        /// to the selected one to its place along the eave; SplitsByTwo does so for the two
        /// selected curves of a panel; OneByOne does so for every layout curve of the selected
        /// curve's slope, one by one. False when nothing moved.
        /// </summary>
        public bool AllignSplits(AllignType allignType, LayoutSplitOptions splitOptions)
        {
            List<ModelCurve> selected = SelectedLayoutCurves();
            if (selected.Count == 0 || (allignType == AllignType.SplitsByTwo && selected.Count != 2))
            {
                return false;
            }

            LayoutCurve info = _layoutCurveSchema.GetLayoutCurveInfoFromElement(selected[0]);
            var roof = info == null ? null : _doc.GetElement(info.HostGuid) as RoofBase;
            PlanarFace face = roof == null || !(selected[0].GeometryCurve is Line line) ? null : FaceOf(roof, line);
            if (face == null)
            {
                return false;
            }

            XYZ right = RightOf(face);
            List<ModelCurve> references = allignType == AllignType.OneByOne ? LayoutCurvesOn(roof, face) : selected;
            var moved = new HashSet<ElementId>(references.Select(c => c.Id));
            bool changed = false;
            foreach (PlanarFace other in TopFaces(roof).Where(f => f != face && Math.Abs(RightOf(f).DotProduct(right)) > 1 - Tolerance))
            {
                foreach (ModelCurve reference in references)
                {
                    double target = ((Line)reference.GeometryCurve).Origin.DotProduct(right);
                    ModelCurve nearest = LayoutCurvesOn(roof, other).Where(c => !moved.Contains(c.Id))
                        .OrderBy(c => Math.Abs(((Line)c.GeometryCurve).Origin.DotProduct(right) - target)).FirstOrDefault();
                    if (nearest == null)
                    {
                        continue;
                    }

                    moved.Add(nearest.Id);
                    if (Math.Abs(((Line)nearest.GeometryCurve).Origin.DotProduct(right) - target) < Tolerance)
                    {
                        continue;
                    }

                    ModelCurve aligned = AddLayoutCurve(roof, other, XYZ.Zero, right, target);
                    if (aligned != null)
                    {
                        moved.Add(aligned.Id);
                        _doc.Delete(nearest.Id);
                        changed = true;
                    }
                }
            }

            return changed;
        }

        /// <summary>
        /// Makes anew the side panels of one picked roof face that has side panels already, by
        /// its present layout; false when the pick is cancelled or the face has none.
        /// </summary>
        public bool ModifyRoofSidePanelsLayout()
        {
            return PickRoofFace(out RoofBase roof, out PlanarFace face)
                   && RoofToPanelsSplit.PanelsOf(_doc, roof, face, BuiltInCategory.OST_Walls).Count > 0
                   && RoofToPanelsSplit.CreatePanels(_doc, roof, face, BuiltInCategory.OST_Walls, _layoutCurveSchema).Count > 0;
        }

        /// <summary>
        /// Makes panels from the layouts: the side panels of one picked face, the roof panels of
        /// every face of the selected roofs, or (for both) the roof panels of the face that the
        /// two selected layout curves lie on. False when none was made.
        /// </summary>
        public bool CreateRoofFromPanel(CreateForType creationType = CreateForType.Both)
        {
            switch (creationType)
            {
                case CreateForType.SidePanels:
                    return CreateRoofPanelsForSide();
                case CreateForType.RoofPanels:
                    return CreateAllPanels();
                case CreateForType.Both:
                    return SelectedPanel(out RoofBase roof, out PlanarFace face, out Line first, out XYZ across)
                           && RoofToPanelsSplit.CreatePanels(_doc, roof, face, BuiltInCategory.OST_Roofs, _layoutCurveSchema).Count > 0;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Makes anew the side panels of one picked roof face by its layout.
        /// </summary>
        public bool CreateRoofPanelsForSide()
        {
            return PickRoofFace(out RoofBase roof, out PlanarFace face)
                   && RoofToPanelsSplit.CreatePanels(_doc, roof, face, BuiltInCategory.OST_Walls, _layoutCurveSchema).Count > 0;
        }

        /// <summary>
        /// Makes anew the roof panels of every face of the selected roofs by their layouts.
        /// </summary>
        public bool CreateAllPanels()
        {
            bool changed = false;
            foreach (RoofBase roof in SelectedRoofs())
            {
                foreach (PlanarFace face in TopFaces(roof))
                {
                    changed |= RoofToPanelsSplit.CreatePanels(_doc, roof, face, BuiltInCategory.OST_Roofs, _layoutCurveSchema).Count > 0;
                }
            }

            return changed;
        }

        /// <summary>
        /// Splits the selected panel once at the start offset of the panel settings, as
        /// SplitPanelBySelected; the settings are asked for first when the form is to be shown,
        /// and nothing is split when it is cancelled.
        /// </summary>
        public bool SplitPanelByFirstToSecondWithOffset(bool showOffsetSettingForm, LayoutSplitOptions splitOptions)
        {
            return (!showOffsetSettingForm || OpenSplitPanelSettings()) && SplitPanelBySelected(splitOptions);
        }

        /// <summary>
        /// Shows the panel split settings (spacing and the start and end offsets) and saves them
        /// when they are accepted.
        /// </summary>
        public bool OpenSplitPanelSettings()
        {
            return OpenSettings(false);
        }

        /// <summary>
        /// Shows the roof split settings (the spacing of the layout's split lines) and saves them
        /// when they are accepted.
        /// </summary>
        public bool OpenSplitRoofSettings()
        {
            return OpenSettings(true);
        }

        private static bool OpenSettings(bool roof)
        {
            SplitPanelSettings settings = SplitPanelSettings.Open();
            var window = new WindowSplitSettings(settings, roof);
            if (window.ShowDialog() != true)
            {
                return false;
            }

            settings.Save();
            return true;
        }

        private List<ModelCurve> LayoutCurvesOn(RoofBase roof, PlanarFace face)
        {
            var filter = new LayotCurveInfoFilter(_layoutCurveSchema, roof.UniqueId);
            return new FilteredElementCollector(_doc).OfClass(typeof(ModelCurve)).ToElements()
                .Where(filter.Belongs).OfType<ModelCurve>()
                .Where(c => c.GeometryCurve is Line line && FaceOf(roof, line) == face).ToList();
        }

        private bool HasLayout(RoofBase roof)
        {
            return _hostSchema.GetAll(_doc).Any(h => h.HostGuid == roof.UniqueId);
        }

        /// <summary>
        /// Asks the user for a top face of a roof; false when the pick is cancelled or meets no
        /// roof's top face.
        /// </summary>
        private bool PickRoofFace(out RoofBase roof, out PlanarFace face)
        {
            face = null;
            Reference picked = SelectionUtils.PromptUserToSelectAndGetReference(DocH.UiApp, ObjectType.Face, null, Localization.GetString("messageSelectRoofFace", "Select roof face"));
            roof = picked == null ? null : _doc.GetElement(picked.ElementId) as RoofBase;
            if (roof != null)
            {
                List<PlanarFace> faces = TopFaces(roof);
                var pickedFace = roof.GetGeometryObjectFromReference(picked) as PlanarFace;
                face = faces.FirstOrDefault(f => f == pickedFace);
            }

            return face != null;
        }

        private static List<PlanarFace> TopFaces(RoofBase roof)
        {
            return HostObjectUtils.GetTopFaces(roof).Select(r => roof.GetGeometryObjectFromReference(r)).OfType<PlanarFace>().ToList();
        }

        /// <summary>
        /// The top face of the roof that the line lies on.
        /// </summary>
        private static PlanarFace FaceOf(RoofBase roof, Line line)
        {
            return TopFaces(roof)
                .FirstOrDefault(f => Math.Abs((line.Origin - f.Origin).DotProduct(f.FaceNormal)) < Tolerance
                                     && Math.Abs(line.Direction.DotProduct(f.FaceNormal)) < Tolerance);
        }

        /// <summary>
        /// The direction along the eave of the face: level, in the face, with the slope going up
        /// to its left.
        /// </summary>
        private static XYZ RightOf(PlanarFace face)
        {
            XYZ right = XYZ.BasisZ.CrossProduct(face.FaceNormal);
            return right.GetLength() < Tolerance ? face.XVector : right.Normalize();
        }

        private static IEnumerable<XYZ> Corners(PlanarFace face)
        {
            return face.GetEdgesAsCurveLoops()[0].Select(c => c.GetEndPoint(0));
        }

        private IEnumerable<RoofBase> SelectedRoofs()
        {
            return _uidoc.Selection.GetElementIds().Select(_doc.GetElement).OfType<RoofBase>().ToList();
        }

        private List<ModelCurve> SelectedLayoutCurves()
        {
            return _uidoc.Selection.GetElementIds().Select(_doc.GetElement).OfType<ModelCurve>()
                .Where(_layoutCurveSchema.HasHostInfo).ToList();
        }
    }
}
