// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ElementTransformUtils, moves, rotates and copies elements.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class ElementTransformUtils
    {
        public static void MoveElement(Document document, ElementId elementToMove, XYZ translation) =>
            document.GetElement(elementToMove)?.Location?.Move(translation);

        public static void RotateElement(Document document, ElementId elementToRotate, Line axis, double angle) =>
            document.GetElement(elementToRotate)?.Location?.Rotate(axis, angle);

        public static void RotateElements(Document document, ICollection<ElementId> elementsToRotate, Line axis, double angle)
        {
            foreach (ElementId id in elementsToRotate)
                RotateElement(document, id, axis, angle);
        }

        public static IList<ElementId> MirrorElements(Document document, ICollection<ElementId> elementsToMirror, Plane plane, bool mirrorCopies)
        {
            Transform reflection = Transform.CreateReflection(plane);
            var mirrored = new List<ElementId>();
            foreach (Element element in elementsToMirror.Select(document.GetElement).Where(e => e != null).ToList())
            {
                Element target = mirrorCopies ? element.CopyInto(document) : element;
                if (target.Location is LocationCurve curve)
                    curve.Curve = curve.Curve.CreateTransformed(reflection);
                else if (target.Location is LocationPoint point)
                    point.Point = reflection.OfPoint(point.Point);
                if (target is FamilyInstance instance)
                    instance.Mirrored = !instance.Mirrored;
                mirrored.Add(target.Id);
            }
            return mirrored;
        }

        public static ICollection<ElementId> CopyElement(Document document, ElementId elementToCopy, XYZ translation) =>
            CopyElements(document, new List<ElementId> { elementToCopy }, translation);

        public static ICollection<ElementId> CopyElements(Document document, ICollection<ElementId> elementsToCopy, XYZ translation)
        {
            var copies = new List<ElementId>();
            foreach (Element element in elementsToCopy.Select(document.GetElement).Where(e => e != null).ToList())
                copies.Add(CopyMoved(document, element, translation).Id);

            return copies;
        }

        /// <summary>
        /// A copy of the element moved by the translation, with what goes with it: a group's members (in the copied
        /// group), the parts made of the element (with their makers and the parts divided from them).
        /// </summary>
        private static Element CopyMoved(Document document, Element element, XYZ translation)
        {
            Element copy = element.CopyInto(document);
            copy.Location?.Move(translation);
            copy.Geometry = copy.Geometry?.GetTransformed(Transform.CreateTranslation(translation));
            if (copy.BoundingBox != null)
                copy.BoundingBox = new BoundingBoxXYZ { Min = copy.BoundingBox.Min + translation, Max = copy.BoundingBox.Max + translation };
            if (element is Group)
            {
                foreach (Element member in document.AllElements.Where(e => e.GroupId == element.Id).ToList())
                    CopyMoved(document, member, translation).GroupId = copy.Id;
            }

            foreach (PartMaker maker in document.AllElements.OfType<PartMaker>().Where(m => !m.Merges && m.SourceIds.Contains(element.Id)).ToList())
            {
                var makerCopy = new PartMaker(document);
                makerCopy.SourceIds.Add(copy.Id);
                makerCopy.SplittingCurves.AddRange(maker.SplittingCurves.Select(c => c.CreateTransformed(Transform.CreateTranslation(translation))));
                foreach (Part part in document.AllElements.OfType<Part>().Where(p => p.MakerId == maker.Id && p.SourceId == element.Id).ToList())
                {
                    var partCopy = (Part)CopyMoved(document, part, translation);
                    partCopy.SourceId = copy.Id;
                    partCopy.MakerId = makerCopy.Id;
                }
            }

            return copy;
        }

        public static ICollection<ElementId> CopyElements(Document sourceDocument, ICollection<ElementId> elementsToCopy, Document destinationDocument, Transform transform, CopyPasteOptions options)
        {
            var copies = new List<ElementId>();
            foreach (Element element in elementsToCopy.Select(sourceDocument.GetElement).Where(e => e != null))
            {
                Element copy = element.CopyInto(destinationDocument);
                if (transform != null && copy.Location is LocationCurve curve)
                    curve.Curve = curve.Curve.CreateTransformed(transform);
                else if (transform != null && copy.Location is LocationPoint point)
                    point.Point = transform.OfPoint(point.Point);
                copies.Add(copy.Id);
            }

            return copies;
        }
    }
}
