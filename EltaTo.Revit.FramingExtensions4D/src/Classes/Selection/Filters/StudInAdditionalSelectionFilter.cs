/*
 * Wraps another selection filter used for interactive picking and narrows it to framing members
 * created by a frame's additional elements. For each picked element, the frame is found from the
 * element itself and the element's kind is looked up in that frame. That kind is then compared
 * either with the single kind mapped from the given AdditionalElementType or with the set of
 * additional kinds. A flag can open the filter to every element the inner filter allows.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    /// <summary>
    /// Accepts the elements the given filter allows that are members of an additional element of
    /// their frame: of the given kind only, or of any kind; members of no additional element
    /// only when allowed. References are never picked.
    /// </summary>
    public class StudInAdditionalSelectionFilter : ISelectionFilter
    {
        /// <summary>
        /// These are the kinds counted as additional when no single kind is required.
        /// AdditionalVerticalBlock is not one of them.
        /// </summary>
        private static readonly StudType[] AdditionalTypes =
            { StudType.HorAdditionalElementStud, StudType.VerAdditionalElementStud, StudType.VerAdditionalElementSupportStud };

        private readonly ISelectionFilter _filter;

        private readonly bool _onlyOfType;

        private readonly AdditionalElementType _additionalType;

        private readonly bool _allowStudsnotInAdditional;

        public StudInAdditionalSelectionFilter(ISelectionFilter filter, bool onlyOfType, AdditionalElementType additionalType,
            bool allowStudsnotInAdditional = false)
        {
            _filter = filter;
            _onlyOfType = onlyOfType;
            _additionalType = additionalType;
            _allowStudsnotInAdditional = allowStudsnotInAdditional;
        }

        public bool AllowElement(Element element)
        {
            // A null inner filter means there is no pre-check. A null element is always refused.
            if (element == null || (_filter != null && !_filter.AllowElement(element)))
            {
                return false;
            }

            // If the element has no frame, or its frame does not hold it, the kind becomes
            // INVALID. INVALID matches neither check below, so such an element passes only when
            // _allowStudsnotInAdditional is set.
            StudType studType = ExtractFrameRelatedDataFromElement.GetFrameFromStud(element)?.GetStudTypeOfElement(element) ?? StudType.INVALID;
            bool isAdditional = _onlyOfType ? studType == GetStudType(_additionalType) : AdditionalTypes.Contains(studType);
            // When _allowStudsnotInAdditional is true, the kind no longer matters and every
            // element the inner filter allows is accepted.
            return isAdditional || _allowStudsnotInAdditional;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            // Returning false limits picking to whole elements, so no face, edge or point on an
            // element can be chosen.
            return false;
        }

        private static StudType GetStudType(AdditionalElementType additionalType)
        {
            switch (additionalType)
            {
                case AdditionalElementType.Vertical:
                    return StudType.VerAdditionalElementStud;
                case AdditionalElementType.SupportStudVertical:
                    return StudType.VerAdditionalElementSupportStud;
                // Every value other than Vertical and SupportStudVertical maps to
                // HorAdditionalElementStud, so all other values are treated as horizontal.
                default:
                    return StudType.HorAdditionalElementStud;
            }
        }
    }
}
