using System;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// One array of a row of noggings: where it starts, how many noggings it holds, the offset of
    /// the first and the spacing of the others, how the offset is measured on a sloped frame and
    /// whether the array is attached to the side of the top or bottom plate.
    /// </summary>
    public class ArrayNoggings
    {
        private const double Tolerance = 1e-6;

        public ArrayFromTopBottom ArrayDirection { get; set; }

        public int Number { get; set; }

        public double Offset { get; set; }

        public double Spacing { get; set; }

        public OffsetCalculationType OffsetCalculationType { get; set; }

        public MeasureTo MeasureOffsetsTo { get; set; }

        /// <summary>
        /// The level of a sloped layer the offset is measured on.
        /// </summary>
        public ArrayNoggingOffsetType OffsetMeasurementLevel { get; set; }

        /// <summary>
        /// The first nogging sits against the side of the plate the array starts from.
        /// </summary>
        public bool AttachToTopBottomPlateSide { get; set; }

        public double AttachToSideAdditionalOffset { get; set; }

        /// <summary>
        /// The noggings take the spacing and first offset of the studs.
        /// </summary>
        public bool AsStudSpacingAndOffset { get; set; }

        public bool ArrayInRows { get; set; }

        public BridgingCutType CutType { get; set; }

        /// <summary>
        /// The offset along the frame, the frame's up direction rising at the slope from the
        /// horizontal: an offset measured vertically is divided by the sine of the slope, one
        /// measured horizontally by its cosine.
        /// </summary>
        public double RecalculateOffsetByCalculationType(double offset, double slope)
        {
            if (OffsetCalculationType.IsVertical())
            {
                double sin = Math.Sin(slope);
                return Math.Abs(sin) < Tolerance ? offset : offset / sin;
            }

            if (OffsetCalculationType.IsHorizontal())
            {
                return offset / DoubleUtilities.SafeCos(slope);
            }

            return offset;
        }

        /// <summary>
        /// An offset measured on the top or bottom face of a sloped layer differs from one measured
        /// on its centre where the plate the array starts from is not turned by the slope.
        /// </summary>
        public bool IsOffsetTypeRecalculationNeeded(TotalFrame frame, double currentLayerWidth)
        {
            double slope = frame.CommonWallFrameInfo.FrameHostSlope;
            if (OffsetMeasurementLevel == ArrayNoggingOffsetType.OnLayerCenter || currentLayerWidth <= 0 ||
                slope.IsDoublesEqual(0) || Math.Abs(Math.Cos(slope)) < Tolerance)
            {
                return false;
            }

            return ArrayDirection.IsFromTop() ? !frame.IsTopRotateBySlope() : !frame.IsBottomRotateBySlope();
        }

        /// <summary>
        /// The offset moved from the layer's centre to the level it is measured on: half the layer
        /// width times the tangent of the slope, up for the top face and down for the bottom face
        /// (the other way round for arrays from the top), divided by the cosine of the slope where
        /// offsets are measured vertically.
        /// </summary>
        public double ApplyOffsetLevelDelta(double currentLayerWidth, double slope, ArrayNoggings arrayNoggings,
            ExternalInternalType externalInternalType, double offset)
        {
            double heightOffset = currentLayerWidth / 2 * Math.Tan(slope);
            if (arrayNoggings.ArrayDirection.IsFromTop())
            {
                heightOffset = -heightOffset;
            }

            if (externalInternalType == ExternalInternalType.Vertically)
            {
                heightOffset /= DoubleUtilities.SafeCos(slope);
            }

            switch (arrayNoggings.OffsetMeasurementLevel)
            {
                case ArrayNoggingOffsetType.OnLayerTop:
                    return offset + heightOffset;
                case ArrayNoggingOffsetType.OnLayerBottom:
                    return offset - heightOffset;
                default:
                    return offset;
            }
        }
    }
}
