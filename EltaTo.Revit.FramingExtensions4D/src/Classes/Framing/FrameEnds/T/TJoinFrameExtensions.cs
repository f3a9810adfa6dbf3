using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T
{
    /// <summary>
    /// Fits the T joins of a frame to its plates once the plates are placed.
    /// </summary>
    public class TJoinFrameExtensions
    {
        private const double Tolerance = 1e-6;

        private readonly WallFramingManager _frameManager;

        public TJoinFrameExtensions(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        /// <summary>
        /// The middle line of each T join is extended or shortened to run from the bottom plate
        /// to the top plate it stands between; a join whose line changed has its members placed
        /// again, clear of the boxes given.
        /// </summary>
        public void FixTJoinsAndExtendIfNeeded(FramingUpdater updater, List<OrientedXYZBox> boxes)
        {
            TotalFrame frame = _frameManager.Frame;
            Document doc = _frameManager.FrameHost.Document;
            XYZ up = _frameManager.FramesVectors.BottomToTop;
            foreach (TJoinInfo tJoin in frame.TJoinsManger?.TJoins ?? new List<TJoinInfo>())
            {
                Line line = tJoin.CenterSegment?.ProfileCurve?.GetLine();
                if (line == null)
                {
                    continue;
                }

                Line vertical = Line.CreateUnbound(line.GetEndPoint(0), up);
                XYZ bottom = Meet(vertical, frame.GetBottomPlateSegments(false), up, true) ?? line.GetEndPoint(0);
                XYZ top = Meet(vertical, frame.GetTopPlateSegments(false), up, false) ?? line.GetEndPoint(1);
                if ((top - bottom).DotProduct(up) < Tolerance
                    || (bottom.IsAlmostEqualTo(line.GetEndPoint(0)) && top.IsAlmostEqualTo(line.GetEndPoint(1))))
                {
                    continue;
                }

                tJoin.CenterSegment.ProfileCurve.SetCurve(Line.CreateBound(bottom, top));
                if (tJoin.ConnectionConfig?.CustomConnection != null)
                {
                    new CustomTJoinFramer().CreateUpdate(_frameManager.FrameHost, doc, frame, tJoin, _frameManager.FrameHostLevel, boxes,
                        updater.FrameHostProfile, tJoin.LayerGap);
                }
            }
        }

        /// <summary>
        /// Where the upright line meets the plates' lines: the highest point for the bottom
        /// plates, the lowest for the top plates.
        /// </summary>
        private static XYZ Meet(Line vertical, List<ProfileSegment> plates, XYZ up, bool highest)
        {
            var points = plates.Where(x => x?.ProfileCurve != null)
                .Select(x => vertical.GetCurvesIntersectionPoint(x.ProfileCurve.GetCurve())).Where(x => x != null).ToList();
            if (points.Count == 0)
            {
                return null;
            }

            return highest ? points.OrderByDescending(x => x.DotProduct(up)).First() : points.OrderBy(x => x.DotProduct(up)).First();
        }
    }
}
