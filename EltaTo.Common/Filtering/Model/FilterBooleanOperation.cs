namespace EltaTo.Common.Filtering.Model
{
    /// <summary>
    /// How the rules of a filter are joined.
    /// </summary>
    public enum FilterBooleanOperation
    {
        And,
        Or
    }
}
