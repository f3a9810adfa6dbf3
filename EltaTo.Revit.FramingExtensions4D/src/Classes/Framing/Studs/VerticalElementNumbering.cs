using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    /// <summary>
    /// Numbers the upright members of a frame from its left end to its right end.
    /// </summary>
    public class VerticalElementNumbering
    {
        /// <summary>
        /// Each member of the frame that stands along its bottom-to-top direction takes its place
        /// in the row from the left, counting from one; members at the same place are counted
        /// from the one nearer the frame's face.
        /// </summary>
        public void SortVerticalElements(TotalFrame frame, Document doc)
        {
            var fv = frame.CommonWallFrameInfo.FrameV;
            var verticals = frame.GetAllFrameBeams(doc, false, false)
                .Select(x => new { Beam = x, Line = LocationUtils.GetLocationCurveCurve(x) as Line })
                .Where(x => x.Line != null && x.Line.Direction.Normalize().CrossProduct(fv.BottomToTop).GetLength() < 1e-6)
                .OrderBy(x => System.Math.Round(x.Line.GetEndPoint(0).DotProduct(fv.LeftToRight), 6))
                .ThenBy(x => x.Line.GetEndPoint(0).DotProduct(fv.Normal))
                .ToList();
            for (int i = 0; i < verticals.Count; i++)
            {
                FramingParameterUtils.SetParameterValue(verticals[i].Beam, GLOBAL_PARAMETERS.SIDING_NUMBER, i + 1);
            }
        }
    }
}
