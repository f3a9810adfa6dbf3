/*
 * Supplies the extensible storage schema for girder insertion info with a fixed GUID, name,
 * description and field name; each call builds a new object with identical values.
 */
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementUtils.PersistanceUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes;
using System;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Persistance
{
    public class GirderPersistanceSchemaProvider : IProvider<GeneralElementSchema<GirderInsertionInfo>>
    {
        public GeneralElementSchema<GirderInsertionInfo>? Provide()
        {
            return new GeneralElementSchema<GirderInsertionInfo>(new Guid("CA067173-E2E5-497D-BD78-302D8C7786C2"), "Tools4Revit_Inserted_Girder_Info_Schema", "Entity for persisting insertion information", "GirderInsertionInformation");
        }
    }
}
