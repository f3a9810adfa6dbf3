using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Split;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    /// <summary>
    /// Top and bottom plates split into pieces: where the split planes (of T joins, of the plate
    /// splits the user or the automatic splitting asked for) cross a plate, the plate's member is
    /// laid as pieces, each with the line it takes and what its ends were split by.
    /// </summary>
    public static class SplitPlateUtilities
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// How far up and down from the split point the box over a layer gap reaches.
        /// </summary>
        private const double GapBoxHalfHeight = 50;

        /// <summary>
        /// The box over the layer gap of a T join: the split's width across the split plane,
        /// upright in the frame, so that nothing is laid into the gap.
        /// </summary>
        public static OrientedXYZBox GetGapBox(XYZ normal, XYZ startToEnd, SegmentSplitInfo layerGap)
        {
            XYZ origin = layerGap.SplitPlane.FramePlane.Origin;
            XYZ x = startToEnd.Normalize();
            XYZ up = normal.Normalize().CrossProduct(x).Normalize() * GapBoxHalfHeight;
            XYZ half = x * (layerGap.SplitOffset / 2);
            return new OrientedXYZBox(origin - half - up, origin - half + up, origin + half - up, origin + half + up, normal, x, true);
        }

        public static void CalculateSplits(Document doc, BottomProfileModel current, List<SegmentSplitInfo> tJoinSplits,
            List<SegmentSplitInfo> plateSplits, int plateNumberOffset, double splitGap, TotalFrame frame, StudType plateType)
        {
            CalculateSplits(doc, (current?.LeftSegmentGroup?.Segments ?? new List<BottomProfileSegment>())
                .Concat(current?.RightSegmentGroup?.Segments ?? new List<BottomProfileSegment>()), tJoinSplits, plateSplits,
                plateNumberOffset, splitGap, plateType);
        }

        public static void CalculateSplits(Document doc, LeftProfileSegmentGroup<TopProfileSegment> left, RightProfileSegmentGroup<TopProfileSegment> right,
            List<SegmentSplitInfo> tJoinSplits, List<SegmentSplitInfo> plateSplits, int plateNumberOffset, double splitGap, TotalFrame frame,
            StudType plateType)
        {
            CalculateSplits(doc, (left?.Segments ?? new List<TopProfileSegment>()).Concat(right?.Segments ?? new List<TopProfileSegment>()),
                tJoinSplits, plateSplits, plateNumberOffset, splitGap, plateType);
        }

        /// <summary>
        /// Every member of each segment (its plate number is its place among the segment's
        /// members, after the offset) is split by the T joins and by the plate splits of its side
        /// (top or bottom) and number. Pieces already laid are kept in order and moved; pieces no
        /// longer needed are deleted; splitGap is left free between two pieces.
        /// </summary>
        private static void CalculateSplits(Document doc, IEnumerable<ProfileSegment> segments, List<SegmentSplitInfo> tJoinSplits,
            List<SegmentSplitInfo> plateSplits, int plateNumberOffset, double splitGap, StudType plateType)
        {
            bool isBottom = plateType == StudType.BottomStud || plateType == StudType.BottomPad;
            string sideKey = isBottom ? SettingsConstants.SplitBottom : SettingsConstants.SplitTop;
            var sideSplits = (plateSplits ?? new List<SegmentSplitInfo>()).Where(x => x?.SplitPlane != null && x.GetSettingBool(sideKey)).ToList();
            var joinSplits = (tJoinSplits ?? new List<SegmentSplitInfo>()).Where(x => x?.SplitPlane != null).ToList();
            foreach (ProfileSegment segment in segments.Where(x => x != null))
            {
                if (!(segment.ProfileCurve?.GetCurve() is Line line) || segment.ProfileCurve.FramingBeamsMngr?.FramingBeams == null)
                {
                    continue;
                }

                var members = segment.ProfileCurve.FramingBeamsMngr.FramingBeams;
                for (int i = 0; i < members.Count; i++)
                {
                    if (members[i] == null)
                    {
                        continue;
                    }

                    int plateNumber = i + plateNumberOffset;
                    var cuts = joinSplits.Select(x => (Parameter: Intersect(line, x), IsTJoin: true))
                        .Concat(sideSplits.Where(x => IsForPlate(x, plateNumber)).Select(x => (Parameter: Intersect(line, x), IsTJoin: false)))
                        .Where(x => !double.IsNaN(x.Parameter))
                        .GroupBy(x => Math.Round(x.Parameter / Tolerance))
                        .Select(x => x.OrderBy(y => y.IsTJoin).First())
                        .OrderBy(x => x.Parameter)
                        .ToList();
                    SetPieces(doc, members[i], line, cuts, splitGap);
                }
            }
        }

        private static bool IsForPlate(SegmentSplitInfo split, int plateNumber)
        {
            int number = split.GetSettingInt(SettingsConstants.PlateNumber);
            return number == int.MaxValue || number == plateNumber;
        }

        /// <summary>
        /// The member laid along the line as pieces between the places where the splits' planes
        /// cross it, splitGap left free between two pieces; with none crossing it, its pieces are
        /// deleted. True when it is laid in pieces.
        /// </summary>
        internal static bool SetPieces(Document doc, FramingBeam member, Line line, IEnumerable<SegmentSplitInfo> splits, double splitGap)
        {
            var cuts = splits.Where(x => x?.SplitPlane != null).Select(x => Intersect(line, x.SplitPlane.FramePlane))
                .Where(x => !double.IsNaN(x))
                .GroupBy(x => Math.Round(x / Tolerance))
                .Select(x => (Parameter: x.First(), IsTJoin: false))
                .OrderBy(x => x.Parameter)
                .ToList();
            SetPieces(doc, member, line, cuts, splitGap);
            return cuts.Count > 0;
        }

        private static double Intersect(Line line, SegmentSplitInfo split)
        {
            return Intersect(line, split.SplitPlane.FramePlane);
        }

        /// <summary>
        /// Where on the line (its distance from the start) the plane crosses it, inside its ends;
        /// NaN when it does not.
        /// </summary>
        internal static double Intersect(Line line, Plane plane)
        {
            XYZ direction = line.Direction.Normalize();
            double denominator = plane.Normal.DotProduct(direction);
            if (Math.Abs(denominator) < Tolerance)
            {
                return double.NaN;
            }

            double t = plane.Normal.DotProduct(plane.Origin - line.GetEndPoint(0)) / denominator;
            return t > Tolerance && t < line.Length - Tolerance ? t : double.NaN;
        }

        private static void SetPieces(Document doc, FramingBeam member, Line line, List<(double Parameter, bool IsTJoin)> cuts, double splitGap)
        {
            member.SplittedBeams ??= new List<FramingBeam>();
            int needed = cuts.Count == 0 ? 0 : cuts.Count + 1;
            while (member.SplittedBeams.Count > needed)
            {
                FramingBeam extra = member.SplittedBeams[member.SplittedBeams.Count - 1];
                if (doc != null)
                {
                    extra.RemoveAll(doc);
                }

                member.SplittedBeams.RemoveAt(member.SplittedBeams.Count - 1);
            }

            XYZ start = line.GetEndPoint(0);
            XYZ direction = line.Direction.Normalize();
            for (int j = 0; j < needed; j++)
            {
                if (j >= member.SplittedBeams.Count)
                {
                    member.SplittedBeams.Add(new FramingBeam());
                }

                FramingBeam piece = member.SplittedBeams[j];
                bool splitAtStart = j > 0;
                bool splitAtEnd = j < needed - 1;
                double from = splitAtStart ? cuts[j - 1].Parameter + splitGap / 2 : 0;
                double to = splitAtEnd ? cuts[j].Parameter - splitGap / 2 : line.Length;
                piece.LocationCurve = new SerializableCurve(Line.CreateBound(start + direction * from, start + direction * to));
                SetEndInfo(piece, splitAtStart, splitAtStart && cuts[j - 1].IsTJoin, SettingsConstants.StartSplitInfo, SettingsConstants.SimpleTSplitStartInfo);
                SetEndInfo(piece, splitAtEnd, splitAtEnd && cuts[j].IsTJoin, SettingsConstants.EndSplitInfo, SettingsConstants.SimpleTSplitEndInfo);
            }
        }

        private static void SetEndInfo(FramingBeam piece, bool isSplit, bool byTJoin, string splitKey, string tJoinKey)
        {
            piece.RemoveSetting(splitKey);
            piece.RemoveSetting(tJoinKey);
            if (isSplit)
            {
                piece.SetSetting(byTJoin ? tJoinKey : splitKey, true);
            }
        }
    }
}
