using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using EltaTo.Common.Model;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// One measure tab. Each of the five measurement kinds gets its own details, created non-null
    /// by the constructor.
    /// </summary>
    public class MeasureDetails
    {
        public MeasureDetails()
        {
            Initialize();
        }

        /// <summary>
        /// Defaults to the "None" model instead of null.
        /// </summary>
        public DisplayModel TagType { get; set; } = DisplayModel.GetNone();

        private void Initialize()
        {
            HorizontalDetails = new MeasurementDetails();
            VerticalDetails = new MeasurementDetails();
            LengthDetails = new MeasurementDetails();
            DiagonalAcrossDetails = new MeasurementDetails();
            TotalDiagonalDetails = new MeasurementDetails();
            Grouping = new GroupingConfiguration();
        }

        public string Name { get; set; }

        public ElementViewType ViewType { get; set; }

        /// <summary>
        /// If you have several horizontal dimensions for instance: two on top of eachother you can set this value to true.
        /// THen the two dimensions will be included in the same Dimension element in Revit. This means that the two
        /// dimensions will be defined as optinal positions to each other. This saves the user a click and is helpful when automating
        /// "a hole lot"
        /// </summary>
        public bool JoinDimensionsBetweenMeasureDetailsTabs { get; set; }

        /// <summary>
        /// Configuration for grouping sub measure types (common, horizontal, vertical, and length).
        /// </summary>
        public GroupingConfiguration Grouping { get; set; }

        /// <summary>
        /// The horizontal measurement string details.
        /// </summary>
        public MeasurementDetails HorizontalDetails { get; set;}
        /// <summary>
        /// The vertical measurement string details.
        /// </summary>
        public MeasurementDetails VerticalDetails { get; set; }
        /// <summary>
        /// Configuration for measuring lengths.
        /// </summary>
        public MeasurementDetails LengthDetails { get; set; }
        /// <summary>
        /// Configuration for measuring d the diagonals between two edges.
        /// </summary>
        public MeasurementDetails DiagonalAcrossDetails { get; set; }
        /// <summary>
        /// Configuration for measuring diagonals between start and end of total measurements.
        /// </summary>
        public MeasurementDetails TotalDiagonalDetails { get; set; }
    }






}
