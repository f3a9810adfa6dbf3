using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Utilities.Extensions;
using EltaTo.Repository.Common;
using EltaTo.Utilities.SerializationUtils;

namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    /// <summary>
    /// The sort mark configurations saved in a folder, one XML file each, for one category: files
    /// that hold no configuration, or one of another category, are passed over. Each writes its
    /// marks to its configuration parameter, when it names one.
    /// </summary>
    public class SMConfigRepository
    {
        public SMConfigRepository()
        {
        }

        public SMConfigRepository(string folder, Category category)
        {
            if (string.IsNullOrEmpty(folder) || category == null || !Directory.Exists(folder))
                return;

            Configurations = Directory.GetFiles(folder, "*.xml")
                .OrderBy(x => x)
                .Select(x => new DeserializedObjectFromFile<SMConfig>(DeserializeSingleSmConfigurationFromPath(x), x))
                .Where(x => x.Item != null && x.Item.CategoryId == category.Id.IntOrLong())
                .ToList();
            foreach (var config in Configurations.Select(x => x.Item).Where(x => x.ConfigurationParameter != null))
            {
                config.PredefinedParameters.ParameterSortMark.InternalName = config.ConfigurationParameter.InternalName;
            }
        }

        public List<DeserializedObjectFromFile<SMConfig>> Configurations { get; } = new List<DeserializedObjectFromFile<SMConfig>>();

        /// <summary>
        /// The configuration in the file, or null when the file is missing or holds none.
        /// </summary>
        public SMConfig DeserializeSingleSmConfigurationFromPath(string path)
        {
            if (!File.Exists(path))
                return null;
            try
            {
                return Serializer.DeserializeXml(typeof(SMConfig), path) as SMConfig;
            }
            catch
            {
                return null;
            }
        }
    }
}
