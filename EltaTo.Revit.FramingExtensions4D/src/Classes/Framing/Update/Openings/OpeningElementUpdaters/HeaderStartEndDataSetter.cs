using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters
{
    /// <summary>
    /// How far a header reaches past the sides of its opening: over the trimmers it rests on, and
    /// for a top support header over the king studs beside them as well.
    /// </summary>
    public static class HeaderStartEndDataSetter
    {
        public static HorOpeningElementConnectionData GetSideOffsetForHeaderLeft(FrameOpening fOpening, Document doc, TotalFrame frame, StudType headerStudType)
        {
            return GetSideOffset(fOpening, doc, frame, headerStudType, FrameSide.Left);
        }

        public static HorOpeningElementConnectionData GetSideOffsetForHeaderRight(FrameOpening fOpening, Document doc, TotalFrame frame, StudType headerStudType)
        {
            return GetSideOffset(fOpening, doc, frame, headerStudType, FrameSide.Right);
        }

        /// <summary>
        /// The widths, across the frame, of the side's members the header rests on.
        /// </summary>
        private static HorOpeningElementConnectionData GetSideOffset(FrameOpening fOpening, Document doc, TotalFrame frame, StudType headerStudType,
            FrameSide side)
        {
            var result = new HorOpeningElementConnectionData();
            XYZ leftToRight = frame?.CommonWallFrameInfo?.FrameV?.LeftToRight;
            if (fOpening == null || leftToRight == null)
            {
                return result;
            }

            var beams = new List<FamilyInstance>(fOpening.TrimmerStudsManager?.GetAllBeams(doc, side) ?? new List<FamilyInstance>());
            if (headerStudType == StudType.TopSupportHeaderStud)
            {
                beams.AddRange(fOpening.KingStudsManager?.GetAllBeams(doc, side) ?? new List<FamilyInstance>());
            }

            result.FinalOffset = beams.Where(x => x != null).Sum(x => 2 * BeamCreator.GetFlange(x, leftToRight));
            return result;
        }
    }
}
