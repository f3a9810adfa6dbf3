using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters
{
    /// <summary>
    /// The sill an opening's custom sill block lays.
    /// </summary>
    public static class CustomSillFramer
    {
        /// <summary>
        /// The line along the underside of the sill: the line of its lowest member moved down by
        /// half the depth the member shows upright. Null when the sill has no members.
        /// </summary>
        public static Line GetSillLine(FrameOpening fOpening, TotalFrame frame, Document doc)
        {
            XYZ bottomToTop = frame?.CommonWallFrameInfo?.FrameV?.BottomToTop;
            if (fOpening == null || bottomToTop == null)
            {
                return null;
            }

            var lowest = fOpening.GetSillBeams(doc, true)
                .Select(x => new { Beam = x, Line = LocationUtils.GetLocationCurveCurve(x) as Line })
                .Where(x => x.Line != null)
                .OrderBy(x => x.Line.Evaluate(0.5, true).DotProduct(bottomToTop))
                .FirstOrDefault();
            if (lowest == null)
            {
                return null;
            }

            XYZ down = bottomToTop.Negate() * BeamCreator.GetFlange(lowest.Beam, bottomToTop);
            return Line.CreateBound(lowest.Line.GetEndPoint(0) + down, lowest.Line.GetEndPoint(1) + down);
        }
    }
}
