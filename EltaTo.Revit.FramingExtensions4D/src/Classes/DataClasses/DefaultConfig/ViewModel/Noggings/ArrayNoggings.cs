using System;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Utilities;
using EltaTo.Wpf.Extensions.ObservableCollections;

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

        /// <summary>
        /// The rules that edit the array in the settings, named "rule...{suffix}" and grouped under
        /// the prefix: its direction, number, first offset, spacing, how the offset is calculated
        /// and measured, where it starts from the plate's side, stud spacing, rows when asked, and
        /// the level of a sloped layer the offset is measured on when the plates are not turned by
        /// the slope.
        /// </summary>
        public RuleParameterGroup CreateRuleParameters(StudType studsType, bool rotateBySlope, Document doc, string groupNamePrefix,
            ConfigurationType ct, string suffix = "1", bool withArrayInRows = true, bool withAttachToPlateSide = true)
        {
            var group = new RuleParameterGroup(groupNamePrefix + "ruleArrayGroup" + suffix, Localization.GetString("globalCaptionNumberOfRows"));
            group.Add(RuleParameterExtended.CreateEnumParameter("ruleArrayType" + suffix, Localization.GetString("globalCaptionArrayType"), ArrayDirection));
            group.Add(RuleParameterExtended.CreateIntParameter("ruleArrayNumber" + suffix, Localization.GetString("globalCaptionNumber"), Number));
            group.Add(RuleParameterExtended.CreateDoubleLengthParameter("ruleArrayOffset" + suffix, Localization.GetString("globalCaptionOffset"), Offset, doc));
            group.Add(RuleParameterExtended.CreateDoubleLengthParameter("ruleArraySpacing" + suffix, Localization.GetString("globalCaptionSpacing"), Spacing, doc));
            group.Add(RuleParameterExtended.CreateEnumParameter("ruleOffsetCalculationType" + suffix, Localization.GetString("globalCaptionOffsetCalculationType"), OffsetCalculationType));
            group.Add(RuleParameterExtended.CreateEnumParameter("ruleMeasureOffsetsTo" + suffix, Localization.GetString("globalCaptionMeasureOffsetsTo"), MeasureOffsetsTo));
            group.Add(RuleParameterExtended.CreateEnumParameter("ruleOffsetMeasurementLevel" + suffix, Localization.GetString("globalCaptionOffsetMeasurementLevel"),
                OffsetMeasurementLevel, !rotateBySlope));
            group.Add(RuleParameterExtended.CreateBooleanParameter("ruleAsStudSpacingAndOffset" + suffix, Localization.GetString("globalCaptionAsStudSpacingAndOffset"),
                AsStudSpacingAndOffset));
            if (withAttachToPlateSide)
            {
                group.Add(RuleParameterExtended.CreateBooleanParameter("ruleAttachToTopBottomPlateSide" + suffix,
                    Localization.GetString("globalCaptionAttachToTopBottomPlateSide"), AttachToTopBottomPlateSide));
                group.Add(RuleParameterExtended.CreateDoubleLengthParameter("ruleAttachToSideAdditionalOffset" + suffix,
                    Localization.GetString("globalCaptionAttachToSideAdditionalOffset"), AttachToSideAdditionalOffset, doc));
            }

            if (withArrayInRows)
            {
                group.Add(RuleParameterExtended.CreateBooleanParameter("ruleArrayInRows" + suffix, Localization.GetString("globalCaptionArrayInRows"), ArrayInRows));
            }

            return group;
        }

        /// <summary>
        /// Takes back the values of the rules made by CreateRuleParameters with the same suffix;
        /// a rule not found leaves its value as it is.
        /// </summary>
        public void UpdateFromRuleParameters(ObservableCollectionEx<RuleParameterExtended> ruleParameters, Document doc, string suffix = "1")
        {
            ArrayDirection = ruleParameters.UpdateEnum("ruleArrayType" + suffix, ArrayDirection);
            Number = ruleParameters.UpdateInt("ruleArrayNumber" + suffix, Number);
            Offset = ruleParameters.UpdateDoubleLength("ruleArrayOffset" + suffix, doc, Offset);
            Spacing = ruleParameters.UpdateDoubleLength("ruleArraySpacing" + suffix, doc, Spacing);
            OffsetCalculationType = ruleParameters.UpdateEnum("ruleOffsetCalculationType" + suffix, OffsetCalculationType);
            MeasureOffsetsTo = ruleParameters.UpdateEnum("ruleMeasureOffsetsTo" + suffix, MeasureOffsetsTo);
            OffsetMeasurementLevel = ruleParameters.UpdateEnum("ruleOffsetMeasurementLevel" + suffix, OffsetMeasurementLevel);
            AsStudSpacingAndOffset = ruleParameters.UpdateBoolean("ruleAsStudSpacingAndOffset" + suffix, AsStudSpacingAndOffset);
            AttachToTopBottomPlateSide = ruleParameters.UpdateBoolean("ruleAttachToTopBottomPlateSide" + suffix, AttachToTopBottomPlateSide);
            AttachToSideAdditionalOffset = ruleParameters.UpdateDoubleLength("ruleAttachToSideAdditionalOffset" + suffix, doc, AttachToSideAdditionalOffset);
            ArrayInRows = ruleParameters.UpdateBoolean("ruleArrayInRows" + suffix, ArrayInRows);
        }

        /// <summary>
        /// How much further along a sloped frame a nogging of the type stands than on a level one:
        /// its section (its depth when turned by 90 degrees) takes the length of half of it
        /// divided by the cosine of the slope instead of half of it.
        /// </summary>
        public double GetAdditionalOffsetBySlope(double slope, FamilySymbol symbol, bool rotate90)
        {
            if (symbol == null || slope.IsDoublesEqual(0))
            {
                return 0;
            }

            double size = rotate90 ? FramingBeamUtils.GetH(symbol) : FramingBeamUtils.GetB(symbol);
            return size / 2 * (1 / DoubleUtilities.SafeCos(slope) - 1);
        }
    }
}
