using EltaTo.Common.Model;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// Settings for the total dimensions of a whole configuration.
    /// </summary>
    public class TotalMeasureDetails
    {
        public DisplayModel VerticalDimensionType { get; set; } = new DisplayModel();

        public bool MeasureElementsFromLinkedModels { get; set; }

        public bool MoveOutIntersectedDimensionText { get; set; }
    }
}
