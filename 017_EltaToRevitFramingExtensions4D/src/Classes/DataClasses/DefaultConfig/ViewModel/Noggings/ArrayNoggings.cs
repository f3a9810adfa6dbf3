using System;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Utilities;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;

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
        /// The rules of the array in one group, each named after what it edits and ended with the
        /// suffix (ruleArrayType1, ruleArrayOffset1, ...), so the two arrays of a row can stand side
        /// by side. The horizontal offset calculation is offered only for noggings rotated by the
        /// slope.
        /// </summary>
        public RuleParameterGroup CreateRuleParameters(StudType studsType, bool rotateBySlope, Document doc,
            string groupNamePrefix, ConfigurationType ct, string suffix = "1", bool isArrayInRowsVisible = true,
            bool isMeasureOffsetsToVisible = true)
        {
            var group = new RuleParameterGroup(groupNamePrefix + "ruleArrayGroup" + suffix, string.Empty);
            group.Add(RuleParameterExtended.CreateEnumParameter("ruleArrayType" + suffix,
                FramingLocalizationUtils.GetString("globalCaptionArrayType", "Array"), ArrayDirection));
            group.Add(RuleParameterExtended.CreateDoubleLengthParameter("ruleArrayOffset" + suffix,
                Ac.Mui.Localization.GetString("globalCaptionOffset"), Offset, doc));
            group.Add(RuleParameterExtended.CreateDoubleLengthParameter("ruleArraySpacing" + suffix,
                Ac.Mui.Localization.GetString("globalCaptionArraySpacing"), Spacing, doc));
            group.Add(RuleParameterExtended.CreateIntParameter("ruleArrayNumber" + suffix,
                Ac.Mui.Localization.GetString("globalCaptionNumber"), Number));
            group.Add(RuleParameterExtended.CreateEnumParameter("ruleMeasureOffsetsTo" + suffix,
                FramingLocalizationUtils.GetString("globalCaptionMeasureOffsetsTo", "Measure offsets to"), MeasureOffsetsTo,
                isMeasureOffsetsToVisible));
            group.Add(RuleParameterExtended.CreateBooleanParameter("ruleArrayInRows" + suffix,
                Ac.Mui.Localization.GetString("globalCaptionArrayInRow"), ArrayInRows, isArrayInRowsVisible));

            var offsetCalculation = RuleParameterExtended.CreateEnumParameter("rule" + nameof(OffsetCalculationType) + suffix,
                FramingLocalizationUtils.GetString("globalCaptionOffsetCalculationType", "Offset measured"),
                OffsetCalculationType);
            var ruleParameters = new ObservableCollectionEx<RuleParameterExtended> { offsetCalculation };
            NoggingInfoVM.RemoveAddHorizontallyOptionToOffsetCalculationType(ruleParameters, rotateBySlope);
            group.Add(offsetCalculation);
            return group;
        }

        /// <summary>
        /// Reads the array back from the rules made with the same suffix; a rule that is missing
        /// leaves its value as it was.
        /// </summary>
        public void UpdateFromRuleParameters(ObservableCollectionEx<RuleParameterExtended> ruleParameters, Document doc,
            string suffix = "1")
        {
            ArrayDirection = ruleParameters.UpdateEnum("ruleArrayType" + suffix, ArrayDirection);
            Offset = ruleParameters.UpdateDoubleLength("ruleArrayOffset" + suffix, doc, Offset);
            Spacing = ruleParameters.UpdateDoubleLength("ruleArraySpacing" + suffix, doc, Spacing);
            Number = ruleParameters.UpdateInt("ruleArrayNumber" + suffix, Number);
            MeasureOffsetsTo = ruleParameters.UpdateEnum("ruleMeasureOffsetsTo" + suffix, MeasureOffsetsTo);
            ArrayInRows = ruleParameters.UpdateBoolean("ruleArrayInRows" + suffix, ArrayInRows);
            OffsetCalculationType = ruleParameters.UpdateEnum("rule" + nameof(OffsetCalculationType) + suffix,
                OffsetCalculationType);
        }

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
