/*
 * Contract for anything that supplies a sequence of bim elements.
 */
using EltaTo.BimCore.Models.BimElement;

namespace EltaTo.BimCore.Services.ElementProviders
{
    public interface IIBimElementsProvider
    {
        IEnumerable<IBimElement> Provide();
    }
}
