/*
 * Decides, during an interactive pick, which elements and references the user may choose.
 * AllowElement refuses elements with no category, element types, elements outside the allowed
 * categories and, when asked, anything but a family instance; only then does it consult the
 * additional filter. AllowReference acts only when linked elements are allowed: it resolves the
 * reference to a link in the given document and runs AllowElement on the linked element. Only the
 * constructor that takes a document sets the document and the link flag, so filters built any
 * other way allow every reference.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace EltaTo.ElementUtils.SelectionFilter
{
    /// <summary>
    /// Lets the user pick only elements of the allowed categories (only family instances when
    /// CheckIfElementIsInstance is set) that the additional filter, if any, allows too.
    /// </summary>
    public class ElementCategoryFilter : ISelectionFilter
    {
        /// <summary>
        /// Asked last, only after the category and instance tests pass; null means no further test.
        /// </summary>
        private readonly ISelectionFilter _additionalFilter;
        /// <summary>
        /// Used to resolve a picked reference to a link instance; null unless given, and then
        /// AllowReference allows every reference.
        /// </summary>
        private readonly Document _document;
        private readonly bool _allowLinkedElements;

        public ElementCategoryFilter(BuiltInCategory[] allowedCategories, bool checkIfElementIsInstance, ISelectionFilter additionalFilter)
        {
            AllowedCategories = allowedCategories.ToList();
            CheckIfElementIsInstance = checkIfElementIsInstance;
            _additionalFilter = additionalFilter;
        }

        public ElementCategoryFilter(BuiltInCategory[] allowedCategories)
            : this(allowedCategories, false, null)
        {
        }

        public ElementCategoryFilter(BuiltInCategory allowedCategory, ISelectionFilter additionalFilter, bool checkIfElementIsInstance)
            : this(new[] { allowedCategory }, checkIfElementIsInstance, additionalFilter)
        {
        }

        /// <summary>
        /// Elements of the category in the document; with allowLinkedElements also the links, and
        /// within them the elements of the category.
        /// </summary>
        public ElementCategoryFilter(BuiltInCategory allowedCategory, Document document, bool allowLinkedElements)
            : this(new[] { allowedCategory }, false, null)
        {
            _document = document;
            _allowLinkedElements = allowLinkedElements;
        }

        public List<BuiltInCategory> AllowedCategories { get; }

        public bool CheckIfElementIsInstance { get; }

        public virtual bool AllowElement(Element element)
        {
            // A link instance must pass before the category test, or the pick could never reach
            // the elements inside the link.
            if (_allowLinkedElements && element is RevitLinkInstance)
            {
                return true;
            }
            if (element?.Category == null || element is ElementType)
            {
                return false;
            }
            // Compares each enum value, as a number, with the category id's value.
            if (!AllowedCategories.Any(c => (long)c == element.Category.Id.Value))
            {
                return false;
            }
            if (CheckIfElementIsInstance && !(element is FamilyInstance))
            {
                return false;
            }
            return _additionalFilter == null || _additionalFilter.AllowElement(element);
        }

        public virtual bool AllowReference(Reference reference, XYZ position)
        {
            if (_allowLinkedElements && _document?.GetElement(reference) is RevitLinkInstance link)
            {
                // A linked element faces the same tests as a host element; a link whose document
                // is not loaded yields null, which AllowElement refuses.
                return AllowElement(link.GetLinkDocument()?.GetElement(reference.LinkedElementId));
            }
            return true;
        }
    }
}
