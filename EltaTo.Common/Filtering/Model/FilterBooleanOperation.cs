namespace EltaTo.Common.Filtering.Model
{
    /// <summary>
    /// How a filter rule combines with the rule before it.
    /// </summary>
    public enum FilterBooleanOperation
    {
        And,
        Or
    }
}
