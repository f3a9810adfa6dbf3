/*
 * Describes the extensible-storage schema for per-dimension settings: a fixed GUID, name,
 * description and field name. A new descriptor is built on each call.
 */
using System;
using Autodesk.Revit.DB.ExtensibleStorage;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementUtils.PersistanceUtils;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Manager
{
    public class MeasurementSettingsFromDimensionConfigSchemaProvider : IProvider<GeneralElementSchema<MeasurementSettingsFromDimensionConfig>>
    {
        public GeneralElementSchema<MeasurementSettingsFromDimensionConfig> Provide()
        {
            // Revit extensible storage identifies a schema by its GUID, so this value must stay
            // the same for settings stored earlier to be read back.
            var schemaId = new System.Guid("39532933-3CFF-4AC5-B013-1A44C2F42D2D");
            var name = "Tools4Revit_SmartDimensions_DimensionInfo_Schema";
            var description = "Entity for persisting subset of dimension settings";
            var fieldName = "DimensionSettings";
            return new GeneralElementSchema<MeasurementSettingsFromDimensionConfig>(schemaId, name, description, fieldName);
        }
    }
}
