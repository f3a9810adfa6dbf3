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
    }
}
