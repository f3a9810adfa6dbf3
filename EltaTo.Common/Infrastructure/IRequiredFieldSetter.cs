namespace EltaTo.Common.Infrastructure
{
    /// <summary>
    /// A builder step that must be given its required field before the result can be used.
    /// </summary>
    public interface IRequiredFieldSetter<TField, TResult>
    {
        TResult Set(TField field);
    }
}
