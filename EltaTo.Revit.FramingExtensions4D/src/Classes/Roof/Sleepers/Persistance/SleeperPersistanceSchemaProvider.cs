/*
 * Builds the storage schema for sleeper insertion records. Each call returns a new schema object,
 * but with the same fixed GUID and names, so the schema keeps one identity across calls.
 */
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementUtils.PersistanceUtils;
using System;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Sleepers.Persistance;

public class SleeperPersistanceSchemaProvider : IProvider<GeneralElementSchema<SleeperInsertionInfo>>
{
    public GeneralElementSchema<SleeperInsertionInfo> Provide ()
    {
        var schemaGuid = new Guid("{682FE3E9-195D-4716-A1D0-E0BBAAA031A6}");

        return new GeneralElementSchema<SleeperInsertionInfo>(schemaGuid, "Tools4Revit_Inserted_Sleeper_Info_Schema", "Entity for persisting insertion information", "SleeperInsertionInformation");
    }
}
