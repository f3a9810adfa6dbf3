using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging
{
    public partial class VerticalFreeNoggingsFromHorSplitter
    {
        /// <summary>
        /// The stud a piece of a split stud was cut from; null when the element is no such piece.
        /// </summary>
        public static VerticalFrameSegment GetVerticalOriginalSegmentFromSplitedStudInstaceUid(TotalFrame frame, Document doc,
            string pieceUid)
        {
            return GetVerticalOriginalSegmentFromSplitedStudInstaceUid(frame, doc, pieceUid, out _);
        }

        /// <summary>
        /// The stud a free vertical nogging laid from a split stud stands in: the frame's stud
        /// segment one of whose members runs along the nogging's line, with that member's number in
        /// the segment. Null, and an empty number, when there is none.
        /// </summary>
        public static VerticalFrameSegment GetVerticalOriginalSegmentFromSplitedStudSegemt(TotalFrame frame, Document doc,
            VerticalFrameSegment nogging, out string beamIndexInSegment)
        {
            beamIndexInSegment = string.Empty;
            Curve curve = nogging?.ProfileCurve?.GetCurve();
            if (frame == null || doc == null || curve == null)
            {
                return null;
            }

            foreach (var segment in frame.GetStudSegments())
            {
                var members = segment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams;
                for (int index = 0; index < (members?.Count ?? 0); index++)
                {
                    if ((members[index]?.GetBeam(doc)?.Location as LocationCurve)?.Curve is Line line &&
                        IsAlong(line, curve.GetEndPoint(0)) && IsAlong(line, curve.GetEndPoint(1)))
                    {
                        beamIndexInSegment = index.ToString();
                        return segment;
                    }
                }
            }

            return null;
        }

        private static bool IsAlong(Line line, XYZ point)
        {
            XYZ start = line.GetEndPoint(0);
            XYZ direction = (line.GetEndPoint(1) - start).Normalize();
            XYZ offset = point - start;
            return (offset - direction * offset.DotProduct(direction)).GetLength() < 1e-3;
        }

        /// <summary>
        /// The stud segment whose split member has the piece (by its unique id); null when the
        /// element is no such piece.
        /// </summary>
        public static VerticalFrameSegment GetSplitedBeamSegmentBySplitedBeamSplitUid(TotalFrame frame, string pieceUid)
        {
            return GetVerticalOriginalSegmentFromSplitedStudInstaceUid(frame, null, pieceUid, out _);
        }

        /// <summary>
        /// The stud a piece of a split stud was cut from: the frame's stud segment one of whose
        /// members holds the piece (by its unique id) among its split pieces, with that member's
        /// number in the segment. Null, and an empty number, when the element is no such piece.
        /// </summary>
        public static VerticalFrameSegment GetVerticalOriginalSegmentFromSplitedStudInstaceUid(TotalFrame frame, Document doc,
            string pieceUid, out string beamIndexInSegment)
        {
            beamIndexInSegment = string.Empty;
            if (frame == null || string.IsNullOrEmpty(pieceUid))
            {
                return null;
            }

            foreach (var segment in frame.GetStudSegments())
            {
                var members = segment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams;
                for (int index = 0; index < (members?.Count ?? 0); index++)
                {
                    if (members[index]?.SplittedBeams?.Any(x => x?.BeamUID == pieceUid) == true)
                    {
                        beamIndexInSegment = index.ToString();
                        return segment;
                    }
                }
            }

            return null;
        }
    }
}
