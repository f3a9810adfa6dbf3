/*
 * Declares the awaitable counterpart of the parameterless provider, returning a task of T.
 */
using System.Threading.Tasks;

namespace EltaTo.Common.ValueProviders.Interfaces
{
    public interface IProviderAsync<T>
    {
        Task<T> Provide();
    }
}
