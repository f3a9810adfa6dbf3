using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T
{
    /// <summary>
    /// Frames the T joins of a wall: the places where other walls end against its side.
    /// </summary>
    public class TJoinCreator
    {
        private readonly WallFramingManager _frameManager;

        public TJoinCreator(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        /// <summary>
        /// Each wall ending against the framed wall gives a T join: its middle line runs up the
        /// frame, from the bottom to the top of the host's profile, where the joined wall's line
        /// meets the frame; a T join the frame had with that wall keeps its connection. The
        /// members of each join are placed clear of the boxes given, and a box as wide as the
        /// joined wall around each join is added to tJoinBoxes (a gap when the wall leaves one
        /// in the layer). The T joins of walls that no longer meet the frame go with their
        /// members. True when the user stopped it.
        /// </summary>
        public bool CreateTJoins(List<OrientedXYZBox> boxes, FramingUpdater updater, ref List<OrientedXYZBox> tJoinBoxes)
        {
            TotalFrame frame = _frameManager.Frame;
            Document doc = _frameManager.FrameHost.Document;
            frame.TJoinsManger ??= new TJoinManager();
            var existing = frame.TJoinsManger.TJoins ?? new List<TJoinInfo>();
            var tJoins = new List<TJoinInfo>();
            if (_frameManager.FrameHost.ParentHost is Wall)
            {
                double studB = _frameManager.FramingSymbols.VerticalStudSymbol?.B ?? 0;
                foreach (WallAndInteger join in WallConnectionUtilities.GetTTypeConnectionsFromWall(_frameManager.FrameHost, studB))
                {
                    Line centerLine = GetCenterLine(join);
                    if (centerLine == null || tJoins.Any(x => x.ConnectorWallUID == join.Wall0.UniqueId))
                    {
                        continue;
                    }

                    TJoinInfo tJoin = existing.FirstOrDefault(x => x.ConnectorWallUID == join.Wall0.UniqueId)
                        ?? new TJoinInfo { ConnectorWallUID = join.Wall0.UniqueId };
                    tJoin.CenterSegment ??= new VerticalFrameSegment(centerLine);
                    tJoin.CenterSegment.ProfileCurve.SetCurve(centerLine);
                    tJoins.Add(tJoin);
                    tJoinBoxes.Add(GetBox(centerLine, join.Wall0.Width, tJoin.LayerGap != null));
                }
            }

            foreach (TJoinInfo removed in existing.Where(x => !tJoins.Contains(x)))
            {
                removed.CenterSegment?.RemoveAllBeams(doc);
            }

            frame.TJoinsManger.TJoins = tJoins;
            foreach (TJoinInfo tJoin in tJoins.Where(x => x.ConnectionConfig?.CustomConnection != null))
            {
                if (new CustomTJoinFramer().CreateUpdate(_frameManager.FrameHost, doc, frame, tJoin, _frameManager.FrameHostLevel, boxes,
                        _frameManager.FrameHostProfile, tJoin.LayerGap))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The line up the frame where the joined wall's line, from its end at the join, meets
        /// the frame's plane, between the bottom and the top of the host's profile.
        /// </summary>
        private Line GetCenterLine(WallAndInteger join)
        {
            Curve joinedLine = join.Wall0.GetLocationCurveCurve();
            if (joinedLine == null)
            {
                return null;
            }

            XYZ point = _frameManager.DatumPlane.PointProjectionOnPlane(joinedLine.GetEndPoint(join.Wall0End));
            XYZ up = _frameManager.FramesVectors.BottomToTop;
            var profile = _frameManager.FrameHostProfileCurveModel;
            Line vertical = Line.CreateUnbound(point, up);
            XYZ bottom = (profile.BottomCurves ?? new List<Curve>())
                .Select(x => vertical.GetCurvesIntersectionPoint(x)).Where(x => x != null)
                .OrderBy(x => x.DotProduct(up)).FirstOrDefault();
            XYZ top = profile.IntersectWithTop(point, up, false);
            if (bottom == null || top == null || (top - bottom).DotProduct(up) < 1e-6)
            {
                return null;
            }

            return Line.CreateBound(bottom, top);
        }

        private OrientedXYZBox GetBox(Line centerLine, double width, bool isGap)
        {
            XYZ half = _frameManager.FramesVectors.LeftToRight * (width / 2);
            XYZ bottom = centerLine.GetEndPoint(0);
            XYZ top = centerLine.GetEndPoint(1);
            return new OrientedXYZBox(bottom - half, top - half, bottom + half, top + half, _frameManager.FramesVectors.Normal,
                _frameManager.FramesVectors.LeftToRight, isGap);
        }
    }
}
