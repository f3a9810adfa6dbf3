/*
 * Combines reading and writing a TValue on an item of type T, plus a settable provider that yields
 * a TSource from that item.
 */
namespace EltaTo.Common.ValueProviders.Interfaces
{
    public interface IValueGeterAndSetter<T, TSource, TValue> :
        IValueProvider<T, TValue>, IValueSetter<T, TValue>
    {
        IValueProvider<T, TSource> ParameterProvider { get; set; }

    }
}
