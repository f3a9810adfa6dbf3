/*
 * Stores a MeasurementSettingsFromDimensionConfig on a dimension element through the extended-data
 * schema from MeasurementSettingsFromDimensionConfigSchemaProvider.
 */
using Autodesk.Revit.DB;
using EltaTo.Common.Persistance.ExtendedData;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Manager
{
    public class DimensionSettingsPersister : InfoFromExtendedDataSchemaProvider<MeasurementSettingsFromDimensionConfig>, IValueSetter<Dimension, MeasurementSettingsFromDimensionConfig>
    {
        public DimensionSettingsPersister() : base(new MeasurementSettingsFromDimensionConfigSchemaProvider())
        {
        }

        /// <summary>
        /// Returns true in every case, including when PersistanceSchemaProvider is null and nothing
        /// is saved.
        /// </summary>
        public bool SetValue(Dimension element, MeasurementSettingsFromDimensionConfig info)
        {
            PersistanceSchemaProvider?.Provide().SaveInfo(element, info);
            return true;
        }
    }
}
