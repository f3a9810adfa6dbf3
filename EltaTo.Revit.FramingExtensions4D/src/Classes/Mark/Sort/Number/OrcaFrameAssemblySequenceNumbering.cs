/*
 * Assigns sequential assembly numbers to the beams of one wall frame, sweeping it from left to
 * right. SortNumber first numbers the left bottom plate, the left end beam and the left top plate.
 * It then walks the verticals in left-to-right order, numbering each with any plates its start
 * point meets, its short joined horizontals from bottom to top, the next vertical, and then its
 * remaining joined horizontals. Verticals that belong to a frame opening are handed to an
 * OrcaFrameOpeningSequenceNumbering, which numbers the whole opening and receives this instance.
 * Every step writes into the shared _numberedElements list, whose Id checks keep each element to
 * one number; beams left over at the end are numbered by position after the last used number.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.Geometry;
using EltaTo.Geometry.Comparers;
using EltaTo.CollectionExtensions;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using View = Autodesk.Revit.DB.View;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils.Comparers;
using EltaTo.ElementUtils;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort.Number
{
    /// <summary>
    /// One instance serves one frame; each SortNumber call rebuilds the plate, horizontal and
    /// numbered lists from scratch.
    /// </summary>
    public class OrcaFrameAssemblySequenceNumbering : INumberingStrategy
    {
        /// <summary>
        /// Used only for the plate hit test, NumberElements and the final positional numbering; the
        /// vertical sweep orders by the frame's own FrameV directions instead.
        /// </summary>
        private readonly XYZ _leftDirection;
        private readonly XYZ _topDirection;
        private readonly TotalFrame _frame;
        private readonly Document _doc;

        /// <summary>
        /// Plate lists filled by SortNumber and read when a vertical is added, so plates are
        /// numbered in step with the verticals that reach them.
        /// </summary>
        private List<FamilyInstance> _bottomPlates;
        private List<FamilyInstance> _topPlates;
        /// <summary>
        /// Horizontal candidates for joining to verticals, including bracing; filled by SortNumber
        /// before any join lookup.
        /// </summary>
        private List<LineBeamAndSegmentUID> _horizontal;
        /// <summary>
        /// Bottom-to-top ordering for horizontals on one vertical; stays null until SortNumber
        /// runs.
        /// </summary>
        private XYZ_ByDirectionComparer _verticalComparer;
        /// <summary>
        /// Single source of truth for which elements already have numbers; every Add path checks it
        /// by Id before assigning a number.
        /// </summary>
        private List<ElementAndNumber> _numberedElements;
        /// <summary>
        /// Reassigned in SortNumber and becomes null when the frame has no FrameOpenings
        /// collection.
        /// </summary>
        private List<OrcaFrameOpeningSequenceNumbering> _frameOpeningNumerers = new List<OrcaFrameOpeningSequenceNumbering>();


        public OrcaFrameAssemblySequenceNumbering(TotalFrame frame, Document doc, XYZ leftDirection, XYZ topDirection)
        {
            _doc = doc;
            _frame = frame;
            _leftDirection = leftDirection;
            _topDirection = topDirection;
        }

        public IEnumerable<ElementAndNumber> SortNumber()
        {
            var bottomProfileBeams = _frame.GetBottomProfileBeamsInRows(_doc);
            var bottomProfileBeamsTop = _frame.GetTopProfileBeamsInRows(_doc);
            var leftSegmentBeams = _frame.GetLeftEndFrameSegment().GetAllBeams(_doc);
            // 1 is always the bottom plate
            _bottomPlates = _frame.GetAllBottomPlateBeams(_doc, true);
            _topPlates = _frame.GetAllTopPlateBeams(_doc, true);

            FamilyInstance leftMostBottomPlate = null;
            FamilyInstance leftTopPlate = null;

            FamilyInstance leftSideBeam = null;
            // Row 0 counts only if one of its groups has beams; the first beam of its flattened
            // groups is taken, otherwise the first bottom plate overall.
            if (bottomProfileBeams.Any() && bottomProfileBeams[0].Item2.Any(x => x.Any()))
            {
                leftMostBottomPlate = bottomProfileBeams[0].Item2.SelectMany(x => x).FirstOrDefault();
            }
            else
            {
                leftMostBottomPlate = _frame.GetAllBottomPlateBeams(_doc, true).FirstOrDefault();
            }
            
            if (bottomProfileBeamsTop.Any())
            {
                if (bottomProfileBeamsTop[0].Item2.Any(x => x.Any()))
                {
                    leftTopPlate = bottomProfileBeamsTop[0].Item2.SelectMany(x => x).FirstOrDefault();
                }
            }

            leftSideBeam = leftSegmentBeams.FirstOrDefault();

            _numberedElements = new List<ElementAndNumber>();

            var elements = _frame.GetAllFrameBeams(_doc, true, false);
            int currentNumber = 1;
            // With all three seed beams present they get 1, 2 and 3; each is removed from elements
            // so the leftover pass cannot number it twice.
            if (leftMostBottomPlate != null && leftMostBottomPlate.IsNonZeroVolume())
            {
                elements.RemoveAll(x => x.Id == leftMostBottomPlate.Id);
                _numberedElements.Add(new ElementAndNumber(leftMostBottomPlate, currentNumber++));
            }
            
            if (leftSideBeam != null && leftSideBeam.IsNonZeroVolume())
            {
                elements.RemoveAll(x => x.Id == leftSideBeam.Id);
                _numberedElements.Add(new ElementAndNumber(leftSideBeam, currentNumber++));
            }
            else
            {
                // The left end slot is kept even without a usable beam, so the top plate still
                // gets 3 and the bottom plate 1.
                currentNumber++;
            }

            if (leftTopPlate != null && leftTopPlate.IsNonZeroVolume())
            {
                elements.RemoveAll(x => x.Id == leftTopPlate.Id);
                _numberedElements.Add(new ElementAndNumber(leftTopPlate, currentNumber++));
            }

            // Each opening gets its own numberer built with the frame's FrameV and this instance.
            _frameOpeningNumerers = _frame.FrameOpenings?.Select(x => new OrcaFrameOpeningSequenceNumbering(x, _doc, _frame.CommonWallFrameInfo.FrameV, this)).ToList();

            bool ifVerticalIgnoringPlates = true;
            // Verticals are fetched without plates, with the opening kings and trimmers included
            // so openings can be detected in the sweep.
            FetchVerticalLinesAndBeamsSettings fetch = FetchVerticalLinesAndBeamsSettings.GetAllVerticalSettings(ifVerticalIgnoringPlates);
            fetch.OpeningSettings = FetchOpeningVerticalLinesAndBeamsSettings.GetKingsAndTrimmers();
            List<LineBeamAndSegmentUID> verticalLinesAndBeams = _frame.GetVerticalLinesAndBeams(_doc, frameSettings: fetch);
            _horizontal = _frame.GetHorizontalLinesAndBeams(_doc);
            // Bracing beams get the segment id "-1" and join verticals the same way as framing
            // horizontals.
            _horizontal.AddRange(_frame.GetBracingBeams(_doc).Select(x => new LineBeamAndSegmentUID(x.GetLocationCurveLine(), "-1", x)));
            _horizontal.AddRange(_frame.GetBracingGroupBeams(_doc).Select(x => new LineBeamAndSegmentUID(x.GetLocationCurveLine(), "-1", x)));
            // Zero-volume horizontals are dropped here so they never take a number when joined to
            // a vertical.
            _horizontal.RemoveAll(x => !x.SegmentBeam.IsNonZeroVolume());

            var allOtherHorizontalsNumbered = verticalLinesAndBeams.OrderBy(x => x.SegmentLine.GetMiddlePointOfCurve(),
                new XYZ_ByDirectionComparer(_frame.CommonWallFrameInfo.FrameV.LeftToRight))
                .Select(x => new ElementAndNumber(x.SegmentBeam, number: -1)).ToList();

            if (leftSideBeam != null && leftSideBeam.IsNonZeroVolume())
            {
                try
                {
                    allOtherHorizontalsNumbered.FirstOrDefault(x => x.Element.Id == leftSideBeam.Id).NumberInt = 1;
                }
                catch
                { 
                }
            }
            // The sweep order is left to right along the frame's FrameV direction.
            verticalLinesAndBeams.Sort(new LineBeamAndSegmentUIDByDirectionComparer(_frame.CommonWallFrameInfo.FrameV.LeftToRight));
            // The sweep starts at the next free number; after three seeds currentNumber is 4, so
            // startSubDivisionNum begins at 4.
            int startSubDivisionNum = currentNumber++;
            _verticalComparer = new XYZ_ByDirectionComparer(_frame.CommonWallFrameInfo.FrameV.BottomToTop);
            bool lastIsOpeningNumbered = false;
            for (int i = 0; i < verticalLinesAndBeams.Count; i++)
            {
                var vertical = verticalLinesAndBeams[i];
                var nextVert = (LineBeamAndSegmentUID)null;
                if (i != verticalLinesAndBeams.Count - 1)
                {
                    nextVert = verticalLinesAndBeams[i + 1];
                }

                List<LineBeamAndSegmentUID> rightSideJoinedHorizontals = null;

                // An opening vertical numbers the whole opening at once; later opening verticals
                // are matched again, and their already numbered elements are replaced in the list.
                if (IfOpeningElementNumberOpening(vertical, ref startSubDivisionNum, _numberedElements, out rightSideJoinedHorizontals))
                {
                    lastIsOpeningNumbered = true;
                    continue;
                }

                // The first ordinary vertical after an opening has its joined horizontals
                // collected in the end-aware mode; they are numbered right after the vertical
                // itself.
                if (lastIsOpeningNumbered)
                {
                    lastIsOpeningNumbered = false;
                    rightSideJoinedHorizontals = OnVerticalAdded(vertical, ref startSubDivisionNum, true);
                }


                // Example with the counter at 10: vertical A gets 10, its short horizontals 11 and
                // 12, the next vertical B gets 13, and A's longer horizontals get 14 onward.
                Add(vertical, ref startSubDivisionNum, true);
                rightSideJoinedHorizontals?.ForEach(x=>Add(x, ref startSubDivisionNum, false));

                List<LineBeamAndSegmentUID> joinedHorizontals = OnVerticalAdded(vertical, ref startSubDivisionNum, false);

                if (nextVert != null)
                {
                    // Numbering the next vertical now puts it before the long horizontals between
                    // the two; when its own turn comes, Add skips it by Id.
                    Add(nextVert, ref startSubDivisionNum, true);
                }
                joinedHorizontals.ForEach(x=>Add(x, ref startSubDivisionNum, false));
            }

            // Anything the sweep missed that has volume is numbered by position, continuing from
            // where the sweep stopped.
            var elementsUnnumbered = elements.Where(a => a.IsNonZeroVolume() && _numberedElements.All(x => x.Element.Id != a.Id)).ToList();
            return _numberedElements.Concat(new NumberByLeftThenByTop(_leftDirection, _topDirection)
                .NumberElements(elementsUnnumbered, startSubDivisionNum));
        }

        /// <summary>
        /// Numbers the short horizontals joined to a vertical and returns the rest, unnumbered and
        /// ordered bottom to top, for the caller to number later.
        /// </summary>
        private List<LineBeamAndSegmentUID> OnVerticalAdded(LineBeamAndSegmentUID current, ref int currentNumber, bool lastWasLastOpeningRight = false)
        {
            // Works on a local copy of the counter and writes it back at the end, so the caller
            // sees every number the short horizontals consumed.
            var startedNumber = currentNumber;
            //Get all horizontals connected to current vertical
            var joinedHorizontals = GetJoiningHorizontalsWithStart(current, lastWasLastOpeningRight);

            if (joinedHorizontals.Any())
            {
                var shortHorizontals = GetShortHorizontals(joinedHorizontals);

                if (shortHorizontals.Any())
                {
                    shortHorizontals.OrderBy(x => x.SegmentLine.GetMiddlePointOfCurve(), _verticalComparer)
                        .ForEachExt(x => Add(x, ref startedNumber, false));
                    // Short horizontals are taken out of the returned list because they already
                    // have numbers.
                    joinedHorizontals.RemoveAll(x => shortHorizontals.Any(s => s.SegmentBeam.Id == x.SegmentBeam.Id));
                }
            }

            currentNumber = startedNumber;
            joinedHorizontals.RemoveAll(h => !h.SegmentBeam.IsNonZeroVolume());
            return joinedHorizontals;
        }

        /// <summary>
        /// Entry point for callers that hold a plain Element; it is wrapped with an empty segment
        /// id, and a non-FamilyInstance ends up with a null beam.
        /// </summary>
        public List<LineBeamAndSegmentUID> OnVerticalAddedFroExternalApps(Element current, ref int currentNumber, bool lastWasLastOpeningRight = false)
        {
            return OnVerticalAdded(new LineBeamAndSegmentUID(current.GetLocationCurveLine(), string.Empty, current as FamilyInstance), ref currentNumber, lastWasLastOpeningRight);
        }

        /// <summary>
        /// Returns true only when an opening numberer claims the vertical; the opening's numbers
        /// then replace any earlier entries for the same elements.
        /// </summary>
        private bool IfOpeningElementNumberOpening(LineBeamAndSegmentUID current, ref int currentNumber, List<ElementAndNumber> numberedElements, out List<LineBeamAndSegmentUID> joinedHorizontalsToOpRight)
        {
            joinedHorizontalsToOpRight = null;
            try
            {
                // The first numberer that claims the beam wins; with no opening list the call
                // throws, the exception is caught and the vertical counts as ordinary.
                var frameOpeningNumerer =
                    _frameOpeningNumerers.Find(x => x.IsOpeningElement(current?.SegmentBeam));
                if (frameOpeningNumerer != null)
                {
                    List<ElementAndNumber> numberedOpeningElements =
                        frameOpeningNumerer.NumberOpening(ref currentNumber);
                    joinedHorizontalsToOpRight = frameOpeningNumerer.JoinedHorizontalsToOpeningRight;
                    numberedElements.RemoveAll(x => numberedOpeningElements.Any(o => x.Element.Id == o.Element.Id));
                    numberedElements.AddRange(numberedOpeningElements);
                    return true;
                }
            }
            catch
            {

            }
            return false;
        }

        /// <summary>
        /// Skips elements that are already numbered, so a repeated call never uses up a number.
        /// </summary>
        public void Add(LineBeamAndSegmentUID current, ref int currentNumber, bool isVertical)
        {
            if (_numberedElements.All(x => x.Element.Id != current.SegmentBeam.Id))
            {
                // For verticals, plates reached by the vertical are numbered first, so a plate
                // gets a lower number than the vertical that meets it.
                if (isVertical)
                {
                    AddUnnumberedTopBottomPlatesIfVerticalSurpassesThem(_numberedElements, current, ref currentNumber);
                }
                // A zero-volume beam stays unnumbered and the counter does not move.
                if (current.SegmentBeam.IsNonZeroVolume())
                {
                    _numberedElements.Add(new ElementAndNumber(current.SegmentBeam, currentNumber++));
                }
            }
        }

        /// <summary>
        /// Numbers every still-unnumbered bottom plate, then top plate, that passes IsPointInLine
        /// for the vertical's start point; any exception ends the pass without changes beyond those
        /// already made.
        /// </summary>
        private void AddUnnumberedTopBottomPlatesIfVerticalSurpassesThem(
            List<ElementAndNumber> numberedElements, LineBeamAndSegmentUID current, ref int currentNumber)
        {
            try
            {
                var leftOrRigthBottomPlatePotentials =
                    _bottomPlates.FindAll(x => numberedElements.All(n => n.Element.Id != x.Id));
                var leftOrRigthTopPlatePotentials =
                    _topPlates.FindAll(x => numberedElements.All(n => n.Element.Id != x.Id));

                // Only the vertical's first end point is tested against the plates.
                var testPoint = current.SegmentLine.GetEndPoint(0);
                if (leftOrRigthBottomPlatePotentials.Any())
                {
                    foreach (var plate in leftOrRigthBottomPlatePotentials.FindAll(p =>
                        IsPointInLine(testPoint, p.GetLocationCurveCurve())))
                    {
                        Add(numberedElements, plate, ref currentNumber);
                    }
                }

                if (leftOrRigthTopPlatePotentials.Any())
                {
                    foreach (var plate in leftOrRigthTopPlatePotentials.FindAll(p =>
                        IsPointInLine(testPoint, p.GetLocationCurveCurve())))
                    {
                        Add(numberedElements, plate, ref currentNumber);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same duplicate and zero-volume rules as the public Add, but for a bare Element in the
        /// given list.
        /// </summary>
        private void Add(List<ElementAndNumber> numberedElements, Element current, ref int currentNumber)
        {
            if (numberedElements.All(x => x.Element.Id != current.Id) && current.IsNonZeroVolume())
            {
                numberedElements.Add(new ElementAndNumber(current, currentNumber++));
            }
        }

        /// <summary>
        /// True when the vector from the test point to either plate end passes
        /// IsVectorPointingToSide against the reversed left direction, or IsVectorsEqualAnySide
        /// against the top direction.
        /// </summary>
        private bool IsPointInLine(XYZ testPoint, Curve getLocationCurveCurve)
        {
            var end0 = VectorUtils.GetVector(testPoint, getLocationCurveCurve.GetEndPoint(0));
            var end1 = VectorUtils.GetVector(testPoint, getLocationCurveCurve.GetEndPoint(1));

            if (VectorUtils.IsVectorPointingToSide(end0, _leftDirection.Negate()) ||
                VectorUtils.IsVectorPointingToSide(end1, _leftDirection.Negate()) ||
                VectorUtils.IsVectorsEqualAnySide(end0, _topDirection) ||
                VectorUtils.IsVectorsEqualAnySide(end1, _topDirection))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A joined horizontal counts as short when its line length is at most 0.656167979 and its
        /// beam has volume.
        /// </summary>
        private List<LineBeamAndSegmentUID> GetShortHorizontals(List<LineBeamAndSegmentUID> joinedHorizontals)
        {
            return joinedHorizontals
                .Where(x => x.SegmentLine.Length.IsLessOrEqual(0.656167979) && x.SegmentBeam.IsNonZeroVolume()).ToList();
        }

        /// <summary>
        /// Depends on SortNumber having set _horizontal and _verticalComparer, so it must not run
        /// before a SortNumber call.
        /// </summary>
        public List<LineBeamAndSegmentUID> GetJoiningHorizontalsWithStart(LineBeamAndSegmentUID ver, bool withEnd = false)
        {
            List<LineBeamAndSegmentUID> joinedHorizontals = new List<LineBeamAndSegmentUID>();
            foreach (var hor in _horizontal)
            {
                var horStart = CurveUtils.GetEndPoint(hor.SegmentLine, 0);
                var horEnd = CurveUtils.GetEndPoint(hor.SegmentLine, 1);

                // A horizontal joins when either of its end points lies on the vertical's line, so
                // it is found from both the vertical on its left and the one on its right.
                bool isStartFound = ver.SegmentLine.IsPointOnCurve(horStart);
                bool IsEndFound = ver.SegmentLine.IsPointOnCurve(horEnd);

                if (isStartFound || IsEndFound)
                {
                    joinedHorizontals.Add(hor);
                }
            }
            // Ordering by mid point from bottom to top gives the numbering order of horizontals on
            // one vertical.
            joinedHorizontals = joinedHorizontals.OrderBy(x => x.SegmentLine.GetMiddlePointOfCurve(), _verticalComparer)
                .ToList();

            return joinedHorizontals;
        }

        /// <summary>
        /// Numbers elements by start point, first along the left direction and then along the top
        /// direction, and then pulls each opening's king beams into consecutive numbers.
        /// </summary>
        public IEnumerable<ElementAndNumber> NumberElements(IEnumerable<Element> elements, int startNumber)
        {
            // Elements without a location-curve start point are left out and get no number.
            List<ElementAndNumber> result = elements.Select(x => new { Point = x.GetLocationCurvesStartPoint(), Element = x })
                .Where(x => x.Point != null)
                .OrderBy(x => x.Point, new XYZ_ByDirectionComparer(_leftDirection))
                .ThenBy(x => x.Point, new XYZ_ByDirectionComparer(_topDirection))
                .Select(x => new ElementAndNumber(x.Element, startNumber++)).ToList();

            try
            {
                // King beam ids are grouped per opening; when the frame or its openings are
                // missing, the loop throws, the exception is caught, and the plain positional
                // numbering is returned.
                List<IEnumerable<ElementId>> bracingAndStudsByOpening =
                    _frame?.FrameOpenings?.Select(x => x.GetKingBeams(_doc).Select(y => y.Id)).ToList();
                foreach (var kingByOpening in bracingAndStudsByOpening)
                {
                    var foundElements = result.FindAll(x => kingByOpening.Contains(x.Element.Id))
                        .OrderBy(x => x.NumberInt).ToList();
                    if (foundElements.Any())
                    {
                        // Makes the king studs of one opening consecutive. Example: kings at 7 and
                        // 10. Every number above 7 moves up by one, so the second king becomes 11.
                        // It is then set back to 8, and the element that had 8 is now 9. Every
                        // number above 11 then moves down by one, so no number is skipped.
                        for (int i = 1; i < foundElements.Count; i++)
                        {
                            if (foundElements[i - 1].NumberInt + 1 != foundElements[i].NumberInt)
                            {
                                int oldNumber = foundElements[i].NumberInt;
                                IncrementNumberByOneFromNumber(result, foundElements[i - 1].NumberInt);
                                foundElements[i].NumberInt = foundElements[i - 1].NumberInt + 1;
                                foundElements[i].Number = foundElements[i].NumberInt.ToString();
                                foreach (var numbered in result.Where(x => x.NumberInt > oldNumber + 1).ToList())
                                {
                                    numbered.NumberInt--;
                                    numbered.Number = numbered.NumberInt.ToString();
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
            return result;
        }

        /// <summary>
        /// Shifts every number strictly above the given number up by one and keeps the text Number
        /// in step with NumberInt.
        /// </summary>
        private void IncrementNumberByOneFromNumber(List<ElementAndNumber> numberedElements, int number)
        {
            foreach (var x in numberedElements)
            {
                if (x.NumberInt > number)
                {
                    x.NumberInt += 1;
                    x.Number = x.NumberInt.ToString();
                }
            }
        }
    }
}
