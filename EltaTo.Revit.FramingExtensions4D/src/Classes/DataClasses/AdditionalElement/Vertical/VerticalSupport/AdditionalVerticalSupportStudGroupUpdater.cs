using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport
{
    /// <summary>
    /// Rebuilds the studs of a group of additional vertical support studs.
    /// </summary>
    public class AdditionalVerticalSupportStudGroupUpdater
    {
        private readonly FramingUpdater _updater;

        public AdditionalVerticalSupportStudGroupUpdater(FramingUpdater updater)
        {
            _updater = updater;
        }

        /// <summary>
        /// Lays the support studs' block along the frame at their distance from the member they
        /// are measured from, each stud standing from the member below (its start) up to the member
        /// above (its end); support studs may cross openings. A group whose members are gone loses
        /// its studs and leaves the frame. The frame's additional elements are then coped, braced
        /// and filled in.
        /// </summary>
        public void UpdateSingleAdditionalVerticalSupportStudAdditionalElement(AdditionalVerticalAdditionalStudCreateData support,
            List<OrientedXYZBox> openingBoxes, List<OrientedBoundingBoxFromElements> elementBoxes)
        {
            var frameManager = _updater._frameManager;
            var frame = frameManager.Frame;
            var doc = frameManager.FrameHost.Document;
            try
            {
                if (!Place(support, frameManager, doc))
                {
                    support.CreatedSegment?.ProfileCurve?.RemoveAllBeams(doc);
                    frame.AdditionalElementsManager?.VerticalSupportStuds?.Remove(support);
                }

                _updater.UpdateAdditionalElements(frame, frameManager, openingBoxes, elementBoxes);
                var marker = FrameMarker.GetFrameMarker(frame, frameManager.FrameHost);
                (support.CreatedSegment?.GetAllBeams(doc) ?? new List<FamilyInstance>())
                    .ForEach(x => marker.SetFramingMark(x, StudType.VerAdditionalElementSupportStud));
            }
            catch
            {
                // ignored
            }
        }

        internal static bool Place(AdditionalVerticalAdditionalStudCreateData support, WallFramingManager frameManager, Document doc)
        {
            var frame = frameManager.Frame;
            var fv = frame.CommonWallFrameInfo.FrameV;
            var origin = new VerticalSupportUtility(support, frameManager).GetOriginPoint();
            support.EndSegment?.GetSegmentBeamAndRefreshInfo(doc, frame);
            var bottom = support.StartSegment?.SegmentLine;
            var top = support.EndSegment?.SegmentLine;
            if (origin == null || bottom == null || top == null)
            {
                return false;
            }

            var settings = support.Settings.LockToElementSettings;
            var direction = settings.LockDirectionForm == MeasureDirection.FromEnd ? fv.LeftToRight.Negate() : fv.LeftToRight;
            var zeroPoint = origin + direction * settings.DistanceFromLock;
            support.InitAndSetCurve(Line.CreateBound(zeroPoint, zeroPoint + fv.BottomToTop));
            UtilsWallPlus.RemoveAddSegmentFramingBeams(support.CreatedSegment, support.Settings.Block.Definition.GetTotalBeamCount(), doc);

            var items = new CustomJoinAnalyzer(support.Settings.Block, frame.GetCurrentLayerWidth(), doc)
                .AnalyzeT(zeroPoint, fv.LeftToRight, fv.Normal, fv.Normal, 0);
            var dissallowJoins = frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins == true;
            for (int index = 0; index < items.Count; index++)
            {
                var item = items[index];
                var point = zeroPoint.Add(item.TranslationFromZeroXAxis);
                var line = GetLineBetween(point, fv.BottomToTop, bottom, top);
                var framingBeams = support.CreatedSegment.ProfileCurve.FramingBeamsMngr.FramingBeams;
                var beam = framingBeams[index]?.GetBeam(doc) as FamilyInstance;
                if (line == null)
                {
                    if (beam != null && !BeamCreator.IsBeamLocked(beam))
                    {
                        DocumentUtils.DeleteElement(beam);
                    }

                    continue;
                }

                if (!item.TranslationFromXAxisToYAxis.IsZeroLength())
                {
                    line = line.CreateTransformed(Transform.CreateTranslation(item.TranslationFromXAxisToYAxis)) as Line;
                }

                if (BeamCreator.IsBeamLocked(beam))
                {
                    continue;
                }

                if (beam != null)
                {
                    UtilsWallPlus.AssignLocationCurve(beam, line, item.Symbol.Symbol, support.CreatedSegment.ProfileCurve.FramingBeamsMngr, dissallowJoins);
                }
                else
                {
                    beam = BeamCreator.CreateBeam(frame.GetCreateBeamData(), frameManager.FrameHost.UniqueId, doc, item.Symbol.Symbol,
                        frameManager.FrameHostLevel, line, dissallowJoins, false);
                    framingBeams[index] = new FramingBeam(beam);
                }
            }

            CustomJoinUpdaterUtils.SetBuildInPlaceParameter(support.CreatedSegment, doc, support.Settings.Block);
            return true;
        }

        /// <summary>
        /// The line up the frame through the point, from where it meets the member below to where
        /// it meets the member above (their lines taken as endless); null where it meets either
        /// nowhere or they meet in one point.
        /// </summary>
        private static Line GetLineBetween(XYZ point, XYZ up, Line bottom, Line top)
        {
            var start = Meet(point, up, bottom);
            var end = Meet(point, up, top);
            if (start == null || end == null || start.IsAlmostEqualTo(end))
            {
                return null;
            }

            return Line.CreateBound(start, end);
        }

        /// <summary>
        /// The point of the line up through the point that the member's (endless) line passes
        /// (the nearest to it where they pass each other); null where they run side by side.
        /// </summary>
        private static XYZ Meet(XYZ point, XYZ up, Line member)
        {
            var direction = member.Direction.Normalize();
            var upAcross = up.Normalize().CrossProduct(direction);
            if (upAcross.IsZeroLength())
            {
                return null;
            }

            var offsetAcross = (point - member.GetEndPoint(0)).CrossProduct(direction);
            var t = -offsetAcross.DotProduct(upAcross) / upAcross.DotProduct(upAcross);
            return point + up.Normalize() * t;
        }
    }
}
