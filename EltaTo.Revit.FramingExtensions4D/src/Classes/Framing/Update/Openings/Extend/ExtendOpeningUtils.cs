/*
 * Lengthens the header and sill beams of openings whose custom trimmer type asks for it, on each
 * side that asks. The moved end reaches the midpoint of the nearest stud beyond it along the
 * frame's LeftToRight axis. ExtendHeaderSillIfNeeded collects the lines of stud segments that have
 * beams and checks each opening, side and member kind. It hands the matching beams to Extend,
 * which moves one end along the beam's own line and marks that end as extended.
 * AtLeastOneOpeningRequiresExtension lets callers skip the work when no opening asks.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Extend
{
    /// <summary>
    /// Extends the headers and sills of openings whose trimmers ask for it, on the side that
    /// asks, to the middle of the nearest stud of the frame beyond the opening.
    /// </summary>
    public class ExtendOpeningUtils
    {
        /// <summary>
        /// The tag of a support stud inserted under the extended end of a header or sill.
        /// </summary>
        public const string SupportStudTag = "OpeningHorizontalExtensionSupportStud";

        /// <summary>
        /// Margin used both to ignore studs level with the end and to skip beams with almost no
        /// LeftToRight component.
        /// </summary>
        private const double Tolerance = 1e-6;

        private readonly TotalFrame _frame;
        private readonly FrameDatumPlane _plane;
        private readonly List<FrameOpening> _openings;
        private readonly Document _doc;

        public ExtendOpeningUtils(TotalFrame frame, FrameDatumPlane plane, List<FrameOpening> openings, FramingHost frameHost, FramingUpdater updater)
        {
            _frame = frame;
            _plane = plane;
            // Null openings become an empty list, so the loops and Any below need no null checks.
            _openings = openings ?? new List<FrameOpening>();
            _doc = frameHost.Document;
        }

        public static bool IsSupportStudFromOpeningHorizontalExtension(AdditionalVerticalAdditionalStudCreateData data)
        {
            // A null data object gives false.
            return data?.AdditionalElementTag == SupportStudTag;
        }

        public bool AtLeastOneOpeningRequiresExtension()
        {
            return _openings.Any(x => RequiresExtension(x, FrameSide.Left, StudType.HeaderStud) || RequiresExtension(x, FrameSide.Left, StudType.SillStud)
                || RequiresExtension(x, FrameSide.Right, StudType.HeaderStud) || RequiresExtension(x, FrameSide.Right, StudType.SillStud));
        }

        /// <summary>
        /// Extends the header and sill members that ask for it; the document is regenerated after
        /// when asked. True when a member was extended.
        /// </summary>
        public bool ExtendHeaderSillIfNeeded(bool regenerate)
        {
            // Only stud segments that have at least one beam and a straight profile line count as
            // targets.
            List<Line> studLines = _frame.GetStudSegments()
                .Where(x => x?.GetAllBeams(_doc).Any() == true)
                .Select(x => x.ProfileCurve?.GetCurve() as Line)
                .Where(x => x != null)
                .ToList();
            bool extended = false;
            foreach (FrameOpening opening in _openings)
            {
                foreach (FrameSide side in new[] { FrameSide.Left, FrameSide.Right })
                {
                    if (RequiresExtension(opening, side, StudType.HeaderStud))
                    {
                        extended |= Extend(opening.GetHeaderBeams(_doc, false), side, studLines);
                    }

                    if (RequiresExtension(opening, side, StudType.SillStud))
                    {
                        extended |= Extend(opening.GetSillBeams(_doc, false), side, studLines);
                    }
                }
            }

            // Regeneration runs only when a beam was actually moved.
            if (extended && regenerate)
            {
                DocumentRefreshUtils.RegenerateDocument(_doc);
            }

            return extended;
        }

        private static bool RequiresExtension(FrameOpening opening, FrameSide side, StudType studType)
        {
            return opening?.OpeningSettings?.CustomTrimmerType?.IsExtendSillAndHeaderRequired(side, studType) == true;
        }

        /// <summary>
        /// Moves the end of each member on the side to the middle of the nearest stud beyond it.
        /// </summary>
        private bool Extend(List<FamilyInstance> members, FrameSide side, List<Line> studLines)
        {
            XYZ leftToRight = _plane.LeftToRight;
            bool extended = false;
            foreach (FamilyInstance member in members)
            {
                if (!(member.Location is LocationCurve location) || !(location.Curve is Line line) || BeamCreator.IsBeamLocked(member))
                {
                    continue;
                }

                // Picks the end on the asked side. Example: a beam drawn left to right has a
                // positive dot product, so Right picks end 1 and Left picks end 0. A beam drawn
                // right to left flips both.
                int end = (line.GetEndPoint(1) - line.GetEndPoint(0)).DotProduct(leftToRight) > 0 == (side == FrameSide.Right) ? 1 : 0;
                XYZ endPoint = line.GetEndPoint(end);
                double endPosition = endPoint.DotProduct(leftToRight);
                // Stud midpoints measured along LeftToRight, kept only when they lie beyond the
                // end on the asked side by more than Tolerance.
                List<double> beyond = studLines
                    .Select(x => x.Evaluate(0.5, true).DotProduct(leftToRight))
                    .Where(x => side == FrameSide.Right ? x > endPosition + Tolerance : x < endPosition - Tolerance)
                    .ToList();
                double along = line.Direction.DotProduct(leftToRight);
                // With no stud beyond, or a beam lying across LeftToRight, the beam is left as is.
                if (beyond.Count == 0 || System.Math.Abs(along) < Tolerance)
                {
                    continue;
                }

                double target = side == FrameSide.Right ? beyond.Min() : beyond.Max();
                // Moves the end along the beam's own direction until its LeftToRight position
                // lands on the target. Example: end at 2.0, target at 2.5 and along 0.8 give a
                // step of 0.625 along the direction.
                XYZ newEnd = endPoint + line.Direction * ((target - endPosition) / along);
                // The other end is kept. Which end is rebuilt follows the index chosen above, and
                // the same index is marked as extended.
                location.Curve = end == 1 ? Line.CreateBound(line.GetEndPoint(0), newEnd) : Line.CreateBound(newEnd, line.GetEndPoint(1));
                BeamCreator.SetExtended(member, end, true);
                extended = true;
            }

            return extended;
        }
    }
}
