using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace EltaTo.ElementUtils
{
    /// <summary>
    /// The selection of the active document: set, cleared, or asked of the user.
    /// </summary>
    public static class SelectionUtils
    {
        public static void ClearSelection(this UIDocument uiDoc)
        {
            uiDoc.Selection.SetElementIds(new List<ElementId>());
        }

        /// <summary>
        /// The elements the user has selected in the active document.
        /// </summary>
        public static List<Element> GetSelectionElements(UIDocument uiDoc)
        {
            return uiDoc.Selection.GetElementIds()
                .Select(id => uiDoc.Document.GetElement(id))
                .Where(element => element != null)
                .ToList();
        }

        /// <summary>
        /// The selected elements that the filter allows; with no filter, all selected elements.
        /// </summary>
        public static List<Element> GetElementsFromSelection(this UIDocument uiDoc, ISelectionFilter filter = null)
        {
            return GetSelectionElements(uiDoc).Where(element => filter == null || filter.AllowElement(element)).ToList();
        }

        /// <summary>
        /// The selected elements that the filter allows; when there are none, the user is asked to
        /// pick some.
        /// </summary>
        public static List<Element> GetSelectedElementsOrPrompt(UIDocument uiDoc, ISelectionFilter filter, string prompt)
        {
            var selected = GetElementsFromSelection(uiDoc, filter);
            return selected.Count > 0 ? selected : PromptUserToSelectInModelMulti(uiDoc, ObjectType.Element, filter, prompt);
        }

        /// <summary>
        /// The first selected element of the document that the filter allows; when there is
        /// none, the user is asked to pick one (null when the pick is cancelled).
        /// </summary>
        public static Element GetElementFromSelectionOrPrompt(Document doc, ISelectionFilter filter, string prompt)
        {
            var uiDoc = new UIDocument(doc);
            return GetElementsFromSelection(uiDoc, filter).FirstOrDefault()
                ?? PromptUserToSelectInModel(uiDoc, ObjectType.Element, filter, prompt);
        }

        /// <summary>
        /// Asks the user to pick elements that the filter allows; none when the pick is cancelled.
        /// The selection is emptied afterwards.
        /// </summary>
        public static List<Element> PromptUserToSelectInModelMulti(UIDocument uiDoc, ObjectType objectType, ISelectionFilter filter, string prompt)
        {
            try
            {
                return uiDoc.Selection.PickObjects(objectType, filter, prompt)
                    .Select(reference => uiDoc.Document.GetElement(reference))
                    .Where(element => element != null)
                    .ToList();
            }
            catch (OperationCanceledException)
            {
                return new List<Element>();
            }
            finally
            {
                ClearSelection(uiDoc);
            }
        }

        /// <summary>
        /// Selects the elements; when addToSelection is set, the ones already selected stay.
        /// </summary>
        public static void SelectElements(UIDocument uiDoc, ICollection<ElementId> elementIds, bool addToSelection)
        {
            List<ElementId> ids = new List<ElementId>();
            if (addToSelection)
            {
                ids.AddRange(uiDoc.Selection.GetElementIds());
            }
            ids.AddRange(elementIds);
            uiDoc.Selection.SetElementIds(ids);
        }

        /// <summary>
        /// Selects the elements; when addToSelection is set, the ones already selected stay.
        /// </summary>
        public static void SelectElements(this UIDocument uiDoc, IEnumerable<Element> elements, bool addToSelection)
        {
            SelectElements(uiDoc, elements.Select(element => element.Id).ToList(), addToSelection);
        }

        /// <summary>
        /// Selects the elements of the set; when addToSelection is set, the ones already selected stay.
        /// </summary>
        public static void SelectElements(UIDocument uiDoc, ElementSet elements, bool addToSelection)
        {
            SelectElements(uiDoc, elements.Cast<Element>().ToList(), addToSelection);
        }

        /// <summary>
        /// Selects the elements of these id values; when addToSelection is set, the ones already selected stay.
        /// </summary>
        public static void SelectElements(UIDocument uiDoc, ICollection<int> elementIds, bool addToSelection)
        {
            SelectElements(uiDoc, elementIds.Select(id => new ElementId(id)).ToList(), addToSelection);
        }

        /// <summary>
        /// Asks the user to pick one element that the filter allows; null when the pick is cancelled.
        /// When clearSelectionAfterPick is set, the selection is emptied once the pick is made.
        /// </summary>
        public static Element PromptUserToSelectInModel(this UIDocument uiDoc, ObjectType objectType, ISelectionFilter filter, string prompt, bool clearSelectionAfterPick = true)
        {
            try
            {
                Reference reference = uiDoc.Selection.PickObject(objectType, filter, prompt);
                return reference == null ? null : uiDoc.Document.GetElement(reference);
            }
            catch (OperationCanceledException)
            {
                return null;
            }
            finally
            {
                if (clearSelectionAfterPick)
                {
                    ClearSelection(uiDoc);
                }
            }
        }

        /// <summary>
        /// Asks the user to pick one element that the filter allows and gives the point the pick
        /// was made at; null (and no point) when the pick is cancelled. The selection is emptied
        /// once the pick is made.
        /// </summary>
        public static Element PromptUserToSelectInModel(this UIDocument uiDoc, ISelectionFilter selectionFilter, string prompt, out XYZ pickedPoint)
        {
            pickedPoint = null;
            try
            {
                Reference reference = uiDoc.Selection.PickObject(ObjectType.Element, selectionFilter, prompt);
                if (reference == null)
                {
                    return null;
                }

                pickedPoint = reference.GlobalPoint;
                return uiDoc.Document.GetElement(reference);
            }
            catch (OperationCanceledException)
            {
                return null;
            }
            finally
            {
                ClearSelection(uiDoc);
            }
        }

        /// <summary>
        /// Asks the user to pick one element that the filter allows and gives out the point the
        /// pick was made at; null (and no point) when the pick is cancelled. When
        /// clearSelectionAfterPick is set, the selection is emptied once the pick is made.
        /// </summary>
        public static Element PromptUserToSelectInModel(UIDocument uiDoc, ObjectType objectType, ISelectionFilter filter, string prompt, out XYZ pickPoint, bool clearSelectionAfterPick = true)
        {
            pickPoint = null;
            try
            {
                Reference reference = uiDoc.Selection.PickObject(objectType, filter, prompt);
                pickPoint = reference?.GlobalPoint;
                return reference == null ? null : uiDoc.Document.GetElement(reference);
            }
            catch (OperationCanceledException)
            {
                return null;
            }
            finally
            {
                if (clearSelectionAfterPick)
                {
                    ClearSelection(uiDoc);
                }
            }
        }

        /// <summary>
        /// Makes the element the only one selected; with show the view also turns to it.
        /// </summary>
        public static void SelectElement(UIDocument uiDoc, Element element, bool show)
        {
            if (uiDoc == null || element == null)
            {
                return;
            }
            uiDoc.Selection.SetElementIds(new List<ElementId> { element.Id });
            if (show)
            {
                uiDoc.ShowElements(element);
            }
        }

        /// <summary>
        /// Makes the elements the only ones selected; with show the view also turns to them.
        /// </summary>
        public static void SelectElementsInDocument(UIDocument uiDoc, ICollection<Element> elements, bool show = false)
        {
            if (uiDoc == null || elements == null)
            {
                return;
            }
            var ids = elements.Where(element => element != null).Select(element => element.Id).ToList();
            uiDoc.Selection.SetElementIds(ids);
            if (show && ids.Count > 0)
            {
                uiDoc.ShowElements(ids);
            }
        }

        /// <summary>
        /// Asks the user to pick elements one at a time until count are picked (any number when
        /// count is 0) or the pick is ended with Escape. An element picked again is skipped unless
        /// allowRepeatedPick is set. Null when nothing is picked, or when count is set and the
        /// picks fall short of it.
        /// </summary>
        public static List<Element> PromptUserToSelectInModelMultiEscape(UIDocument uiDoc, ObjectType objectType, ISelectionFilter filter, string prompt, bool clearSelectionAfterPick, int count, bool allowRepeatedPick = false)
        {
            var picked = new List<Element>();
            while (count <= 0 || picked.Count < count)
            {
                Element element = PromptUserToSelectInModel(uiDoc, objectType, filter, prompt, clearSelectionAfterPick);
                if (element == null)
                {
                    break;
                }
                if (allowRepeatedPick || picked.All(p => p.Id != element.Id))
                {
                    picked.Add(element);
                }
            }
            return picked.Count == 0 || (count > 0 && picked.Count < count) ? null : picked;
        }

        /// <summary>
        /// The selected family instances that the filter allows; when there are none, the user is
        /// asked to pick some. Empty when the pick is cancelled.
        /// </summary>
        public static List<FamilyInstance> GetSelectedFamilyInstancesOrPrompt(UIDocument uiDoc, ISelectionFilter filter, string prompt)
        {
            var selected = GetElementsFromSelection(uiDoc, filter).OfType<FamilyInstance>().ToList();
            if (selected.Any())
            {
                return selected;
            }
            try
            {
                return uiDoc.Selection.PickObjects(ObjectType.Element, filter, prompt)
                    .Select(reference => uiDoc.Document.GetElement(reference))
                    .OfType<FamilyInstance>()
                    .ToList();
            }
            catch (OperationCanceledException)
            {
                return new List<FamilyInstance>();
            }
        }

        /// <summary>
        /// Asks the user to pick one object (an element, face, edge...) of the active document;
        /// null when the pick is cancelled.
        /// </summary>
        public static Reference PromptUserToSelectAndGetReference(UIApplication uiApp, ObjectType objectType, ISelectionFilter filter, string prompt)
        {
            try
            {
                return uiApp.ActiveUIDocument.Selection.PickObject(objectType, filter, prompt);
            }
            catch (OperationCanceledException)
            {
                return null;
            }
        }

        /// <summary>
        /// As the overload for a document, in the application's active document.
        /// </summary>
        public static Element PromptUserToSelectInModel(UIApplication uiApp, ObjectType objectType, ISelectionFilter filter, string prompt, bool clearSelectionAfterPick = true)
        {
            return PromptUserToSelectInModel(uiApp.ActiveUIDocument, objectType, filter, prompt, clearSelectionAfterPick);
        }
    }
}
