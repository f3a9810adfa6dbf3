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
            foreach (Element element in elementsToCopy.Select(document.GetElement).Where(e => e != null))
            {
                Element copy = element.CopyInto(document);
                copy.Location?.Move(translation);
                copy.Geometry = copy.Geometry?.GetTransformed(Transform.CreateTranslation(translation));
                copies.Add(copy.Id);
            }

            return copies;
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
