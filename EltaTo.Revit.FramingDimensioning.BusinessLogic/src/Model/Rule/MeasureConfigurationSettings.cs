/*
 * Configuration-wide dimension settings: total measure details, base offsets for vertical and
 * horizontal dimensions that both default to 1.5, and a cross-category joining flag that starts
 * false.
 */
namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public class MeasureConfigurationSettings
    {
        public MeasureConfigurationSettings()
        {
            TotalMeasureDetails = new TotalMeasureDetails();

            // set default values
            VerticalDimensionBaseOffset = 1.5;
            HorizontalDimensionBaseOffset = 1.5;
        }


        public TotalMeasureDetails TotalMeasureDetails { get; set; }
        public double VerticalDimensionBaseOffset { get; set; }
        public double HorizontalDimensionBaseOffset { get; set; }
        public bool JoinSameDirectionDimensionsAcrossCategories { get; set; }
    }
}
