namespace EltaTo.Common.Filtering.Model
{
    /// <summary>
    /// A rule's view model as the rule lists built of several rules hold it, each joined to the
    /// next by its operation.
    /// </summary>
    public class FilterVmModelExtended<T, TSource, TValue> : FilterVmModel<T, TSource, TValue>
    {
    }
}
