/*
 * Declares provider contracts that compute a TValue from one, two or three input arguments.
 */
namespace EltaTo.Common.ValueProviders.Interfaces
{
    public interface IValueProvider<T, TValue>
    {
        TValue Provide(T item);
    }

    /// <summary>
    /// These interfaces share one name and differ only by generic arity.
    /// </summary>
    public interface IValueProvider<T,Y,TValue>
    {
        TValue Provide(T tItem,Y yItem);
    }

    public interface IValueProvider<T, Y,X, TValue>
    {
        TValue Provide(T tItem, Y yItem,X xItem);
    }
}
