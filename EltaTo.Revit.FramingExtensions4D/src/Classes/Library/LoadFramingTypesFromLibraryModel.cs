/*
 * Holds the load-families dialog settings, the custom catalog paths and the overwrite-parameters
 * flag, and saves and reads them as XML in application data. GetPersisted falls back to a separate
 * path-list file when no settings file can be read.
 */
using System.Collections.Generic;
using EltaTo.Utilities.AppDomainUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Library
{
    

    public class LoadFramingTypesFromLibraryModel
    {
        public List<MultiSelectItemWithBrowseCommandModel> CustomPaths { get; set; }
        public bool OverwriteParameters { get; set; }

        public LoadFramingTypesFromLibraryModel()
        {
        }

        public LoadFramingTypesFromLibraryModel(List<MultiSelectItemWithBrowseCommandModel> customPaths,
            bool overwriteParameters)
        {
            CustomPaths = customPaths;
            OverwriteParameters = overwriteParameters;
        }

        public void Persist()
        {
            try
            {
                // Any failure while saving is swallowed, so the settings are simply not stored.
                ApplicationData.SerializeXml(this, "LoadFramingTypesSettings.xml");
            }
            catch
            {
            }
        }

        public static LoadFramingTypesFromLibraryModel GetPersisted()
        {
            var model = ApplicationData.DeserializeXml(typeof(LoadFramingTypesFromLibraryModel), "LoadFramingTypesSettings.xml") as LoadFramingTypesFromLibraryModel;
            
            // When no settings object can be read, the paths come from CustomLibraryPaths.xml and
            // OverwriteParameters is false. CustomPaths can still be null here if that file cannot
            // be read either.
            if (model == null)
            {
                 model = new LoadFramingTypesFromLibraryModel(
                        ApplicationData.DeserializeXml(typeof(List<MultiSelectItemWithBrowseCommandModel>), "CustomLibraryPaths.xml") as List<MultiSelectItemWithBrowseCommandModel>, false);
            }

            return model;
        }
    }
}
