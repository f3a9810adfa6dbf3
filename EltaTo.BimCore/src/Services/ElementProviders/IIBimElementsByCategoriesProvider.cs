using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.BimCore.Models.BimElement;

namespace EltaTo.BimCore.Services.ElementProviders
{
    /// <summary>
    /// Supplies the wrapped elements of the given categories.
    /// </summary>
    public interface IIBimElementsByCategoriesProvider
    {
        IEnumerable<IBimElement> Provide(List<BuiltInCategory> categories);
    }
}
