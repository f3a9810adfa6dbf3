using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.FramingClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds
{
    /// <summary>
    /// Places the members of a wall end (its custom join) one by one into the slots of the end
    /// segment, reusing the member a slot holds.
    /// </summary>
    public static class FrameEndsUpdater
    {
        /// <summary>
        /// The member runs along the end segment's line (or the given line), moved along the wall
        /// by its place in the join and across the wall by its depth offset. It is left out, and
        /// the slot emptied, where it would run into an opening's kings or trimmers; a locked
        /// member stays as it is. The first member's line is kept: with joined segments every
        /// member takes its height.
        /// </summary>
        public static void AddBeamMaybe(FrameDatumPlane datumPlane, FramingHost frameHost, Document doc, EndFrameSegment segment,
            FamilySymbol symbol, Level level, TotalFrame frame, List<Element> beamsWereReleased, ref Line firstJoinLine,
            XYZ buildDirection, double xAxisValue, ref Element previousBeam, int index, bool joinSegmentsTogether,
            ProtectionZones protectionZones, CustomJoinItemWithType item, CustomJoinItemAnalyzed analyzedItem, Line insertLine,
            XYZ translationToYAxis, XYZ rotationAxis)
        {
            var baseLine = insertLine ?? segment.ProfileCurve.GetLine();
            if (baseLine == null || symbol == null)
            {
                return;
            }

            var line = baseLine.MoveLine(buildDirection * xAxisValue);
            line = datumPlane?.LineProjectationOnPlane(line) ?? line;
            line = line.MoveLine(translationToYAxis ?? XYZ.Zero);
            if (joinSegmentsTogether && firstJoinLine != null)
            {
                // Members of joined segments run over the first member's height, each at its own
                // place across and along the wall.
                var up = frame.CommonWallFrameInfo.FrameV.BottomToTop;
                var shift = line.GetEndPoint(0) - firstJoinLine.GetEndPoint(0);
                line = firstJoinLine.MoveLine(shift - up * shift.DotProduct(up));
            }

            firstJoinLine ??= line;

            bool rotate90 = item?.JoinItemDefinition?.Rotate90 ?? false;
            if (protectionZones != null
                && protectionZones.IntersectsOpeningElements(line, symbol, frame.CommonWallFrameInfo.FrameV.LeftToRight, out _, rotate90))
            {
                segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index]?.RemoveAll(doc);
                return;
            }

            var beam = PlaceInSlot(segment.ProfileCurve, index, frameHost, doc, symbol, level, frame, line, item?.JoinItemDefinition?.Rotate180 ?? false);
            if (beam == null)
            {
                return;
            }

            if (rotate90)
            {
                BeamCreator.Set90DegreeRotationForBeam(beam, frame.GetCreateBeamData(), rotationAxis);
            }

            VerticalFrameSegment.SetSideParameterToBeam(beam, segment.Side);
            if (previousBeam != null && !ReferenceEquals(previousBeam, beam))
            {
                beamsWereReleased?.Add(previousBeam);
            }

            previousBeam = beam;
        }

        /// <summary>
        /// The build-in-place and link-to-wall flags of the end's join items onto its members.
        /// </summary>
        public static void SetBuildInPlaceAnLinkToWallParameters(EndFrameSegment segment, Document doc)
        {
            CustomJoinUpdaterUtils.SetBuildInPlaceParameter(segment, doc, segment?.ConnectionConfig?.CustomConnection);
        }

        /// <summary>
        /// The member of the slot moved onto the line (and given the type), or a new member made
        /// there; null when the slot's member is locked or none could be made.
        /// </summary>
        internal static FamilyInstance PlaceInSlot(ProfileCurve profileCurve, int index, FramingHost frameHost, Document doc,
            FamilySymbol symbol, Level level, TotalFrame frame, Line line, bool rotate180)
        {
            var framingBeams = profileCurve.FramingBeamsMngr.FramingBeams ??= new List<FramingBeam>();
            while (framingBeams.Count <= index)
            {
                framingBeams.Add(new FramingBeam());
            }

            var beam = framingBeams[index].GetBeam(doc) as FamilyInstance;
            if (beam != null)
            {
                if (BeamCreator.IsBeamLocked(beam))
                {
                    return null;
                }

                if (beam.GetTypeId() != symbol.Id)
                {
                    beam.ChangeTypeId(symbol.Id);
                }

                beam.SetLocationCurveCurve(line);
                return beam;
            }

            beam = BeamCreator.CreateBeam(frame.GetCreateBeamData(), frameHost.UniqueId, doc, symbol, level, line,
                frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins == true, rotate180, "", false);
            if (beam != null)
            {
                framingBeams[index] = new FramingBeam(beam);
            }

            return beam;
        }
    }
}
