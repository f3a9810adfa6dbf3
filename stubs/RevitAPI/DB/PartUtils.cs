// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.PartUtils, makes, divides and merges parts (one part a layer of a layered host, with its layer's box; divisions are recorded, no geometry is cut: the parts divided from a part keep its box).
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
                    part.BoundingBox = host is Wall ? LayerBox((Wall)host, depth, layer.Width) : SlabLayerBox(host, depth, layer.Width);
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

        /// <summary>The box of a floor's or roof's layer that starts at depth under the top of the host's box; null without a box.</summary>
        private static BoundingBoxXYZ SlabLayerBox(Element host, double depth, double width)
        {
            BoundingBoxXYZ box = host.get_BoundingBox(null);
            return box == null ? null : new BoundingBoxXYZ
            {
                Min = new XYZ(box.Min.X, box.Min.Y, box.Max.Z - depth - width),
                Max = new XYZ(box.Max.X, box.Max.Y, box.Max.Z - depth),
            };
        }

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
            foreach (ElementId id in elementIdsToDivide)
            {
                Element source = document.GetElement(id);
                if (source == null)
                    continue;
                // One part on each side of the dividing curves.
                NewPart(document, maker, source);
                NewPart(document, maker, source);
            }

            return maker;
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
