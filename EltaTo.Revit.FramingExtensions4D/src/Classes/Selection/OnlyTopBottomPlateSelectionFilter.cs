/*
 * Limits a Revit pick to plate members of a set of frames: an element passes when any frame's
 * plate segment search finds its unique id.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// Accepts only the plates (top and bottom plates, top covers and bottom pads) of the given
    /// frames.
    /// </summary>
    public class OnlyTopBottomPlateSelectionFilter : ISelectionFilter
    {
        private readonly List<TotalFrame> _frames;

        public OnlyTopBottomPlateSelectionFilter(IEnumerable<TotalFrame> frames)
        {
            // Null entries are dropped so AllowElement can call each frame directly; a null or
            // empty collection leaves nothing allowed.
            _frames = frames?.Where(x => x != null).ToList() ?? new List<TotalFrame>();
        }

        public bool AllowElement(Element elem)
        {
            return elem != null && _frames.Any(frame => frame.SearchAnyPlateSegmentByBeamUid(elem.UniqueId) != null);
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            // Only whole elements can be picked, never faces or edges.
            return false;
        }
    }
}
