using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    /// <summary>
    /// Lays a brace group between its two boundary members: nodes along the members at the
    /// group's spacing, a diagonal across each bay running from one member to the other in turn
    /// (zig-zag), and with bridging nogging a horizontal across the members at the nodes.
    /// </summary>
    public class BraceGroupUpdater
    {
        private const double Tolerance = 1e-6;

        private readonly TotalFrame _frame;
        private readonly FramingHost _frameHost;
        private readonly FamilySymbol _commonVerticalType;
        private readonly bool _regenerate;

        public BraceGroupUpdater(TotalFrame frame, FramingHost frameHost, FamilySymbol commonVerticalType, bool regenerate)
        {
            _frame = frame;
            _frameHost = frameHost;
            _commonVerticalType = commonVerticalType;
            _regenerate = regenerate;
        }

        /// <summary>
        /// The opening the group's members belong to, when the group is laid for one.
        /// </summary>
        public string OpeningUid { get; set; }

        /// <summary>
        /// A group of the settings (a copy of them when asked, so the group's own changes stay its
        /// own) between the boundary, with its members worked out; no members when the boundary
        /// members do not face each other.
        /// </summary>
        public static BraceGroup GetNeededBraceGroup(BraceGroupBoundary boundary, TotalFrame frame, FramingHost frameHost,
            BraceGroupSettings settings, bool copySettings)
        {
            var group = new BraceGroup(copySettings ? settings.CloneXML() : settings, boundary);
            group.Items = CalculateItems(group);
            return group;
        }

        /// <summary>
        /// Lays the group again between its boundary members as they now stand, of the types of
        /// its settings.
        /// </summary>
        public void UpdateBraceGroup(BraceGroup group)
        {
            var doc = _frameHost.Document;
            group.Boundary.Refresh(doc, _frame.CommonWallFrameInfo.FrameV);
            group.RemoveAllBeams(doc);
            group.Items = CalculateItems(group);

            double width = _frame.GetCurrentLayerWidth();
            var verticalType = group.Settings.GetFramingSymbol(doc, width) ?? _commonVerticalType;
            var horizontalType = group.Settings.AddBridgingNogging ? group.Settings.HorizontalType?.GetFramingSymbol(doc, width) : null;
            CreateUpdate(group, verticalType, horizontalType);
            CutBraceGroup(group);
        }

        /// <summary>
        /// Places a member for each item: the diagonals of the vertical type, the horizontals of
        /// the horizontal type (none without it). The members the items had are removed first.
        /// </summary>
        public void CreateUpdate(BraceGroup group, FamilySymbol verticalType, FamilySymbol horizontalType)
        {
            var doc = _frameHost.Document;
            var level = _frameHost.DirectFrameHost.GetLevel();
            var settings = _frame.GetCreateBeamData();
            foreach (var item in group.Items)
            {
                item.RemoveAllBeams(doc);
                var type = item.IsHorizontal ? horizontalType : verticalType ?? _commonVerticalType;
                var curve = item.ProfileCurve.GetCurve();
                if (type == null || curve == null)
                {
                    continue;
                }

                var beam = BeamCreator.CreateBeam(settings, _frameHost.UniqueId, doc, type, level, curve,
                    _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins == true, group.Settings.Rotate180, OpeningUid, false);
                if (beam == null)
                {
                    continue;
                }

                BeamCreator.SetReferenceLevel(beam, level);
                BeamCreator.SetCenterAndOtherCommonParameters(beam, settings);
                BeamCreator.SetBuildInPlace(beam, group.Settings.BuildInPlace);
                if (!item.IsHorizontal)
                {
                    BraceUtils.SetBraceInsertLeftRight(beam, item.BracingPossition, curve.GetVectorOfCurve(), _frame.CommonWallFrameInfo.FrameV.LeftToRight);
                }

                item.ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(beam));
            }

            if (_regenerate)
            {
                DocumentRefreshUtils.RegenerateDocument(doc);
            }
        }

        /// <summary>
        /// The group's members and the boundary members cut each other as the settings say: the
        /// diagonals by the stud cut, the horizontals by the horizontal cut.
        /// </summary>
        public void CutBraceGroup(BraceGroup group)
        {
            var doc = _frameHost.Document;
            var others = new List<FamilyInstance> { group.Boundary.GetBoundaryElement1(doc), group.Boundary.GetBoundaryElement2(doc) }
                .Where(x => x != null)
                .ToList();
            foreach (var item in group.Items)
            {
                var cutType = item.IsHorizontal ? group.Settings.CutStudsHorizontal : group.Settings.CutStuds;
                item.GetAllBeams(doc).ForEach(beam => TotalFrameCutUtils.CutByType(doc, beam, others, cutType));
            }

            if (_regenerate)
            {
                DocumentRefreshUtils.RegenerateDocument(doc);
            }
        }

        /// <summary>
        /// The nodes run along the first boundary member over the stretch both members share, from
        /// the start offset to the end offset, at the group's spacing; nodes closer to the ends
        /// than the start and end spacings are left out.
        /// </summary>
        private static List<BraceGroupItem> CalculateItems(BraceGroup group)
        {
            var items = new List<BraceGroupItem>();
            var line1 = group.Boundary?.Boundary1?.SegmentLine;
            var line2 = group.Boundary?.Boundary2?.SegmentLine;
            if (line1 == null || line2 == null)
            {
                return items;
            }

            var settings = group.Settings;
            var direction = line1.Direction.Normalize();
            var origin = line1.GetEndPoint(0);
            double Along(XYZ p) => (p - origin).DotProduct(direction);
            double start = Math.Max(Math.Min(Along(line1.GetEndPoint(0)), Along(line1.GetEndPoint(1))), Math.Min(Along(line2.GetEndPoint(0)), Along(line2.GetEndPoint(1))));
            double end = Math.Min(Math.Max(Along(line1.GetEndPoint(0)), Along(line1.GetEndPoint(1))), Math.Max(Along(line2.GetEndPoint(0)), Along(line2.GetEndPoint(1))));
            var unbound2 = CurveUtils.MakeUnbound(line2);
            double gap = unbound2.GetPointProjected(origin).DistanceTo(origin);
            if (end - start < Tolerance || gap < Tolerance)
            {
                return items;
            }

            double runStart = start + settings.StartOffset;
            double runEnd = end - settings.EndOffset;
            double spacing = settings.GetSpacing(runEnd - runStart, gap, 0);
            if (spacing < Tolerance)
            {
                return items;
            }

            var nodes = new List<double>();
            for (double t = runStart; t <= runEnd + Tolerance; t += spacing)
            {
                if (t >= start + settings.StartSpacing - Tolerance && t <= end - settings.EndSpacing + Tolerance)
                {
                    nodes.Add(t);
                }
            }

            if (settings.AddLastDiagonal && nodes.Count > 0 && runEnd - nodes.Last() > Tolerance && runEnd <= end - settings.EndSpacing + Tolerance)
            {
                nodes.Add(runEnd);
            }

            XYZ On1(double t) => origin + direction * t;
            XYZ On2(double t) => unbound2.GetPointProjected(On1(t));
            double offset = settings.AddBridgingNogging ? settings.GetOffset(0) : settings.OffsetForTwoDiagonalBracesJoin.HasValue ? settings.GetOffsetOffsetForTwoDiagonalBracesJoin(0) / 2 : 0;

            int number = 0;
            for (int k = 0; k < nodes.Count; k++)
            {
                if (settings.AddBridgingNogging && IsHorizontalAdded(settings, k))
                {
                    AddItem(items, On1(nodes[k]), On2(nodes[k]), number++, true, settings, k);
                }

                if (settings.AddDiagonalBracing && k + 1 < nodes.Count && nodes[k + 1] - nodes[k] > 2 * offset + Tolerance)
                {
                    double from = nodes[k] + offset;
                    double to = nodes[k + 1] - offset;
                    bool fromFirst = k % 2 == 0;
                    AddItem(items, fromFirst ? On1(from) : On2(from), fromFirst ? On2(to) : On1(to), number++, false, settings, k);
                }
            }

            return items;
        }

        private static bool IsHorizontalAdded(BraceGroupSettings settings, int nodeIndex)
        {
            if (!settings.AddEverySecondHorizontal)
            {
                return true;
            }

            return settings.EverySecondHorizontalStartsFromEvenNumber ? nodeIndex % 2 == 0 : nodeIndex % 2 == 1;
        }

        private static void AddItem(List<BraceGroupItem> items, XYZ start, XYZ end, int number, bool isHorizontal, BraceGroupSettings settings, int sideIndex)
        {
            if (start.DistanceTo(end) < Tolerance)
            {
                return;
            }

            items.Add(new BraceGroupItem(Line.CreateBound(start, end), number, FrameSide.Undefined, settings.GetAddToSide(sideIndex % 2 + 1), settings.BuildInPlace)
            {
                IsHorizontal = isHorizontal,
            });
        }
    }
}
