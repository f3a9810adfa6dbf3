/*
 * Creates a configuration repository for a folder and document and runs the migrator for the given
 * configuration type on it before returning, so callers only receive migrated configurations.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;

public static class SmartDetailsConfigurationRepositoryFactory
{
    public static SmartDetailsConfigurationRepository Get(string path, Document doc, SmartDetailsConfigurationType configType)
    {
        var repository = new SmartDetailsConfigurationRepository(path, doc);
        SmartDetailsRepositoryMigrator.Migrate(repository, configType, doc);
        return repository;
    }
}
