using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock
{
    /// <summary>
    /// A block of vertical members added to a frame: its settings, the segment it made and the
    /// frame member it is measured from.
    /// </summary>
    public interface IVerticalBlock
    {
        AdditionalVerticalBlockSettings Settings { get; set; }

        FrameSegment CreatedSegment { get; set; }

        LineBeamAndSegmentUID StartSegment { get; set; }

        Line GetStartSegmentLine(Document doc, TotalFrame frame);
    }
}
