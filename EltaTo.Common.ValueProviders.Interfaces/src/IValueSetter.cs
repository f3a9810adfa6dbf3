/*
 * Declares a contract for writing a TValue onto an item, reporting a boolean result.
 */
namespace EltaTo.Common.ValueProviders.Interfaces
{
    public interface IValueSetter<T, TValue>
    {
        bool SetValue(T item, TValue value);
    }
}
