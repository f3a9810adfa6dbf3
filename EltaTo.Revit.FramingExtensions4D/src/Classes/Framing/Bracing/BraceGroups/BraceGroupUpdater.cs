using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    /// <summary>
    /// A group of diagonal braces between two members of a frame (two studs, the members beside a
    /// header): the braces run from one member to the other and back, one spacing up each time,
    /// over the height both members share less the group's start and end offsets; bridging
    /// noggings run across at each step where the group asks for them.
    /// </summary>
    public class BraceGroupUpdater
    {
        private readonly TotalFrame _frame;
        private readonly FramingHost _frameHost;
        private readonly FamilySymbol _commonVerticalType;
        private readonly bool _cutStuds;

        public BraceGroupUpdater(TotalFrame frame, FramingHost frameHost, FamilySymbol commonVerticalType, bool cutStuds)
        {
            _frame = frame;
            _frameHost = frameHost;
            _commonVerticalType = commonVerticalType;
            _cutStuds = cutStuds;
        }

        /// <summary>
        /// The opening the group's members belong to, when a header lays them.
        /// </summary>
        public string OpeningUid { get; set; } = string.Empty;

        /// <summary>
        /// The group the boundary needs with the settings (a copy of them when asked): its items
        /// worked out, no members laid yet.
        /// </summary>
        public static BraceGroup GetNeededBraceGroup(BraceGroupBoundary boundary, TotalFrame frame, FramingHost frameHost,
            BraceGroupSettings settings, bool copySettings)
        {
            var group = new BraceGroup(copySettings ? settings.CloneXML() : settings, boundary);
            group.Items = CalculateItems(group, frame);
            return group;
        }

        /// <summary>
        /// The group's items worked out again from its boundary and settings (members of items no
        /// longer needed are deleted) and its members laid with the group's types.
        /// </summary>
        public void UpdateBraceGroup(BraceGroup group)
        {
            Document doc = _frameHost.Document;
            double layerWidth = _frame.GetCurrentLayerWidth();
            var needed = CalculateItems(group, _frame);
            for (int i = 0; i < group.Items.Count; i++)
            {
                if (i < needed.Count && group.Items[i].IsHorizontal == needed[i].IsHorizontal)
                {
                    needed[i].ProfileCurve.FramingBeamsMngr = group.Items[i].ProfileCurve.FramingBeamsMngr;
                }
                else
                {
                    group.Items[i].RemoveAllBeams(doc);
                }
            }

            group.Items = needed;
            FamilySymbol horizontal = group.Settings.AddBridgingNogging ? group.Settings.HorizontalType?.GetFramingSymbol(doc, layerWidth) : null;
            CreateUpdate(group, group.Settings.GetFramingSymbol(doc, layerWidth), horizontal);
        }

        /// <summary>
        /// Lays each item's member: the diagonal type for braces (the frame's common stud type when
        /// none is given), the horizontal type for bridging; an item already laid is moved.
        /// </summary>
        public void CreateUpdate(BraceGroup group, FamilySymbol verticalType, FamilySymbol horizontalType)
        {
            Document doc = _frameHost.Document;
            Level level = _frameHost.DirectFrameHost?.GetLevel();
            foreach (BraceGroupItem item in group.Items)
            {
                FamilySymbol symbol = item.IsHorizontal ? horizontalType : verticalType ?? _commonVerticalType;
                Curve line = item.ProfileCurve.GetCurve();
                if (symbol == null || line == null)
                {
                    item.RemoveAllBeams(doc);
                    continue;
                }

                var manager = item.ProfileCurve.FramingBeamsMngr;
                FamilyInstance beam = manager.FramingBeams.FirstOrDefault()?.GetBeam(doc) as FamilyInstance;
                if (beam != null)
                {
                    UtilsWallPlus.AssignLocationCurve(beam, line, symbol, manager, true);
                    continue;
                }

                beam = BeamCreator.CreateBeam(_frame.GetCreateBeamData(), _frameHost.UniqueId, doc, symbol, level, line, true,
                    group.Settings.Rotate180, OpeningUid);
                if (beam != null)
                {
                    manager.FramingBeams.Clear();
                    manager.AddFramingBeam(new FramingBeam(beam, item.IsHorizontal ? "BridgingNogging" : "Brace"));
                }
            }
        }

        /// <summary>
        /// Where the group's settings ask for cuts, its members and the frame's studs they cross
        /// cut one another: the braces cut the studs, or the studs the braces.
        /// </summary>
        public void CutBraceGroup(BraceGroup group)
        {
            if (!_cutStuds || group?.Settings == null)
            {
                return;
            }

            Document doc = _frameHost.Document;
            var studs = _frame.GetBeams(doc, new List<StudType> { StudType.VerticalStud }).Where(x => x != null && x.IsValidObject).ToList();
            foreach (BraceGroupItem item in group.Items)
            {
                BridgingCutType cut = item.IsHorizontal ? group.Settings.CutStudsHorizontal : group.Settings.CutStuds;
                if (cut == BridgingCutType.NoCut)
                {
                    continue;
                }

                foreach (FamilyInstance member in item.GetAllBeams(doc))
                {
                    var filter = new ElementIntersectsElementFilter(member);
                    foreach (FamilyInstance stud in studs.Where(x => x.Id != member.Id && filter.PassesFilter(x)))
                    {
                        if (cut == BridgingCutType.BridgingElementCutsOtherElements)
                        {
                            SolidSolidCutUtils.AddCutBetweenSolids(doc, stud, member);
                        }
                        else
                        {
                            SolidSolidCutUtils.AddCutBetweenSolids(doc, member, stud);
                        }
                    }
                }
            }
        }

        private static List<BraceGroupItem> CalculateItems(BraceGroup group, TotalFrame frame)
        {
            var result = new List<BraceGroupItem>();
            Line first = group?.Boundary?.Boundary1?.SegmentLine;
            Line second = group?.Boundary?.Boundary2?.SegmentLine;
            var settings = group?.Settings;
            if (first == null || second == null || settings == null || frame?.CommonWallFrameInfo?.FrameV == null)
            {
                return result;
            }

            XYZ up = frame.CommonWallFrameInfo.FrameV.BottomToTop;
            XYZ leftToRight = frame.CommonWallFrameInfo.FrameV.LeftToRight;
            double bottom = Math.Max(Low(first, up), Low(second, up)) + settings.StartOffset;
            double top = Math.Min(High(first, up), High(second, up)) - settings.EndOffset;
            double length = top - bottom;
            double between = Math.Abs((second.GetEndPoint(0) - first.GetEndPoint(0)).DotProduct(leftToRight));
            if (length <= 1e-6 || between <= 1e-6)
            {
                return result;
            }

            double spacing = settings.GetSpacing(length, between, frame.CommonWallFrameInfo.FrameHostSlope);
            if (double.IsNaN(spacing) || double.IsInfinity(spacing) || spacing <= 1e-6)
            {
                return result;
            }

            int steps = (int)Math.Floor(length / spacing + 1e-9);
            if (settings.AddLastDiagonal && length - steps * spacing > 1e-6)
            {
                steps++;
            }

            for (int i = 0; i <= steps; i++)
            {
                double from = bottom + i * spacing;
                if (settings.AddBridgingNogging && from <= top + 1e-6)
                {
                    result.Add(NewItem(At(first, up, from), At(second, up, from), result.Count, settings, true));
                }

                double to = Math.Min(from + spacing, top);
                if (settings.AddDiagonalBracing && i < steps && to - from > 1e-6)
                {
                    bool fromFirst = i % 2 == 0;
                    result.Add(NewItem(At(fromFirst ? first : second, up, from), At(fromFirst ? second : first, up, to), result.Count, settings, false));
                }
            }

            return result;
        }

        private static BraceGroupItem NewItem(XYZ start, XYZ end, int number, BraceGroupSettings settings, bool horizontal)
        {
            return new BraceGroupItem(Line.CreateBound(start, end), number, FrameSide.Left, settings.GetAddToSide(number), settings.BuildInPlace)
            {
                IsHorizontal = horizontal
            };
        }

        private static double Low(Line line, XYZ up) => Math.Min(line.GetEndPoint(0).DotProduct(up), line.GetEndPoint(1).DotProduct(up));

        private static double High(Line line, XYZ up) => Math.Max(line.GetEndPoint(0).DotProduct(up), line.GetEndPoint(1).DotProduct(up));

        /// <summary>
        /// The point of the line at the height (along up); the line's start where it does not rise.
        /// </summary>
        private static XYZ At(Line line, XYZ up, double height)
        {
            XYZ start = line.GetEndPoint(0);
            XYZ direction = line.GetEndPoint(1) - start;
            double rise = direction.DotProduct(up);
            return Math.Abs(rise) < 1e-9 ? start : start + direction * ((height - start.DotProduct(up)) / rise);
        }
    }
}
