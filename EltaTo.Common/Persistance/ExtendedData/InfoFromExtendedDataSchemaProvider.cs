using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementUtils.PersistanceUtils;

namespace EltaTo.Common.Persistance.ExtendedData
{
    /// <summary>
    /// Reads the information of type T kept on an element under the provided schema; null when the
    /// element keeps none or there is no schema provider.
    /// </summary>
    public class InfoFromExtendedDataSchemaProvider<T> : IValueProvider<Element, T> where T : class
    {
        public InfoFromExtendedDataSchemaProvider(IProvider<GeneralElementSchema<T>> persistanceSchemaProvider)
        {
            PersistanceSchemaProvider = persistanceSchemaProvider;
        }

        public IProvider<GeneralElementSchema<T>> PersistanceSchemaProvider { get; }

        public T Provide(Element item)
        {
            return PersistanceSchemaProvider?.Provide().GetInfo(item);
        }
    }
}
