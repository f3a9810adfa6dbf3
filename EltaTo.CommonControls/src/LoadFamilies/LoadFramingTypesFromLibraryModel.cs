/*
 * Holds the load dialog's saved choices, the user's own library folders and the
 * overwrite-parameters flag, and stores them as XML under the application data folder.
 * GetPersisted reads that file; when it yields no model, it builds one from the list in
 * CustomLibraryPaths.xml with overwriting switched off.
 */
using System.Collections.Generic;
using EltaTo.Utilities.AppDomainUtils;

namespace EltaTo.CommonControls.LoadFamilies
{
    public class LoadFramingTypesFromLibraryModel
    {
        public List<MultiSelectItemWithBrowseCommandModel> CustomPaths { get; set; }
        public bool OverwriteParameters { get; set; }

        public LoadFramingTypesFromLibraryModel()
        {
        }

        public LoadFramingTypesFromLibraryModel(List<MultiSelectItemWithBrowseCommandModel> customPaths, bool overwriteParameters)
        {
            CustomPaths         = customPaths;
            OverwriteParameters = overwriteParameters;
        }
        public void Persist()
        {
            ApplicationData.SerializeXml(this, "LoadFramingTypesSettings.xml");
        }

        public static LoadFramingTypesFromLibraryModel GetPersisted()
        {
            var result = ApplicationData.DeserializeXml(typeof(LoadFramingTypesFromLibraryModel),
                "LoadFramingTypesSettings.xml") as LoadFramingTypesFromLibraryModel;

            if (result == null)
            {
                // CustomPaths is null here whenever that second read does not yield a list, which
                // GetLoadFamiliesViewModel checks before using it.
                return new LoadFramingTypesFromLibraryModel(ApplicationData.DeserializeXml(typeof(List<MultiSelectItemWithBrowseCommandModel>), "CustomLibraryPaths.xml") as List<MultiSelectItemWithBrowseCommandModel>, false);
            }
            return result;
        }
    }
}
