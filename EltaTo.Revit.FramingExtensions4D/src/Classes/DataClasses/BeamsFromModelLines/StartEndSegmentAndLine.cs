/*
 * Pairs a model line being turned into an element (CurrentSegment) with the anchors at its start
 * and end. Both anchors stay null until a resolving stage fills them.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.BeamsFromModelLines
{
    public class StartEndSegmentAndLine
    {
        public LineBeamAndSegmentUID StartSegment;
        public LineBeamAndSegmentUID EndSegment;
        public LineBeamAndSegmentUID CurrentSegment;

        public StartEndSegmentAndLine(LineBeamAndSegmentUID currentSegment, LineBeamAndSegmentUID startSegment, LineBeamAndSegmentUID endSegment)
        {
            CurrentSegment = currentSegment;
            StartSegment = startSegment;
            EndSegment = endSegment;
        }
    }
}
