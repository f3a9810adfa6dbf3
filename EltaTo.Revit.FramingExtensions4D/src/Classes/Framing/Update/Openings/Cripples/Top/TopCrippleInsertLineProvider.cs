using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using EltaTo.Revit.FramingExtensions4D.Classes.Intersect;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top
{
    /// <summary>
    /// Builds the insert line of a top cripple, running from the header up to the element or
    /// plate above; the counterpart of the bottom cripple's provider.
    /// </summary>
    public class TopCrippleInsertLineProvider
    {
        private readonly TotalFrame _frame;
        private readonly Document _doc;
        protected readonly SharedSegmentAndHeader _openingHeader;
        protected readonly OpeningOverlayManager _overlayManagerSingleton;
        protected readonly IProfileIntersectionProvider _intersectManager;
        private readonly string _openingUid;
        private readonly FrameOpening _fOpening;
        private readonly double _openingTopOffset;

        public TopCrippleInsertLineProvider(TotalFrame frame, Document doc, SharedSegmentAndHeader openingHeader,
            OpeningOverlayManager overlayManagerSingleton, IProfileIntersectionProvider intersectManager,
            string openingUid, FrameOpening fOpening, double openingTopOffset)
        {
            _frame = frame;
            _doc = doc;
            _openingHeader = openingHeader;
            _overlayManagerSingleton = overlayManagerSingleton;
            _intersectManager = intersectManager;
            _openingUid = openingUid;
            _fOpening = fOpening;
            _openingTopOffset = openingTopOffset;
        }

        /// <summary>
        /// start is a point of the cripple's zone (on the header's line), passed by ref; on
        /// return it holds the bottom point of the line: the point on the opening's top edge
        /// under or over it, raised by the opening's top offset and the header.
        /// </summary>
        public CrippleInsertLineData GetTopCrippleInsertLineData(ref XYZ start)
        {
            var bottomToTop = _frame.CommonWallFrameInfo.FrameV.BottomToTop;
            var outData = new CrippleInsertLineData();
            // The bottom always joins the header's top segment; its flange only when the header
            // has members.
            outData.BottomUID = _openingHeader.Header.TopSegment.UID;
            var headerHeight = _openingHeader.Header.HeaderExists(_doc) ? _openingHeader.GetHeaderHeight() : 0;
            outData.BottomFlange = headerHeight;

            XYZ topIntersect = null;
            // First looks upward for an element or the header of another opening above.
            outData.TopIntersectCustom = _overlayManagerSingleton?.Intersector?.IntersectWithElementOrOpeningEdgeHeader(
                start, bottomToTop, _openingUid, StudType.TopCrippleStud, _frame.CommonWallFrameInfo.FrameV.Normal);
            if (outData.TopIntersectCustom != null)
            {
                topIntersect = outData.TopIntersectCustom.Point;
                outData.JoinsOnEnd = outData.TopIntersectCustom;
                try
                {
                    outData.TopFlange = BeamCreator.GetFlange(outData.TopIntersectCustom.Element as FamilyInstance, bottomToTop);
                }
                catch
                {
                }
            }

            // Only plate hits get the profile top offset.
            var topFromPlate = topIntersect == null;
            ProfileSegment topSegment = null;
            if (topIntersect == null)
            {
                var topSegmentConnect = ConnectsToTopBottomProfileHelper.GetFromFrame(_frame, 0);
                topSegment = topSegmentConnect.GetConnectedTopSegment(start, out topIntersect);
                outData.TopUID = topSegment?.UID;
                if (topSegment != null)
                {
                    outData.TopFlange = TopProfileInsertLineCalculator.GetLastConnectableElementFlange(_frame, _doc, topSegment, true);
                }
            }

            var topOffset = topSegment == null
                ? _frame.GetTopOffset(true)
                : WallFramingManager.GetTopPlateAppliedOffset(topSegment, _frame.GetTopOffset(true), _frame.IsTopRotateBySlope(topSegment));
            var end = start;
            if (_openingHeader.Header.TopSegment.ProfileCurve?.GetLine() is Line edge)
            {
                var leftToRight = _frame.CommonWallFrameInfo.FrameV.LeftToRight;
                var onEdge = edge.GetEndPoint(0) + edge.Direction * ((start - edge.GetEndPoint(0)).DotProduct(leftToRight) / edge.Direction.DotProduct(leftToRight));
                start = start + bottomToTop * (onEdge - start).DotProduct(bottomToTop);
            }

            start = start + bottomToTop * (_openingTopOffset + headerHeight);
            if (topIntersect != null)
            {
                end = topFromPlate ? topIntersect - bottomToTop * topOffset : topIntersect;
            }
            else
            {
                // With no plate either, the profile intersection gives the top point; the line
                // then has no flange on top.
                _intersectManager.ProvideIntersection(_doc, end, bottomToTop,
                    out XYZ bottomIntersectTop, out XYZ topIntersectTop);
                if (topIntersectTop != null)
                {
                    end = topIntersectTop;
                }

                outData.TopFlange = 0;
            }

            outData.InsertLine = LineUtils.NewLineBound(start, end);
            return outData;
        }
    }
}
