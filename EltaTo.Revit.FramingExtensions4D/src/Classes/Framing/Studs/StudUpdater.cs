using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    /// <summary>
    /// Lays the studs of a framed frame out again: each new stud takes the id and the beams of the
    /// old stud at its place in its group (or, a stud new to its side, of an old stud left over on
    /// the other side), so beams are moved rather than made again and what is stored for the stud
    /// (its splits) stays with it, and the beams of old studs left over are deleted.
    /// </summary>
    public class StudUpdater : StudCreatorUpdaterBase
    {
        public StudUpdater(WallFramingManager frameManager, FrameBoxes frameBoxes) : base(frameManager, frameBoxes)
        {
        }

        public void UpdateStuds()
        {
            var frame = _frameManager.Frame;
            var doc = _frameManager.FrameHost.Document;
            var oldGroups = frame.VerticalSegmentGroups ?? new System.Collections.Generic.List<VerticalFrameSegmentGroup>();
            var newGroups = GetStudGroups();
            var leftOver = new System.Collections.Generic.List<VerticalFrameSegment>();
            var unmatched = new System.Collections.Generic.List<VerticalFrameSegment>();
            foreach (var group in newGroups)
            {
                var oldSegments = oldGroups.Where(x => x.Side == group.Side).SelectMany(x => x.Segments).ToList();
                for (var i = 0; i < oldSegments.Count; i++)
                {
                    if (i < group.Segments.Count)
                        TakeOver(group.Segments[i], oldSegments[i]);
                    else
                        leftOver.Add(oldSegments[i]);
                }

                unmatched.AddRange(group.Segments.Skip(oldSegments.Count));
            }

            // Studs new to their side (a frame now laid from its other end) take the old studs left over on the
            // other side, both in their order along the frame.
            var leftToRight = _frameManager.FrameHost.Fv.LeftToRight;
            leftOver = leftOver.OrderBy(x => x.ProfileCurve.GetStartPoint().DotProduct(leftToRight)).ToList();
            unmatched = unmatched.OrderBy(x => x.ProfileCurve.GetStartPoint().DotProduct(leftToRight)).ToList();
            for (var i = 0; i < leftOver.Count; i++)
            {
                if (i < unmatched.Count)
                    TakeOver(unmatched[i], leftOver[i]);
                else
                    leftOver[i].RemoveAllBeams(doc);
            }

            frame.VerticalSegmentGroups = newGroups;
            PlaceStudMembers();
        }

        private static void TakeOver(VerticalFrameSegment segment, VerticalFrameSegment old)
        {
            segment.UID = old.UID;
            segment.ProfileCurve.FramingBeamsMngr = old.ProfileCurve.FramingBeamsMngr;
        }
    }
}
