using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    /// <summary>
    /// Elements moved or copied in the model.
    /// </summary>
    public static class TransformationUtils
    {
        /// <summary>
        /// Turns the element about the axis by the angle (radians); with regenerate the document
        /// is regenerated afterwards, so the element's new placement can be read.
        /// </summary>
        public static void RotateElement(Element element, Line axis, double angle, bool regenerate)
        {
            ElementTransformUtils.RotateElement(element.Document, element.Id, axis, angle);
            if (regenerate)
            {
                DocumentRefreshUtils.RegenerateDocument(element.Document);
            }
        }

        /// <summary>
        /// Arrays the elements in a line without tying the copies to them: count members in all,
        /// the given elements being the first and each further member a copy moved by one more
        /// step of translation. Returns the members' elements in order, the given ones first; an
        /// empty list for no elements or a count below two. Runs in its own transaction unless one
        /// is open on the document.
        /// </summary>
        public static List<Element> ArrayElementsWithoutAssociation(View view, List<Element> elements, int count, XYZ translation)
        {
            var result = new List<Element>();
            if (elements == null || elements.Count == 0 || count < 2)
                return result;

            Document document = elements[0].Document;
            List<ElementId> ids = elements.Select(element => element.Id).ToList();
            Transaction transaction = null;
            if (!document.IsModifiable)
            {
                transaction = new Transaction(document, "Array elements");
                transaction.Start();
            }

            result.AddRange(elements);
            for (int member = 1; member < count; member++)
            {
                foreach (ElementId copyId in ElementTransformUtils.CopyElements(document, ids, translation.Multiply(member)))
                    result.Add(document.GetElement(copyId));
            }

            transaction?.Commit();
            return result;
        }
    }
}
