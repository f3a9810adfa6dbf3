using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Intersect;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top
{
    /// <summary>
    /// The top cripple studs of an opening: the studs standing on its header. Cripples placed
    /// diagonally are single members of the cripple type, each leaning from its place on the header
    /// by the manager's diagonal offset along the frame at its top.
    /// </summary>
    public class TopCrippleUpdater : ITopCrippleUpdater
    {
        private readonly FramingHost _frameHost;
        private readonly TotalFrame _frame;
        private readonly FrameOpening _fOpening;
        private readonly IProfileIntersectionProvider _intersectManager;
        private readonly Level _level;
        private readonly FamilySymbol _symbol;
        private readonly SharedSegmentAndHeader _openingHeader;
        private readonly CrippleStudManager _manager;

        private TopCrippleUpdater(FramingHost frameHost, TotalFrame frame, FrameOpening fOpening, IProfileIntersectionProvider intersectManager,
            Level level, FamilySymbol symbol, SharedSegmentAndHeader openingHeader, CrippleStudManager manager)
        {
            _frameHost = frameHost;
            _frame = frame;
            _fOpening = fOpening;
            _intersectManager = intersectManager;
            _level = level;
            _symbol = symbol;
            _openingHeader = openingHeader;
            _manager = manager;
        }

        public static ITopCrippleUpdater GetTopCrippleUpdater(FramingHost frameHost, TotalFrame frame, FrameOpening fOpening,
            IProfileIntersectionProvider intersectManager, Level level, FamilySymbol topCrippleSymbol, SharedSegmentAndHeader openingHeader,
            CrippleStudManager topCrippleStudsManager)
        {
            return new TopCrippleUpdater(frameHost, frame, fOpening, intersectManager, level, topCrippleSymbol, openingHeader, topCrippleStudsManager);
        }

        /// <summary>
        /// With a header frame (or no cripple manager) the cripples go; otherwise the cripple
        /// segments follow the placement and each takes one member on its leaning line.
        /// </summary>
        public void CreateUpdateTopCripples(bool headerFrameExists)
        {
            Document doc = _frameHost.Document;
            if (!OpeningUpdater.IsTopCripplesAllowed(_fOpening, headerFrameExists) || _symbol == null)
            {
                _manager?.GetAllSegments().ForEach(x => x.RemoveAllBeams(doc));
                return;
            }

            string openingUid = _fOpening.OpeningInfo?.OpeningUID ?? string.Empty;
            var provider = new TopCrippleInsertLineProvider(_frame, doc, _openingHeader, OpeningUpdater.OverlayManagerSingelton, _intersectManager,
                openingUid, _fOpening, _fOpening.GetTopOffset());
            var placement = _manager.GetCripplePlacementData(GetTopCrippleLength(doc, _frame, _fOpening), _frame, doc, _fOpening);
            new CrippleSegmentSyncWithNeeded(_manager, new TopCrippleSegmentsCalculator(_frame, provider, false, null), doc).Sync(placement);
            XYZ leftToRight = _frame.CommonWallFrameInfo.FrameV.LeftToRight;
            foreach (VerticalFrameSegment segment in _manager.LeftStuds.Segments.Where(x => x?.ProfileCurve?.GetCurve() != null))
            {
                Curve upright = segment.ProfileCurve.GetCurve();
                Line line = Line.CreateBound(upright.GetEndPoint(0), upright.GetEndPoint(1) + leftToRight * _manager.DiagonalOffset);
                var members = segment.ProfileCurve.FramingBeamsMngr;
                if (members.FramingBeams.FirstOrDefault()?.GetBeam(doc) is FamilyInstance beam)
                {
                    UtilsWallPlus.AssignLocationCurve(beam, line, _symbol, members, true);
                    continue;
                }

                beam = BeamCreator.CreateBeam(_frame.GetCreateBeamData(), _frameHost.UniqueId, doc, _symbol, _level, line, true, false, openingUid);
                if (beam != null)
                {
                    members.FramingBeams.Clear();
                    members.AddFramingBeam(new FramingBeam(beam));
                }
            }
        }

        /// <summary>
        /// The length of the zone the top cripples stand in: how far the opening's header beams
        /// reach along the frame, left to right. An opening without header beams gives the length
        /// its top cripple manager keeps.
        /// </summary>
        public static double GetTopCrippleLength(Document doc, TotalFrame frame, FrameOpening fOpening)
        {
            var leftToRight = frame?.CommonWallFrameInfo?.FrameV?.LeftToRight;
            var positions = (fOpening?.GetHeaderBeams(doc, true) ?? Enumerable.Empty<FamilyInstance>())
                .Select(x => (x.Location as LocationCurve)?.Curve)
                .Where(x => x != null && leftToRight != null)
                .SelectMany(x => new[] { x.GetEndPoint(0), x.GetEndPoint(1) })
                .Select(x => x.DotProduct(leftToRight))
                .ToList();
            if (positions.Count == 0)
            {
                return fOpening?.TopCrippleStudsManager?.Length ?? 0;
            }

            return positions.Max() - positions.Min();
        }
    }
}
