/*
 * Describes one additional vertical block: the frame segment holding its beams, its settings, and
 * a reference to the stud it starts from. Settings and StartSegment start as new instances, so
 * they are non-null unless assigned null.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock
{
    public class AdditionalVerticalBlock : IVerticalBlock
    {
        public FrameSegment CreatedSegment { get; set; }

        public AdditionalVerticalBlockSettings Settings { get; set; } =
            new AdditionalVerticalBlockSettings();

        public LineBeamAndSegmentUID StartSegment { get; set; } =
            new LineBeamAndSegmentUID();

        /// <summary>
        /// Refreshes StartSegment against the document before reading SegmentLine, so the line
        /// reflects the current beam; returns null when StartSegment is null.
        /// </summary>
        public Line GetStartSegmentLine(Document doc, TotalFrame frame)
        {
            if (StartSegment != null)
            {
                StartSegment.GetSegmentBeamAndRefreshInfo(doc, frame, false);
                return StartSegment.SegmentLine;
            }
            return null;
        }

        /// <summary>
        /// Same refresh as GetStartSegmentLine, but returns the element; a null StartSegment gives
        /// null.
        /// </summary>
        public Element GetStartSegmentElement(Document doc, TotalFrame frame)
        {
            return StartSegment?.GetSegmentBeamAndRefreshInfo(doc, frame, false);
        }
    }
}
