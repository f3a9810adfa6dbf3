using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    /// <summary>
    /// Lays the studs of a framed frame out again: each new stud takes the id and the beams of the
    /// old stud at its place in its group, so beams are moved rather than made again and what is
    /// stored for the stud (its splits) stays with it, and the beams of old studs left over are
    /// deleted.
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
            foreach (var group in newGroups)
            {
                var oldSegments = oldGroups.Where(x => x.Side == group.Side).SelectMany(x => x.Segments).ToList();
                for (var i = 0; i < oldSegments.Count; i++)
                {
                    if (i < group.Segments.Count)
                    {
                        group.Segments[i].UID = oldSegments[i].UID;
                        group.Segments[i].ProfileCurve.FramingBeamsMngr = oldSegments[i].ProfileCurve.FramingBeamsMngr;
                    }
                    else
                        oldSegments[i].RemoveAllBeams(doc);
                }
            }

            frame.VerticalSegmentGroups = newGroups;
            PlaceStudMembers();
        }
    }
}
