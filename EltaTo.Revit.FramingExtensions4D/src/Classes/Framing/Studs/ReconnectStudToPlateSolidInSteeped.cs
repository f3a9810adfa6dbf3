/*
 * Joins the geometry of each stud to each top or bottom plate beam that one of its ends lies
 * against. Reconnect runs only when the top or the bottom profile has at least two segments. It
 * gathers the plate beams with their location curves, tests every stud end against every plate
 * line, and joins the pairs not yet joined.
 */
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    /// <summary>
    /// In a frame whose top or bottom steps or slopes, the studs join the solids of the plates
    /// their ends stand against, which the host does not join on its own there.
    /// </summary>
    public class ReconnectStudToPlateSolidInSteeped
    {
        private readonly WallFramingManager _frameManager;

        public ReconnectStudToPlateSolidInSteeped(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        public void Reconnect()
        {
            var frame = _frameManager.Frame;
            // With fewer than two segments at both top and bottom, the frame is left untouched.
            if (frame.GetTopPlateSegments().Count < 2 && frame.GetBottomPlateSegments(false).Count < 2)
            {
                return;
            }

            Document doc = _frameManager.FrameHost.Document;
            var plates = frame.GetTopPlateSegments().Concat(frame.GetBottomPlateSegments(false))
                .SelectMany(x => x.GetAllBeams(doc))
                .Select(x => new { Beam = x, Line = LocationUtils.GetLocationCurveCurve(x) })
                .Where(x => x.Line != null).ToList();
            foreach (FamilyInstance stud in frame.GetAllFrameBeams(doc, false, false).Where(BeamCreator.IsStudForFormulas))
            {
                Curve studLine = LocationUtils.GetLocationCurveCurve(stud);
                if (studLine == null)
                {
                    continue;
                }

                foreach (var plate in plates)
                {
                    // An end counts as touching when it lies within half of FramingBeamUtils.GetH
                    // of the plate's line. The extra 1e-6 lets an end exactly on that boundary
                    // still count.
                    double reach = FramingBeamUtils.GetH(plate.Beam) / 2 + 1e-6;
                    bool touches = plate.Line.Distance(studLine.GetEndPoint(0)) <= reach || plate.Line.Distance(studLine.GetEndPoint(1)) <= reach;
                    // Pairs already joined are skipped, so running Reconnect again adds no joins.
                    if (touches && !JoinGeometryUtils.AreElementsJoined(doc, stud, plate.Beam))
                    {
                        JoinGeometryUtils.JoinGeometry(doc, stud, plate.Beam);
                    }
                }
            }
        }
    }
}
