/*
 * Settings for dimensions to the nearest element. They hold a name, a view type that defaults to
 * NearestElement and a tag type that defaults to the None model. The constructor creates the
 * horizontal and vertical detail objects, so neither starts null.
 */
using EltaTo.Common.Model;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public class MeasureNearDetailsDetails
    {
        public MeasureNearDetailsDetails()
        {
            Initialize();
        }

        public ElementViewType ViewType { get; set; } = ElementViewType.NearestElement;
        public DisplayModel TagType { get; set; } = DisplayModel.GetNone();

        private void Initialize()
        {
            HorizontalDetails = new NearestElementMeasurementDetails();
            VerticalDetails = new NearestElementMeasurementDetails();
        }

        public string Name { get; set; }

        /// <summary>
        /// The horizontal measurement string details...
        /// </summary>
        public NearestElementMeasurementDetails HorizontalDetails { get; set; }

        /// <summary>
        /// The vertical measurement string details.
        /// </summary>
        public NearestElementMeasurementDetails VerticalDetails { get; set; }
    }
}
