// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ElementTransformUtils, moves, rotates and copies elements.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class ElementTransformUtils
    {
        /// <summary>
        /// A missing element, or one without a Location, is skipped silently here; Revit throws
        /// ArgumentException for an element that is not in the document or cannot be moved.
        /// </summary>
        public static void MoveElement(Document document, ElementId elementToMove, XYZ translation) =>
            document.GetElement(elementToMove)?.Location?.Move(translation);

        /// <summary>
        /// A missing element or one without a Location is skipped silently here, as in MoveElement,
        /// where Revit throws ArgumentException.
        /// </summary>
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
                // Only the Location and the Mirrored flag change here, and Geometry and
                // BoundingBox stay as they were; in Revit the mirrored element's geometry is
                // reflected as well.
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

        /// <summary>
        /// Copies of the elements in the other document. Types whose kind, family and name the destination already holds
        /// are not copied: the options' handler is asked, and the destination's types are used or (Abort) nothing is
        /// copied and the copy throws. A copied family type goes to the family copied with it, else to the destination's
        /// family of that name, else to a copy of its family.
        /// </summary>
        public static ICollection<ElementId> CopyElements(Document sourceDocument, ICollection<ElementId> elementsToCopy, Document destinationDocument, Transform transform, CopyPasteOptions options)
        {
            var elements = elementsToCopy.Select(sourceDocument.GetElement).Where(e => e != null).ToList();
            var duplicates = elements.OfType<ElementType>().Where(t => destinationDocument.AllElements.OfType<ElementType>()
                .Any(d => d.GetType() == t.GetType() && d.FamilyName == t.FamilyName && d.Name == t.Name)).ToList();
            if (duplicates.Count > 0 && options?.GetDuplicateTypeNamesHandler()?.OnDuplicateTypeNamesFound(new DuplicateTypeNamesHandlerArgs()) == DuplicateTypeAction.Abort)
                throw new Exceptions.OperationCanceledException("The copy was abandoned on types of names the destination holds.");

            var copied = new Dictionary<Element, Element>();
            var copies = new List<ElementId>();
            foreach (Element element in elements.Except(duplicates))
            {
                Element copy = element.CopyInto(destinationDocument);
                copied[element] = copy;
                // The transform reaches only a curve or point Location here and leaves Geometry
                // and BoundingBox untouched, while Revit applies it to the whole copied element.
                if (transform != null && copy.Location is LocationCurve curve)
                    curve.Curve = curve.Curve.CreateTransformed(transform);
                else if (transform != null && copy.Location is LocationPoint point)
                    point.Point = transform.OfPoint(point.Point);
                copies.Add(copy.Id);
            }

            foreach (FamilySymbol symbol in copied.Values.OfType<FamilySymbol>().Where(s => s.Family != null && s.Family.Document != destinationDocument).ToList())
            {
                symbol.Family = copied.TryGetValue(symbol.Family, out Element family) ? (Family)family
                    : destinationDocument.AllElements.OfType<Family>().FirstOrDefault(f => f.Name == symbol.Family.Name)
                    ?? (Family)(copied[symbol.Family] = symbol.Family.CopyInto(destinationDocument));
            }

            return copies;
        }
    }
}
