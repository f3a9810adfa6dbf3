namespace EltaTo.Common.ValueConverter
{
    /// <summary>
    /// Converts a value between its host (API) form and its internal or UI form.
    /// </summary>
    public interface IValueConverter<TIn, TOut>
    {
        TOut Convert(TIn value, bool appendUnitSymbol);
    }
}
