/*
 * Computes the insert line for one bottom cripple stud that hangs below an opening's sill. It
 * starts from a point at the sill and looks down for a supporting element, in this order: a header
 * or opening edge found by the overlay manager, the wall's bottom plate segment, and then a
 * general profile intersection. The returned data holds the line, the UIDs, flanges and join
 * targets at both ends. The ref point is replaced by the line's sill end.
 */
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.ProfileOffset;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using EltaTo.Revit.FramingExtensions4D.Classes.Intersect;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Bottom
{
    public class BottomCrippleInsertLineProvider: IBottomCrippleInsertLineProvider
    {
        private readonly TotalFrame _frame;
        private readonly Document _doc;
        protected readonly SharedSegmentAndSill _openingSill;
        protected readonly OpeningOverlayManager _overlayManagerSingleton;
        protected readonly IProfileIntersectionProvider _intersectManager;
        private readonly string openingUid;
        private readonly FrameOpening _fOpening;
        private readonly double _openingBottomOffset;
        private Line _nonOffsetHeaderLine;

        public BottomCrippleInsertLineProvider(TotalFrame frame,
            Document doc, SharedSegmentAndSill openingSill,
            OpeningOverlayManager overlayManagerSingleton, IProfileIntersectionProvider intersectManager,
            string openingUid, FrameOpening fOpening, double openingBottomOffset)
        {
            _frame = frame;
            _doc = doc;
            _openingSill = openingSill;
            _overlayManagerSingleton = overlayManagerSingleton;
            _intersectManager = intersectManager;
            this.openingUid = openingUid;
            _fOpening = fOpening;
            _openingBottomOffset = openingBottomOffset;
        }


        public CrippleInsertLineData GetBottomCrippleInsertLine(ref XYZ end)
        {
            // Despite its name, this holds the frame's bottom-to-top vector, so each Negate()
            // below points down, away from the sill.
            var topToBottom = _frame.CommonWallFrameInfo.FrameV.BottomToTop;
            var outData = new CrippleInsertLineData();
            // The upper end always joins the sill's bottom segment; only when the sill has beams
            // does the out value of GetTopOffsetForBottomTrimmer with a zero offset become the top
            // flange.
            outData.TopUID = _openingSill.Sill.BottomSegment.UID;
            if (_openingSill.Sill.HasSillBeams(_doc))
            {
                _openingSill.GetTopOffsetForBottomTrimmer(0, out var sillOffset);
                outData.TopFlange = sillOffset;
            }
            XYZ bottomIntersct = null;
            // Searches downward from the start point for a header or opening edge of an element
            // below; this goes through the static overlay manager on OpeningUpdater, not the
            // injected field.
            outData.BottomIntersectCustom = OpeningUpdater.OverlayManagerSingelton.Intersector
                .IntersectWithElementOrOpeningEdgeHeader(
                    end, topToBottom.Negate(), openingUid, StudType.BottomCripleStud,
                     _frame.CommonWallFrameInfo.FrameV.Normal);
            if (outData.BottomIntersectCustom != null)
            {
                bottomIntersct = outData.BottomIntersectCustom.Point;
                // An exception while reading the flange is swallowed, which leaves JoinsOnStart
                // set and BottomFlange unchanged.
                try
                {
                    outData.JoinsOnStart = outData.BottomIntersectCustom;
                    outData.BottomFlange = BeamCreator.GetFlange(
                        outData.BottomIntersectCustom.Element as FamilyInstance,
                        topToBottom.Negate());
                }
                catch
                {
                }
            }

            // Remembers whether the bottom point comes from the plate, because only a plate point
            // is raised by the plate offset below.
            var bottomFromPlate = bottomIntersct == null;
            if (bottomIntersct == null)
            {
                // Fallback support: the bottom plate segment connected below the start point,
                // whose UID and last connectable element flange describe the lower join.
                var bottomSegmentConnect = ConnectsToTopBottomProfileHelper.GetFromFrame(_frame, 0);
                var bottomSegment = bottomSegmentConnect.GetConnectedBottomSegment(end, out bottomIntersct);
                outData.BottomUID = bottomSegment?.UID;
                outData.BottomFlange =
                    EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.BottomProfileInsertLineCalculator
                        .GetLastConnectableElementFlange(_frame, _doc, bottomSegment, true);
            }
            // When an element was hit above, BottomUID is still unset, and this offset is only
            // applied on the plate path.
            var bottomOffset = ProfileBottomOffsetCalculator.GetBottomOffset(_frame, _frame.FindBottomProfileSegment(outData.BottomUID));
            var pointOffeseted = end;
            double topOffset;
            // Moves the upper end down from the sill by the sill's top offset for bottom trimmers;
            // the out value topOffset is not read afterwards.
            end = end + topToBottom.Negate() * _openingSill.GetTopOffsetForBottomTrimmer(_openingBottomOffset, out topOffset);
            if (bottomIntersct != null)
            {
                pointOffeseted = bottomFromPlate ? bottomIntersct + topToBottom * bottomOffset : bottomIntersct;
            }
            else
            {
                // Last resort when neither an element nor a plate point was found; if this also
                // misses, the line starts at the original start point, and the bottom flange is
                // zero either way.
                _intersectManager.ProvideIntersection(_doc, pointOffeseted, topToBottom,
                    out XYZ bottomIntersctBottom, out XYZ topIntersctBottom);
                if (bottomIntersctBottom != null)
                {
                    pointOffeseted = bottomIntersctBottom;
                }
                outData.BottomFlange = 0;
            }

            var framingBeam = new FramingBeam();
            // Lets the upper end snap to a sill frame intersection where needed; the resulting
            // point becomes the final end and is written back through the ref argument.
            var endIntersection = OpeningUpdater.GetEndIntersectionWithSillFrameIfNeeded(
                _doc, _fOpening, end, _frame.CommonWallFrameInfo.FrameV, framingBeam,
                _openingSill, openingUid, _frame);
            outData.DoNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes =
                endIntersection.DoNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes;
            end = endIntersection.Point;
            outData.JoinsOnEnd = framingBeam.JoinstoOnEnd;
            // The line runs from the bottom support point up to the sill end.
            var res = pointOffeseted.NewLineBound(end);
            outData.InsertLine = res;
            return outData;
        }
    }
}
