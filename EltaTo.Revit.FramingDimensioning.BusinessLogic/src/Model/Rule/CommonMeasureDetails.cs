using EltaTo.Common.Model;
using EltaTo.CommonControls.Filtering.Implementations.RecursiveFilter.Model;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// Settings shared by all tabs of a rule: the dimension type and the filter that picks the
    /// measured elements.
    /// </summary>
    public class CommonMeasureDetails
    {
        public DisplayModel DimensionType { get; set; } = new DisplayModel();

        public RecursiveFilterSetModel HostFilter { get; set; } = new RecursiveFilterSetModel();

        /// <summary>
        /// Whether the rule's measures count into the total dimension of the view.
        /// </summary>
        public bool IncludeIntoTotal { get; set; }
    }
}
