/*
 * Rebuilds and removes additional vertical groups on a wall frame. The update path builds a
 * private Placer over the frame's outline and places the element's block. An element whose measure
 * point can't be found loses its beams and leaves the frame. The FramingUpdater then refreshes all
 * of the frame's additional elements, and the element's beams are marked by kind. Placer takes its
 * zero point, insert lines and stud parameters from VerticalBlockBase, and matches each analysed
 * block item to the FramingBeams slot with the same index. Deleting is static and works on one
 * grouping of elements, removing every member when any one asks for it.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalBlock;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud
{
    /// <summary>
    /// Rebuilds the studs of an additional vertical group after the wall or the group's settings change, and removes a group whose studs were deleted.
    /// </summary>
    public class AdditionalStudUpdater
    {
        private readonly Document _doc;

        public AdditionalStudUpdater(Document doc)
        {
            _doc = doc;
        }

        /// <summary>
        /// Lays the element's block along the frame from the point its lock gives, each member on
        /// the line from the bottom plate to the top plate at its place (members that would run
        /// through an opening are left out, as only support studs may cross openings); an element
        /// whose point is gone loses its members and leaves the frame. The frame's additional
        /// elements are then coped, braced and filled in around the openings.
        /// </summary>
        public void UpdateSingleAdditionalVerticalAdditionalElement(FramingUpdater updater, AdditionalVerticalCreateData vert,
            TotalFrame frame, WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes,
            List<OrientedBoundingBoxFromElements> elementBoxes)
        {
            try
            {
                // A null box list becomes an empty one, so the opening check in PlaceItem finds
                // nothing to hit. Only the support stud subtype is passed to
                // IsAllowedToCrossOpenings as true.
                var placer = new Placer(frameManager, openingBoxes ?? new List<OrientedXYZBox>(),
                    AdditionalVerticalAdditionalStudCreateData.IsAllowedToCrossOpenings(vert is AdditionalVerticalAdditionalStudCreateData));
                // Place returns false only when no zero point is found.
                if (!placer.Place(vert))
                {
                    // The beams are cleared while the segment is still reachable; after Remove the
                    // element can no longer be found through the frame.
                    vert.CreatedSegment?.ProfileCurve?.RemoveAllBeams(_doc);
                    frame.AdditionalElementsManager?.Vertical?.Remove(vert);
                }

                // This runs even when the element was just removed, so the other additional
                // elements are still redone. It gets the caller's openingBoxes, not the empty list
                // put in for null.
                updater.UpdateAdditionalElements(frame, frameManager, openingBoxes, elementBoxes);
                var marker = FrameMarker.GetFrameMarker(frame, frameManager.FrameHost);
                // Support studs and plain additional studs get different marks, so the two kinds
                // stay apart in marking.
                var studType = vert is AdditionalVerticalAdditionalStudCreateData
                    ? Mark.StudType.VerAdditionalElementSupportStud
                    : Mark.StudType.VerAdditionalElementStud;
                (vert.CreatedSegment?.GetAllBeams(_doc) ?? new List<FamilyInstance>()).ForEach(x => marker.SetFramingMark(x, studType));
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// A group one of whose members is marked to be deleted leaves the frame whole: the
        /// members' beams leave the model and the members leave the frame's additional elements.
        /// </summary>
        public static void DeleteAdditionalVerticalGroupIfDeleteNeeded(TotalFrame frame,
            IGrouping<string, AdditionalVerticalCreateData> group, Document doc)
        {
            // A null grouping or null entries give an empty or shorter list, and nothing is
            // removed from them.
            var members = group?.Where(x => x != null).ToList() ?? new List<AdditionalVerticalCreateData>();
            // One member flagged with DeleteGroup is enough to remove the whole group.
            if (!members.Any(x => x.DeleteGroup))
            {
                return;
            }

            foreach (var member in members)
            {
                member.CreatedSegment?.ProfileCurve?.RemoveAllBeams(doc);
                frame?.AdditionalElementsManager?.Vertical?.Remove(member);
                // For a member that isn't a support stud, the as cast passes null to Remove.
                frame?.AdditionalElementsManager?.VerticalSupportStuds?.Remove(member as AdditionalVerticalAdditionalStudCreateData);
            }
        }

        private class Placer : VerticalBlockBase
        {
            private readonly List<OrientedXYZBox> _openingBoxes;
            private readonly bool _mayCrossOpenings;

            public Placer(WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes, bool mayCrossOpenings)
                : base(frameManager, frameManager.GetFramePolygon())
            {
                _openingBoxes = openingBoxes;
                _mayCrossOpenings = mayCrossOpenings;
            }

            /// <summary>
            /// False when the point the element is measured from can't be found.
            /// </summary>
            public bool Place(AdditionalVerticalCreateData vert)
            {
                var frame = _frameManager.Frame;
                var doc = _frameManager.FrameHost.Document;
                // The zero point comes from the lock settings: a frame end, or a picked member
                // plus DistanceFromLock.
                var zeroPoint = GetZeroPoint(vert, vert.Settings.LockToElementSettings);
                if (zeroPoint == null)
                {
                    return false;
                }

                // The segment's curve is a unit line up the frame from the zero point, and it is
                // set before the beam slots are sized.
                vert.InitAndSetCurve(Line.CreateBound(zeroPoint, zeroPoint + frame.CommonWallFrameInfo.FrameV.BottomToTop));
                // FramingBeams is read and written by item index below, so its count is first
                // matched to the block's total beam count.
                UtilsWallPlus.RemoveAddSegmentFramingBeams(vert.CreatedSegment, vert.Settings.Block.Definition.GetTotalBeamCount(), doc);
                var fv = frame.CommonWallFrameInfo.FrameV;
                // AnalyzeT gives one item per block member, each with its offsets from the zero
                // point.
                var items = new CustomJoinAnalyzer(vert.Settings.Block, frame.GetCurrentLayerWidth(), doc)
                    .AnalyzeT(zeroPoint, fv.LeftToRight, fv.Normal, fv.Normal, 0);
                for (int index = 0; index < items.Count; index++)
                {
                    PlaceItem(items[index], vert, index, zeroPoint, doc);
                }

                CustomJoinUpdaterUtils.SetBuildInPlaceParameter(vert.CreatedSegment, doc, vert.Settings.Block);
                return true;
            }

            private void PlaceItem(CustomJoinItemAnalyzed item, AdditionalVerticalCreateData vert, int index, XYZ zero, Document doc)
            {
                var frame = _frameManager.Frame;
                // A slot may hold no beam yet; then beam is null and a new one is made below.
                var framingBeam = vert.CreatedSegment.ProfileCurve.FramingBeamsMngr.FramingBeams[index];
                var beam = framingBeam?.GetBeam(doc) as FamilyInstance;
                // The member stands at the zero point moved by the item's along-frame offset. The
                // nearest stud's segment comes back for the parameters.
                var line = GetInsertLine(zero.Add(item.TranslationFromZeroXAxis), out var insertSegment, item.Symbol.Symbol);
                if (line != null && !item.TranslationFromXAxisToYAxis.IsZeroLength())
                {
                    line = line.CreateTransformed(Transform.CreateTranslation(item.TranslationFromXAxisToYAxis)) as Line;
                }

                // A member with no line, or one crossing an opening where crossing isn't allowed,
                // is not placed. Its old beam is deleted unless locked.
                if (line == null || (!_mayCrossOpenings && _openingBoxes.Any(x => x.IsIntersecting(line, false))))
                {
                    if (beam != null && !BeamCreator.IsBeamLocked(beam))
                    {
                        DocumentUtils.DeleteElement(beam);
                    }

                    return;
                }

                // Locked beams are neither moved nor given new parameters.
                if (BeamCreator.IsBeamLocked(beam))
                {
                    return;
                }

                // DissallowJoins is nullable; only an explicit true stops joins.
                var dissallowJoins = frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins == true;
                if (beam != null)
                {
                    UtilsWallPlus.AssignLocationCurve(beam, line, item.Symbol.Symbol, vert.CreatedSegment.ProfileCurve.FramingBeamsMngr, dissallowJoins);
                }
                else
                {
                    // The new beam goes into the same slot, so the next update moves it rather
                    // than making another.
                    beam = BeamCreator.CreateBeam(frame.GetCreateBeamData(), _frameManager.FrameHost.UniqueId, doc, item.Symbol.Symbol,
                        _frameManager.FrameHostLevel, line, dissallowJoins, false);
                    vert.CreatedSegment.ProfileCurve.FramingBeamsMngr.FramingBeams[index] = new FramingBeam(beam);
                }

                // Both moved and newly made beams get the stud parameters of the segment they
                // stand on.
                UpdateParameters(beam, item, insertSegment, vert.CreatedSegment.ProfileCurve.FramingBeamsMngr.FramingBeams[index],
                    vert.Settings.LockToElementSettings);
            }
        }
    }
}
