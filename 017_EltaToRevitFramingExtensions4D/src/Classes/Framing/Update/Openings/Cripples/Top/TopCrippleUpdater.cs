using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top
{
    /// <summary>
    /// The top cripple studs of an opening: the studs standing on its header.
    /// </summary>
    public class TopCrippleUpdater
    {
        /// <summary>
        /// The length of the zone the top cripples stand in: how far the opening's header beams
        /// reach along the frame, left to right. An opening without header beams gives the length
        /// its top cripple manager keeps.
        /// </summary>
        public static double GetTopCrippleLength(Document doc, TotalFrame frame, FrameOpening fOpening)
        {
            var leftToRight = frame?.CommonWallFrameInfo?.FrameV?.LeftToRight;
            var positions = (fOpening?.GetHeaderBeams(doc, true) ?? Enumerable.Empty<FamilyInstance>())
                .Select(x => (x.Location as LocationCurve)?.Curve)
                .Where(x => x != null && leftToRight != null)
                .SelectMany(x => new[] { x.GetEndPoint(0), x.GetEndPoint(1) })
                .Select(x => x.DotProduct(leftToRight))
                .ToList();
            if (positions.Count == 0)
            {
                return fOpening?.TopCrippleStudsManager?.Length ?? 0;
            }

            return positions.Max() - positions.Min();
        }
    }
}
