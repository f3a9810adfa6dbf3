namespace EltaTo.Common.Filtering.Model
{
    /// <summary>
    /// A rule's view model with the operation that joins it to the next rule.
    /// </summary>
    public class FilterVmModelExtended<T, TSource, TValue> : FilterVmModel<T, TSource, TValue>
    {
        private FilterBooleanOperation _currentBooleanOperation;

        public virtual FilterBooleanOperation CurrentBooleanOperation
        {
            get => _currentBooleanOperation;
            set => SetProperty(ref _currentBooleanOperation, value);
        }
    }
}
