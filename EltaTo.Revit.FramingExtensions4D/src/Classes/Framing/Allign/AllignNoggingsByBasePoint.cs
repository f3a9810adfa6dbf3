using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Allign
{
    /// <summary>
    /// Puts the rows of an array of noggings on the project's grid: the lines at every spacing
    /// from the project base point along the array.
    /// </summary>
    public class AllignNoggingsByBasePoint
    {
        private readonly FramingHost _frameHost;

        public AllignNoggingsByBasePoint(FramingHost frameHost)
        {
            _frameHost = frameHost;
        }

        /// <summary>
        /// The offset of the first row from the array's start: the first grid line at or past the
        /// given offset.
        /// </summary>
        public double RecalculateOffset(double offset, XYZ startPoint, XYZ arrayDirection, double spacing)
        {
            if (!spacing.IsMoreAndNotEqual(0))
            {
                return offset;
            }

            double toNext = FrameAllignByProjectBasePointUtils.DistanceToNextGridLine(_frameHost.Document, startPoint + arrayDirection.Normalize() * offset,
                arrayDirection, spacing);
            return toNext.IsDoublesEqual(spacing) ? offset : offset + toNext;
        }
    }
}
