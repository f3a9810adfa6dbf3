using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal
{
    /// <summary>
    /// Groups of additional horizontal elements of a frame.
    /// </summary>
    public class AdditionalHorizontalGroupUpdater
    {
        private readonly FramingUpdater _updater;

        public AdditionalHorizontalGroupUpdater(FramingUpdater updater)
        {
            _updater = updater;
        }

        /// <summary>
        /// Brings each element of the group up to date with the members it runs between: at the
        /// height it stands at, from where its line meets the member it starts at to where it meets
        /// the member it ends at, its block's members stacked up from that line (members that
        /// would run through an opening are left out). The frame's additional elements are then
        /// coped, braced and filled in.
        /// </summary>
        public void UpdateSingleAdditionalHorizontalAdditionalElement(string groupUid, List<OrientedXYZBox> openingBoxes)
        {
            var frameManager = _updater._frameManager;
            var frame = frameManager.Frame;
            var doc = frameManager.FrameHost.Document;
            try
            {
                var group = (frame.AdditionalElementsManager?.GetAllHorizontal() ?? new List<AdditionalElementCreateData>())
                    .FindAll(x => x != null && x.GroupUid == groupUid);
                // A group marked to be deleted leaves the frame whole: the beams of its members
                // (and of the members nested in them) leave the model, its members the frame.
                if (group.Any(x => x.DeleteGroup))
                {
                    group.ForEach(x => x.DeleteAllBeams(doc));
                    frame.AdditionalElementsManager.Horizontal.RemoveAll(x => group.Contains(x));
                    group.Clear();
                }

                var marker = FrameMarker.GetFrameMarker(frame, frameManager.FrameHost);
                foreach (var element in group)
                {
                    Place(element, frameManager, doc, openingBoxes ?? new List<OrientedXYZBox>());
                    (element.CreatedSegment?.GetAllBeams(doc) ?? new List<FamilyInstance>())
                        .ForEach(x => marker.SetFramingMark(x, StudType.AdditonalHorizontal));
                }

                _updater.UpdateAdditionalElements(frame, frameManager, openingBoxes, _updater.GetOpeningBoxesFromElements());
            }
            catch
            {
                // ignored
            }
        }

        internal static void Place(AdditionalElementCreateData element, WallFramingManager frameManager, Document doc, List<OrientedXYZBox> openingBoxes)
        {
            var frame = frameManager.Frame;
            var fv = frame.CommonWallFrameInfo.FrameV;
            var current = element.CreatedSegment?.ProfileCurve?.GetLine();
            element.StartSegment?.GetSegmentBeamAndRefreshInfo(doc, frame);
            element.EndSegment?.GetSegmentBeamAndRefreshInfo(doc, frame);
            var start = Meet(current, element.StartSegment?.SegmentLine);
            var end = Meet(current, element.EndSegment?.SegmentLine);
            if (start == null || end == null || start.IsAlmostEqualTo(end))
            {
                return;
            }

            var line = Line.CreateBound(start, end);
            element.InitAndSetCurve(line);
            var block = element.NoggingSettings.Block.Block;
            UtilsWallPlus.RemoveAddSegmentFramingBeams(element.CreatedSegment, block.Definition.GetTotalBeamCount(), doc);
            var items = new CustomJoinAnalyzer(block, frame.GetCurrentLayerWidth(), doc)
                .AnalyzeT(start, fv.BottomToTop, fv.Normal, fv.Normal, 0);
            var dissallowJoins = frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins == true;
            var framingBeams = element.CreatedSegment.ProfileCurve.FramingBeamsMngr.FramingBeams;
            for (int index = 0; index < items.Count; index++)
            {
                var item = items[index];
                var itemLine = line.CreateTransformed(Transform.CreateTranslation(item.TranslationFromZeroXAxis + item.TranslationFromXAxisToYAxis)) as Line;
                var beam = framingBeams[index]?.GetBeam(doc) as FamilyInstance;
                if (BeamCreator.IsBeamLocked(beam))
                {
                    continue;
                }

                if (itemLine == null || openingBoxes.Any(x => x.IsIntersecting(itemLine, false)))
                {
                    if (beam != null)
                    {
                        DocumentUtils.DeleteElement(beam);
                    }

                    continue;
                }

                if (beam != null)
                {
                    UtilsWallPlus.AssignLocationCurve(beam, itemLine, item.Symbol.Symbol, element.CreatedSegment.ProfileCurve.FramingBeamsMngr, dissallowJoins);
                }
                else
                {
                    framingBeams[index] = new FramingBeam(BeamCreator.CreateBeam(frame.GetCreateBeamData(), frameManager.FrameHost.UniqueId, doc,
                        item.Symbol.Symbol, frameManager.FrameHostLevel, itemLine, dissallowJoins, false));
                }
            }

            CustomJoinUpdaterUtils.SetBuildInPlaceParameter(element.CreatedSegment, doc, block);
        }

        /// <summary>
        /// Where the element's (endless) line passes the member's line (the nearest point of it
        /// where they pass each other); null where either is missing or they run side by side.
        /// </summary>
        internal static XYZ Meet(Line line, Line member)
        {
            if (line == null || member == null)
            {
                return null;
            }

            var direction = line.Direction.Normalize();
            var memberDirection = member.Direction.Normalize();
            var across = direction.CrossProduct(memberDirection);
            if (across.IsZeroLength())
            {
                return null;
            }

            var offsetAcross = (line.GetEndPoint(0) - member.GetEndPoint(0)).CrossProduct(memberDirection);
            var t = -offsetAcross.DotProduct(across) / across.DotProduct(across);
            return line.GetEndPoint(0) + direction * t;
        }

        /// <summary>
        /// The main element of the group the element belongs to: the one with the lowest number in
        /// the group; the element itself when it has no group or is alone in it.
        /// </summary>
        public static AdditionalElementCreateData GetMainGroupElementAdditionHorizontal(AdditionalElementCreateData hor, TotalFrame frame)
        {
            if (string.IsNullOrWhiteSpace(hor?.GroupUid) || frame?.AdditionalElementsManager == null)
            {
                return hor;
            }

            var finded = frame.AdditionalElementsManager.GetAllHorizontal().FindAll(x => x?.GroupUid == hor.GroupUid);
            if (finded.Count > 1)
            {
                var minNumber = finded.Min(x => x.NumberInGroup);
                return finded.Find(x => x.NumberInGroup == minNumber);
            }

            return hor;
        }
    }
}
