using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening
{
    /// <summary>
    /// Openings that cut the frame out at its end: the end they cut has no end members, the
    /// members of the opening stand there instead, and the plates cut by them keep their ends.
    /// </summary>
    public static class SideCutOutOpeningManager
    {
        /// <summary>
        /// The frame loses the end segment of each side an opening cuts out, with its members.
        /// </summary>
        public static void NullifySidesIfHasSideCutOutOpening(WallFramingManager frameManager)
        {
            foreach (EndFrameSegment segment in GetCutOutSides(frameManager.Frame.FrameOpenings, frameManager.Frame))
            {
                segment.RemoveAllBeams(frameManager.FrameHost.Document);
                frameManager.Frame.SideSegments.Remove(segment);
            }
        }

        /// <summary>
        /// The frame loses the end segment of each side one of the openings cuts out.
        /// </summary>
        public static void NullifySidesIfHasSideCutOutOpening(List<FrameOpening> openings, TotalFrame frame)
        {
            foreach (EndFrameSegment segment in GetCutOutSides(openings, frame))
            {
                frame.SideSegments.Remove(segment);
            }
        }

        private static List<EndFrameSegment> GetCutOutSides(List<FrameOpening> openings, TotalFrame frame)
        {
            var cutOut = (openings ?? new List<FrameOpening>()).SelectMany(x => x.GetSingleFrameOpenings())
                .Select(x => x.OpeningInfo?.CutOutSide ?? FrameSide.Undefined)
                .Where(x => x != FrameSide.Undefined).Distinct().ToList();
            return (frame?.SideSegments ?? new List<EndFrameSegment>()).Where(x => cutOut.Contains(x.Side)).ToList();
        }

        /// <summary>
        /// True when the plate's start meets a member of an opening that cuts out the frame's
        /// left end, so the plate keeps its start as the cut left it.
        /// </summary>
        public static bool IsMostLeftTopBottomProfileCutByCornerOpening(ProfileSegment segment)
        {
            return IsConnected(segment?.SideCutOpeningConnection?.Start);
        }

        public static bool IsMostRightTopBottomProfileCutByCornerOpening(ProfileSegment segment)
        {
            return IsConnected(segment?.SideCutOpeningConnection?.End);
        }

        private static bool IsConnected(LengthenPlateNearSideCutOpening connection)
        {
            return connection != null && (connection.CrippleBeam != null || System.Math.Abs(connection.LengthenDistance) > 1e-9);
        }

        /// <summary>
        /// The type of the member standing at the end of the frame the opening cuts out: its
        /// outermost trimmer or king stud there, else the frame's stud type.
        /// </summary>
        public static FamilySymbol GetFamilySymbolOnFrameSide(FrameOpening opening, Document doc, TotalFrame frame)
        {
            FrameSide side = opening?.OpeningInfo?.CutOutSide ?? FrameSide.Undefined;
            FamilyInstance member = side == FrameSide.Undefined ? null : opening.GetMostOutsideTrimmerOrKingStud(doc, side, x => true);
            return member?.Symbol ?? WallFramingManager.GetFrameManager(frame, doc).FramingSymbols.VerticalStudSymbol?.Symbol;
        }
    }
}
