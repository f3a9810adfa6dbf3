/*
 * Declares a parameterless contract that yields a value of type T on each call.
 */
namespace EltaTo.Common.ValueProviders.Interfaces
{
    public interface IProvider<T>
    {
        T Provide();
    }
}
