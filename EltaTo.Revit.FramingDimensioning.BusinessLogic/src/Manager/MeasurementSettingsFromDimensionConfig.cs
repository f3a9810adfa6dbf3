/*
 * Holds the part of a measure configuration's settings that is stored on a single dimension:
 * direction modes, total and join flags, text note data, split settings and a tag. From these
 * stored values, IsDimensionByMeasure decides whether a dimension in a view counts as measured "by
 * measure". It compares the dimension's direction with the view's axes and checks the
 * diagonal-total flags.
 */
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.WorkshopDrawings.TextNote;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Manager
{
    public class MeasurementSettingsFromDimensionConfig
    {
        public VerticalDirection VerticalDirection { get; set; }
        public HorizontalDirection HorizontalDirection { get; set; }
        public bool IsTotalDimension { get; set; }
        /// <summary>
        /// Starts at 1 in both constructors, because neither one assigns it.
        /// </summary>
        public int TotalMeasuredElementWithoutTotal { get; set; } = 1;
        public bool IsDiagonalTotalDimension { get; set; }
        public bool JoinMeasures { get; set; }
        public TextNoteData TextNoteData { get; set; }
        public SplitDimensionOnEqualitySettings SplitSettings { get; set; }
        /// <summary>
        /// Null after the parameterless constructor, and an empty string by default in the other
        /// one.
        /// </summary>
        public string Tag;

        public MeasurementSettingsFromDimensionConfig()
        {
        }

        /// <summary>
        /// TextNoteData is built here from the text and main settings;
        /// TotalMeasuredElementWithoutTotal keeps its default of 1.
        /// </summary>
        public MeasurementSettingsFromDimensionConfig(VerticalDirection verticalDirection,
            HorizontalDirection horizontalDirection, TextNoteText textNoteText, MainTextNoteSettings mainTextNoteSettings,
            bool isTotalDimension, bool joinMeasures, bool isDiagonalTotal, SplitDimensionOnEqualitySettings splitSettings, string tag = "")
        {
            Tag = tag;
            IsDiagonalTotalDimension = isDiagonalTotal;
            VerticalDirection = verticalDirection;
            HorizontalDirection = horizontalDirection;
            TextNoteData = new TextNoteData(textNoteText, mainTextNoteSettings);
            IsTotalDimension = isTotalDimension;
            JoinMeasures = joinMeasures;
            SplitSettings = splitSettings;
        }

        /// <summary>
        /// Returns false for a null dimension or view.
        /// </summary>
        public bool IsDimensionByMeasure(Dimension dim, View view)
        {
            if (dim == null || view == null)
                return false;

            {
                var dimVector = VectorUtils.GetVectorOfCurve(dim.Curve);
                // A curve running along the view's UpDirection (either sense) sets isHorizontal,
                // and one along RightDirection sets isVertical. Each flag is then paired with the
                // matching direction setting.
                bool isHorizontal = VectorUtils.IsVectorsEqualAnySide(dimVector, view.UpDirection);
                bool isVertical = VectorUtils.IsVectorsEqualAnySide(dimVector, view.RightDirection);

                // Diagonal totals, set by the flag or by the "DiagonalTotalInTab" tag, count as
                // by-measure whatever the curve's direction.
                if ((isHorizontal && HorizontalDirection.IsByMeasure()) ||
                    (isVertical && VerticalDirection.IsByMeasure()) ||
                    IsDiagonalTotalDimension || Tag == "DiagonalTotalInTab")
                    return true;
            }

            return false;
        }

        public double GetOffsetForByMeasureSameNearest() => 2.0;
    }
}
