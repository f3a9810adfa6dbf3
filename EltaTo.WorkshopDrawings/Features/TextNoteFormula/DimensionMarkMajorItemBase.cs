using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.WorkshopDrawings.Features.TextNoteFormula
{
    /// <summary>
    /// One item of a dimension mark: the dimension it shows.
    /// </summary>
    public class DimensionMarkMajorItemBase : BindableBase
    {
        private DimensionMarkMajorItemType _parameter;

        public DimensionMarkMajorItemType Parameter
        {
            get => _parameter;
            set => SetProperty(ref _parameter, value);
        }
    }
}
