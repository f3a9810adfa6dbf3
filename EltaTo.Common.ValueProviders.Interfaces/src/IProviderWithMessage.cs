/*
 * Extends the parameterless provider with a readable and writable text Message property.
 */
namespace EltaTo.Common.ValueProviders.Interfaces
{
    public interface IProviderWithMessage<T>:IProvider<T>
    {
        string Message { get; set; }
    }
}
