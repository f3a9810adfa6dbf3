// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.PartUtils, makes, divides and merges parts (one part a layer of a layered host, a wall's with its layer's box, a roof's with the box of its layer under its top face; divisions are recorded, and a part with a box divided by curves gives one part for each piece of its box that the curves cut off; divided without curves, its parts keep its box).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class PartUtils
    {
        public static void CreateParts(Document document, ICollection<ElementId> hostIds)
        {
            foreach (ElementId hostId in hostIds)
            {
                Element host = document.GetElement(hostId);
                if (host == null || GetAssociatedPartMaker(document, hostId) != null)
                    continue;
                var maker = new PartMaker(document);
                maker.SourceIds.Add(hostId);
                IList<CompoundStructureLayer> layers = (document.GetElement(host.GetTypeId()) as HostObjAttributes)?.GetCompoundStructure()?.GetLayers();
                if (layers == null || layers.Count == 0)
                {
                    NewPart(document, maker, host);
                    continue;
                }

                // One part for each layer of a layered host, of the layer's material; a wall's
                // parts get the box of their layer.
                double depth = 0;
                foreach (CompoundStructureLayer layer in layers)
                {
                    Part part = NewPart(document, maker, host);
                    part.get_Parameter(BuiltInParameter.DPART_MATERIAL_ID_PARAM).Set(layer.MaterialId);
                    part.BoundingBox = host is Wall wall ? LayerBox(wall, depth, layer.Width) : LayerBoxUnderTopFace(host, depth, layer.Width);
                    depth += layer.Width;
                }
            }
        }

        /// <summary>The box of a wall's layer that starts at depth from the exterior face; null without a line and a height.</summary>
        private static BoundingBoxXYZ LayerBox(Wall wall, double depth, double width)
        {
            double height = wall?.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM).AsDouble() ?? 0;
            if (!((wall?.Location as LocationCurve)?.Curve is Line line) || height <= 0)
                return null;
            XYZ normal = wall.Orientation;
            var points = new List<XYZ>();
            foreach (double offset in new[] { wall.Width / 2 - depth, wall.Width / 2 - depth - width })
            {
                points.Add(line.GetEndPoint(0) + normal * offset);
                points.Add(line.GetEndPoint(1) + normal * offset + XYZ.BasisZ * height);
            }

            return new BoundingBoxXYZ
            {
                Min = new XYZ(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z)),
                Max = new XYZ(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z)),
            };
        }

        /// <summary>The box of a layer that starts at depth under the host's top face (the largest face looking up); null without one.</summary>
        private static BoundingBoxXYZ LayerBoxUnderTopFace(Element host, double depth, double width)
        {
            PlanarFace top = host.Geometry?.OfType<Solid>().SelectMany(s => s.Faces.Cast<Face>()).OfType<PlanarFace>()
                .Where(f => f.FaceNormal.Z > 1.0e-9).OrderByDescending(f => f.Area).FirstOrDefault();
            if (top == null)
                return null;
            List<XYZ> outline = top.GetEdgesAsCurveLoops()[0].Select(c => c.GetEndPoint(0)).ToList();
            return BoxOf(outline.Select(p => p - top.FaceNormal * depth).Concat(outline.Select(p => p - top.FaceNormal * (depth + width))).ToList());
        }

        private static BoundingBoxXYZ BoxOf(List<XYZ> points) => new BoundingBoxXYZ
        {
            Min = new XYZ(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z)),
            Max = new XYZ(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z)),
        };

        public static PartMaker GetAssociatedPartMaker(Document document, ElementId elementId) =>
            document.AllElements.OfType<PartMaker>().FirstOrDefault(m => m.SourceIds.Contains(elementId));

        public static ICollection<ElementId> GetAssociatedParts(Document document, ElementId elementId, bool includeChildren, bool includeNestedChildren)
        {
            var parts = new List<ElementId>();
            foreach (Part part in document.AllElements.OfType<Part>().Where(p => p.SourceId == elementId))
            {
                bool hasChildren = document.AllElements.OfType<Part>().Any(p => p.SourceId == part.Id);
                if (!hasChildren || includeChildren)
                    parts.Add(part.Id);
                if (includeNestedChildren)
                    parts.AddRange(GetAssociatedParts(document, part.Id, includeChildren, true));
            }

            return parts;
        }

        public static PartMaker DivideParts(Document document, ICollection<ElementId> elementIdsToDivide, ICollection<ElementId> intersectingReferenceIds, IList<Curve> curveArray, ElementId sketchPlaneId)
        {
            var maker = new PartMaker(document);
            maker.SourceIds.AddRange(elementIdsToDivide);
            maker.SplittingCurves.AddRange(curveArray);
            XYZ sketchNormal = (document.GetElement(sketchPlaneId) as SketchPlane)?.GetPlane().Normal ?? XYZ.BasisZ;
            foreach (ElementId id in elementIdsToDivide)
            {
                Element source = document.GetElement(id);
                if (source == null)
                    continue;
                BoundingBoxXYZ box = source.get_BoundingBox(null);
                if (box == null || curveArray.Count == 0)
                {
                    // One part on each side of the dividing curves.
                    NewPart(document, maker, source);
                    NewPart(document, maker, source);
                    continue;
                }

                // The curves cut square to the sketch plane; each piece of the box they cut off is a part.
                var pieces = new List<BoundingBoxXYZ> { box };
                foreach (Curve curve in curveArray)
                {
                    XYZ start = curve.GetEndPoint(0);
                    XYZ normal = (curve.GetEndPoint(1) - start).CrossProduct(sketchNormal);
                    if (normal.GetLength() < 1.0e-9)
                        continue;
                    pieces = pieces.SelectMany(piece => Cut(piece, start, normal.Normalize())).ToList();
                }

                pieces.ForEach(piece => NewPart(document, maker, source).BoundingBox = piece);
            }

            return maker;
        }

        /// <summary>The boxes of the two sides of the box that the plane cuts; the box alone when the plane misses it.</summary>
        private static List<BoundingBoxXYZ> Cut(BoundingBoxXYZ box, XYZ origin, XYZ normal)
        {
            var corners = new List<XYZ>();
            foreach (double x in new[] { box.Min.X, box.Max.X })
            foreach (double y in new[] { box.Min.Y, box.Max.Y })
            foreach (double z in new[] { box.Min.Z, box.Max.Z })
                corners.Add(new XYZ(x, y, z));
            Func<XYZ, double> side = p => (p - origin).DotProduct(normal);
            if (corners.All(p => side(p) > -1.0e-9) || corners.All(p => side(p) < 1.0e-9))
                return new List<BoundingBoxXYZ> { box };

            // Where the box's edges (corners one coordinate apart) cross the plane.
            var crossings = new List<XYZ>();
            for (int i = 0; i < 8; i++)
            for (int j = i + 1; j < 8; j++)
            {
                if (new[] { 1, 2, 4 }.Contains(i ^ j) && side(corners[i]) * side(corners[j]) < 0)
                    crossings.Add(corners[i] + (corners[j] - corners[i]) * (side(corners[i]) / (side(corners[i]) - side(corners[j]))));
            }

            return new List<BoundingBoxXYZ>
            {
                BoxOf(corners.Where(p => side(p) > 0).Concat(crossings).ToList()),
                BoxOf(corners.Where(p => side(p) < 0).Concat(crossings).ToList()),
            };
        }

        /// <summary>The curves that divided the part from its source: those of the maker that made it.</summary>
        public static IList<Curve> GetSplittingCurves(Document document, ElementId partId) =>
            (document.GetElement((document.GetElement(partId) as Part)?.MakerId) as PartMaker)?.SplittingCurves.ToList() ?? new List<Curve>();

        public static PartMakerMethodToDivideVolumes GetPartMakerMethodToDivideVolumeFW(PartMaker partMaker) => partMaker?.Method;

        public static bool ArePartsValidForMerge(Document document, ICollection<ElementId> partIds) =>
            partIds.Count > 1 && partIds.All(id => document.GetElement(id) is Part);

        public static PartMaker CreateMergedPart(Document document, ICollection<ElementId> partIds)
        {
            if (!ArePartsValidForMerge(document, partIds))
                throw new Exceptions.ArgumentException("The parts cannot be merged.");
            var maker = new PartMaker(document) { Merges = true };
            maker.SourceIds.AddRange(partIds);
            NewPart(document, maker, document.GetElement(partIds.First()));
            return maker;
        }

        public static bool IsMergedPart(Part part) =>
            part.Document.AllElements.OfType<PartMaker>().Any(m => m.Merges && m.Id == part.MakerId);

        public static ICollection<ElementId> GetMergedParts(Part part)
        {
            PartMaker maker = part.Document.GetElement(part.MakerId) as PartMaker;
            return maker != null && maker.Merges ? maker.SourceIds.ToList() : new List<ElementId>();
        }

        private static Part NewPart(Document document, PartMaker maker, Element source)
        {
            var part = new Part(document)
            {
                Category = Category.GetCategory(document, BuiltInCategory.OST_Parts),
                OriginalCategoryId = source is Part sourcePart ? sourcePart.OriginalCategoryId : source.Category?.Id ?? ElementId.InvalidElementId,
                SourceId = maker.Merges ? ElementId.InvalidElementId : source.Id,
                MakerId = maker.Id,
                LevelId = source.LevelId,
                BoundingBox = (source as Part)?.BoundingBox,
            };
            return part;
        }
    }
}
