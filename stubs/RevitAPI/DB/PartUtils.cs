// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.PartUtils, makes, divides and merges parts (parts are recorded; no geometry is cut).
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
                NewPart(document, maker, host);
            }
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

        public static IList<Curve> GetSplittingCurves(Document document, ElementId partId) =>
            document.AllElements.OfType<PartMaker>().Where(m => m.SourceIds.Contains(partId)).SelectMany(m => m.SplittingCurves).ToList();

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
            };
            return part;
        }
    }
}
