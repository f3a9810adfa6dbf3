/*
 * Limits interactive picking to the members of one TotalFrame. After the optional inner filter,
 * membership is checked by the element's UniqueId through the frame search extensions. That check
 * covers regular segments, brace groups, and copied or added external elements.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// Accepts the elements the given filter allows that are members of the given frame; brace
    /// beams are left out when asked. References are never picked.
    /// </summary>
    public class StudInNeededFrameSelectionFilter : ISelectionFilter
    {
        private readonly TotalFrame _frame;

        private readonly ISelectionFilter _filter;

        public StudInNeededFrameSelectionFilter(TotalFrame frame, ISelectionFilter filter)
        {
            _frame = frame;
            _filter = filter;
        }

        /// <summary>
        /// Read on every AllowElement call, so a change takes effect from the next element the
        /// picker tests.
        /// </summary>
        public bool DontAcceptBraceBeams { get; set; }

        public bool AllowElement(Element element)
        {
            // Without a frame, nothing can be accepted.
            if (element == null || _frame == null || (_filter != null && !_filter.AllowElement(element)))
            {
                return false;
            }

            // Braces are caught in two ways: as a BracingStud segment, or as an item of a brace
            // group. The second check is needed because GetStudTypeOfElement does not see brace
            // group items and returns INVALID for them.
            if (DontAcceptBraceBeams && (_frame.GetStudTypeOfElement(element) == StudType.BracingStud
                                         || _frame.FindBracingGroupSegmentByBeamUid(element.UniqueId) != null))
            {
                return false;
            }

            return _frame.ContainsElement(element.UniqueId);
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
