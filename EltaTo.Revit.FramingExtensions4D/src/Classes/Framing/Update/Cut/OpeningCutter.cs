using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    /// <summary>
    /// Cuts of the members framed around the openings.
    /// </summary>
    public static class OpeningCutter
    {
        /// <summary>
        /// The steel tool cuts the opening elements by their own cut settings, the ends apart.
        /// </summary>
        public static bool NewCuttingSystemForSteel => GLOBAL_STATE.IsSteelTool();

        /// <summary>
        /// When the frame's tool settings ask for coping, the kings and trimmers of each opening
        /// are cut by the opening's headers and sills and by the plates of the frame they reach.
        /// </summary>
        public static void UpdateOpeningCoping(TotalFrame frame, Document doc)
        {
            if (frame?.FrameOpenings == null || frame.CommonWallFrameInfo?.ToolsSettings?.UseCopingOrCutting != true)
            {
                return;
            }

            var plates = frame.GetTopBottomPlateBeamsForCoping(doc);
            foreach (var opening in frame.GetSingleFrameOpenings())
            {
                var verticals = opening.GetLeftKingAndTrimmers(doc).Concat(opening.GetRightKingAndTrimmers(doc)).ToList();
                var horizontals = opening.GetHeaderAndHeaderFrameBeams(doc, true).Concat(opening.GetSillAndSillFrameBeams(doc, true));
                TotalFrameCutUtils.CutOverlapping(doc, verticals, horizontals.Concat(plates ?? new List<FamilyInstance>()));
            }
        }
    }
}
