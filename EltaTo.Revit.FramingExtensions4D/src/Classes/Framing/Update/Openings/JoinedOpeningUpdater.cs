using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using EltaTo.Revit.FramingExtensions4D.Classes.Intersect;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    /// <summary>
    /// Frames openings joined side by side: lays the pieces of their top and bottom edges the
    /// headers and sills are laid over (neighbouring openings whose edges run on one line share a
    /// piece), gives each piece its cripples and each opening its pair of top trimmers, and lays
    /// the top cripples over the headers.
    /// </summary>
    public class JoinedOpeningUpdater
    {
        private const double Tolerance = 1e-6;

        private readonly FramingHost _frameHost;
        private readonly TotalFrame _frame;
        private readonly double _currentLayerWidth;
        private readonly IProfileIntersectionProvider _intersectionProvider;
        private readonly FrameVectors _fv;
        private readonly FamilySymbol _studSymbol;
        private readonly WallFramingManager _frameManager;
        private bool _alignWithStuds;

        public JoinedOpeningUpdater(FramingHost frameHost, Level level, TotalFrame frame, double currentLayerWidth, IProfileIntersectionProvider intersectionProvider,
            FrameVectors fv, FamilySymbol studSymbol, WallFramingManager frameManager)
        {
            _frameHost = frameHost;
            _frame = frame;
            _currentLayerWidth = currentLayerWidth;
            _intersectionProvider = intersectionProvider;
            _fv = fv;
            _studSymbol = studSymbol;
            _frameManager = frameManager;
        }

        /// <summary>
        /// Orders the openings of the join from left to right and gives the join the trimmers
        /// between each two neighbours, two top trimmer managers for each opening and, for each
        /// two neighbours, the joined opening configuration that the range of their join's width
        /// names, keeping those it has.
        /// </summary>
        public void Init(JoinedFrameOpening joinedOpening)
        {
            joinedOpening.OpeningsInJoin = joinedOpening.OpeningsInJoin
                .Where(x => x?.OpeningInfo != null)
                .OrderBy(x => x.OpeningInfo.GetLeftLine(_fv)?.GetEndPoint(0).DotProduct(_fv.LeftToRight) ?? 0)
                .ToList();
            int count = joinedOpening.OpeningsInJoin.Count;
            Resize(joinedOpening.OtherTrimmerManagers, System.Math.Max(0, count - 1), i => new InBetweenTrimmers
            {
                Uid = joinedOpening.OpeningsInJoin[i].OpeningInfo.OpeningUID + "|" + joinedOpening.OpeningsInJoin[i + 1].OpeningInfo.OpeningUID,
                Left = new MainTrimmerStudManager(),
                Middle = new MainTrimmerStudManager(),
                Right = new MainTrimmerStudManager(),
                RotatedCenter = new MainTrimmerStudManager()
            });
            for (int i = 0; i < count - 1; i++)
            {
                joinedOpening.OtherTrimmerManagers[i].GapWidth = GetGapWidth(joinedOpening.OpeningsInJoin[i], joinedOpening.OpeningsInJoin[i + 1]);
            }

            Resize(joinedOpening.TopTrimmerManagers, 2 * count, i => new TrimmerStudManager());
            Resize(joinedOpening.InBetweens.InBetweens, System.Math.Max(0, count - 1), i => new InBetweenVerticalOpeningJoin
            {
                Uid = joinedOpening.OtherTrimmerManagers[i].Uid,
                InBetween = joinedOpening.OtherTrimmerManagers[i],
                Config = OpeningConfigurationFromRanges.GetJoinedOpeningConfig(joinedOpening.OpeningsInJoin[i], joinedOpening.OpeningsInJoin[i + 1],
                    joinedOpening.OtherTrimmerManagers[i].GapWidth, _frame, _frameHost)
            });
        }

        /// <summary>
        /// Lays the header and sill pieces over the openings' edges and one cripple manager for
        /// each piece, with the settings of the most left opening of the piece; the cripples are
        /// aligned with the frame's studs when asked.
        /// </summary>
        public void CalculateIntermediateData(JoinedFrameOpening joinedOpening, bool alignWithStuds)
        {
            _alignWithStuds = alignWithStuds;
            Document doc = _frameHost.Document;
            List<List<FrameOpening>> topGroups = GroupByEdge(joinedOpening.OpeningsInJoin, x => x.OpeningInfo.GetTopCurveWithBothOpeningOffsets(_fv, x, true, false, false));
            List<List<FrameOpening>> bottomGroups = GroupByEdge(joinedOpening.OpeningsInJoin, x => x.OpeningInfo.GetBottomCurveWithOpeningOffset(_fv, x, true));

            DeleteMembers(doc, joinedOpening.HeaderPool.SharedSegments.Skip(topGroups.Count).SelectMany(x => x.Header.GetAllBeams(doc, false)));
            DeleteMembers(doc, joinedOpening.SillPool.SharedSegments.Skip(bottomGroups.Count).SelectMany(x => x.Sill.GetAllBeams(doc, false)));
            Resize(joinedOpening.HeaderPool.SharedSegments, topGroups.Count, i => new SharedSegmentAndHeader(topGroups[i][0], doc, _frame));
            Resize(joinedOpening.SillPool.SharedSegments, bottomGroups.Count, i => new SharedSegmentAndSill(bottomGroups[i][0], doc, _frame));
            for (int i = 0; i < topGroups.Count; i++)
            {
                SharedSegmentAndHeader header = joinedOpening.HeaderPool.SharedSegments[i];
                Line line = JoinEdges(topGroups[i].Select(x => x.OpeningInfo.GetTopCurveWithBothOpeningOffsets(_fv, x, true, false, false)));
                header.Header.TopSegment.ProfileCurve.SetCurve(line);
                header.SharedSegment.SharedSegment.SharedBetween = topGroups[i].Select(x => x.OpeningInfo.OpeningUID).ToList();
                header.SharedSegment.SharedSegment.Segment = header.Header.TopSegment;
            }

            for (int i = 0; i < bottomGroups.Count; i++)
            {
                SharedSegmentAndSill sill = joinedOpening.SillPool.SharedSegments[i];
                Line line = JoinEdges(bottomGroups[i].Select(x => x.OpeningInfo.GetBottomCurveWithOpeningOffset(_fv, x, true)));
                sill.Sill.BottomSegment.ProfileCurve.SetCurve(line);
                sill.SharedSegment.SharedSegment.SharedBetween = bottomGroups[i].Select(x => x.OpeningInfo.OpeningUID).ToList();
                sill.SharedSegment.SharedSegment.Segment = sill.Sill.BottomSegment;
            }

            Resize(joinedOpening.TopCrippleManagers, topGroups.Count, i => CopySettings(topGroups[i][0].TopCrippleStudsManager));
            Resize(joinedOpening.BottomCrippleManagers, bottomGroups.Count, i => CopySettings(bottomGroups[i][0].BottomCrippleStudsManager));
        }

        /// <summary>
        /// For each header piece, in its order, the piece and the most left opening over it;
        /// paired by position with the join's top cripple managers.
        /// </summary>
        public List<JoinedOpeningCrippleCreationData> GetTopCrippleCreationData(JoinedFrameOpening joinedOpening)
        {
            return joinedOpening.HeaderPool.SharedSegments
                .Select(x => new JoinedOpeningCrippleCreationData
                {
                    Header = x,
                    Opening = x.SharedSegment.SharedSegment.SharedBetween.Select(joinedOpening.FindFrameOpening).FirstOrDefault(y => y != null)
                })
                .ToList();
        }

        /// <summary>
        /// Lays the top cripples over each header piece with the top cripple settings of its
        /// opening.
        /// </summary>
        public void CreateUpdateTopCrippleStuds(JoinedFrameOpening joinedOpening)
        {
            Document doc = _frameHost.Document;
            List<JoinedOpeningCrippleCreationData> data = GetTopCrippleCreationData(joinedOpening);
            for (int i = 0; i < data.Count && i < joinedOpening.TopCrippleManagers.Count; i++)
            {
                FrameOpening opening = data[i].Opening;
                CrippleStudManager manager = joinedOpening.TopCrippleManagers[i];
                if (opening == null || manager == null)
                {
                    continue;
                }

                FamilySymbol symbol = OpeningUpdater.GetTopCrippleSymbol(opening, _studSymbol, doc, _currentLayerWidth, false);
                TopCrippleUpdaterFactory.Create(_frameManager, opening, _intersectionProvider, symbol, data[i].Header, manager, joinedOpening.OpeningUid,
                        opening.GetTopOffset(true), _alignWithStuds, OpeningUpdater._verticalSegmenstForCripples)
                    .CreateUpdateTopCripples(false);
            }
        }

        /// <summary>
        /// Neighbouring openings whose edges run on one line, from left to right.
        /// </summary>
        private List<List<FrameOpening>> GroupByEdge(List<FrameOpening> openings, System.Func<FrameOpening, Line> edge)
        {
            var groups = new List<List<FrameOpening>>();
            Line previous = null;
            foreach (FrameOpening opening in openings)
            {
                Line line = edge(opening);
                if (line == null)
                {
                    previous = null;
                    continue;
                }

                if (previous != null && groups.Count > 0 && IsOnOneLine(previous, line))
                {
                    groups.Last().Add(opening);
                }
                else
                {
                    groups.Add(new List<FrameOpening> { opening });
                }

                previous = line;
            }

            return groups;
        }

        private static bool IsOnOneLine(Line a, Line b)
        {
            XYZ direction = a.Direction;
            XYZ toB = b.GetEndPoint(0) - a.GetEndPoint(0);
            return direction.CrossProduct(b.Direction).IsZeroLength() && direction.CrossProduct(toB).GetLength() < Tolerance;
        }

        /// <summary>
        /// One line from the start of the first edge to the end of the last.
        /// </summary>
        private static Line JoinEdges(IEnumerable<Line> edges)
        {
            List<Line> lines = edges.Where(x => x != null).ToList();
            return Line.CreateBound(lines.First().GetEndPoint(0), lines.Last().GetEndPoint(1));
        }

        private double GetGapWidth(FrameOpening left, FrameOpening right)
        {
            Line leftSide = left.OpeningInfo.GetRightLine(_fv);
            Line rightSide = right.OpeningInfo.GetLeftLine(_fv);
            if (leftSide == null || rightSide == null)
            {
                return 0;
            }

            return (rightSide.GetEndPoint(0) - leftSide.GetEndPoint(0)).DotProduct(_fv.LeftToRight);
        }

        /// <summary>
        /// A new cripple manager placing its cripples as the one given does.
        /// </summary>
        private static CrippleStudManager CopySettings(CrippleStudManager from)
        {
            var manager = new CrippleStudManager();
            if (from == null)
            {
                return manager;
            }

            manager.StudCount = from.StudCount;
            manager.DistributeBySpacing = from.DistributeBySpacing;
            manager.TopCrippleStudSpacing = from.TopCrippleStudSpacing;
            manager.BottomCrippleStudSpacing = from.BottomCrippleStudSpacing;
            manager.StartOffset = from.StartOffset;
            manager.SpacingType = from.SpacingType;
            manager.DiagonalPlacingCripple = from.DiagonalPlacingCripple;
            manager.DiagonalOffset = from.DiagonalOffset;
            manager.AlignBottomCripplesWithTopCripples = from.AlignBottomCripplesWithTopCripples;
            return manager;
        }

        private static void DeleteMembers(Document doc, IEnumerable<FamilyInstance> members)
        {
            DocumentUtils.DeleteElements(doc, members.Where(x => x != null && x.IsValidObject).Select(x => x.UniqueId).Distinct().ToList());
        }

        /// <summary>
        /// Makes the list as long as asked: new items made for the missing places, the items past
        /// the end removed.
        /// </summary>
        private static void Resize<T>(List<T> list, int count, System.Func<int, T> create)
        {
            if (list.Count > count)
            {
                list.RemoveRange(count, list.Count - count);
            }

            for (int i = list.Count; i < count; i++)
            {
                list.Add(create(i));
            }
        }
    }
}
