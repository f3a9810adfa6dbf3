using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.Enums;
using EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using EltaTo.GeometryAnalyzer.GeometryParsers.Cuts;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.ElementUtils.Extensions;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.TenonCuts
{
    /// <summary>
    /// Rounded tenon made by a tenon detail: nested in the beam it shapes the beam's end into the
    /// tenon, elsewhere it makes the mortise in the beam it touches.
    /// </summary>
    public static class TenonByDetailCutParser
    {
        public const string CommandName = "rounded tenon";

        /// <summary>
        /// True for a detail whose CNC command is "rounded tenon".
        /// </summary>
        public static bool IsRoundedTenon(FamilyInstance e)
        {
            return CutsByDetailsHelperUtils.IsDetailCommand(e, CommandName);
        }

        /// <summary>
        /// The tenon cut at the beam end nearer the detail's location point (an equal distance
        /// falls to Right). The detail is also recorded as a start or end detail of the beam.
        /// Null when the beam has no solid-based location curve or the detail no location point.
        /// </summary>
        public static CutInfo CreateInitialCutInfo(IParsedBeam parsedBeam, FamilyInstance detail)
        {
            var lp = detail?.GetLocationPointByConnector();
            var bs = CurveUtils.GetEndPoint(parsedBeam.LC_by_Solids, 0);
            var be = CurveUtils.GetEndPoint(parsedBeam.LC_by_Solids, 1);

            if (lp is null || bs is null || be is null)
                return null;

            var position = lp.DistanceTo(bs) < lp.DistanceTo(be)
                ? CutPosition.Left
                : CutPosition.Right;

            if (position == CutPosition.Left)
            {
                var details = parsedBeam.DetailsOnStart();
                details.Add(detail);
                parsedBeam.DetailsOnStart(details);
            }
            else
            {
                var details = parsedBeam.DetailsOnEnd();
                details.Add(detail);
                parsedBeam.DetailsOnEnd(details);
            }

            return new CutInfo()
            {
                CuttingElement = detail,
                Position = position,
                Type = CutType.RoundedTenon
            };
        }
    }
}
