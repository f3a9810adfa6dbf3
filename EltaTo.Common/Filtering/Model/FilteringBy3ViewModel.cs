namespace EltaTo.Common.Filtering.Model
{
    /// <summary>
    /// The fixed three-rule filter screen.
    /// </summary>
    public class FilteringBy3ViewModel<T, TSource, TValue>
    {
        public FilterVmModelExtended<T, TSource, TValue> Filter1 { get; set; } = new FilterVmModelExtended<T, TSource, TValue>();
        public FilterVmModelExtended<T, TSource, TValue> Filter2 { get; set; } = new FilterVmModelExtended<T, TSource, TValue>();
        public FilterVmModelExtended<T, TSource, TValue> Filter3 { get; set; } = new FilterVmModelExtended<T, TSource, TValue>();
    }
}
