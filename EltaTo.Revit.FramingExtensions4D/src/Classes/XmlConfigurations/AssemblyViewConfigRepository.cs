/*
 * Gathers assembly view configurations either from the XML files of a folder or, when an
 * assembly's own configuration is given, as that single configuration, and binds each to a Revit
 * document. The constructor ensures the folder exists, reads the default-name info and calls
 * ReLoad, which rebuilds the list that the name lookups search.
 * RefreshConfigValuesAfterReadFromFile is the binding step every freshly read configuration goes
 * through before it is handed out, since its template and dimensioning choices are resolved
 * against the document.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ac.Mui;
using Autodesk.Revit.DB;
using EltaTo.Repository.Common;
using EltaTo.Repository.Configuration;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Utilities.AppDomainUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations
{
    /// <summary>
    /// The assembly view (workshop drawing) configurations of the configurations folder, one
    /// "&lt;name&gt;.xml" file each, bound to a document when read. Opened for the configuration an
    /// assembly keeps, it holds that one configuration.
    /// </summary>
    public class AssemblyViewConfigRepository
    {
        private readonly string _path;
        private readonly Document _doc;
        private readonly AssemblyViewInstanceConfig _instanceConfig;
        /// <summary>
        /// ReLoad builds a new list and assigns it only at the end, so an exception partway through
        /// leaves the previous list in place.
        /// </summary>
        private List<DeserializedObjectFromFile<DefaultWorkShopmanager>> _configurations =
            new List<DeserializedObjectFromFile<DefaultWorkShopmanager>>();

        /// <summary>
        /// When instanceConfig carries a configuration, the folder is still created but its files
        /// are not read.
        /// </summary>
        public AssemblyViewConfigRepository(string path, Document doc, AssemblyViewInstanceConfig instanceConfig = null)
        {
            _path = path;
            _doc = doc;
            _instanceConfig = instanceConfig;
            try
            {
                // A folder that cannot be created is ignored here; ReLoad then finds no folder and
                // yields an empty list.
                Directory.CreateDirectory(path);
            }
            catch
            {
            }

            DefaultConfigInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(path);
            ReLoad();
        }

        public DefaultConfigurationNameProvider DefaultConfigInfo { get; set; }

        public IEnumerable<DeserializedObjectFromFile<DefaultWorkShopmanager>> Configurations => _configurations;

        public static AssemblyViewConfigRepository GetRepository(Document doc)
        {
            // Each call builds a new repository and reads the folder again, so nothing is cached
            // between calls.
            return new AssemblyViewConfigRepository(GLOBAL_PARAMETERS.GetWorkshopDrawingConfigurationPath(), doc);
        }

        public static DefaultWorkShopmanager GetConfigByName(Document doc, string name)
        {
            return GetRepository(doc).GetConfiguration(name);
        }

        /// <summary>
        /// Reads the folder again (files that can't be read are left out), sorted by name.
        /// </summary>
        public void ReLoad()
        {
            var configurations = new List<DeserializedObjectFromFile<DefaultWorkShopmanager>>();
            if (_instanceConfig?.Configuration != null)
            {
                RefreshConfigValuesAfterReadFromFile(_doc, _instanceConfig.Configuration, _instanceConfig);
                // The empty file name marks a configuration that did not come from a file.
                configurations.Add(new DeserializedObjectFromFile<DefaultWorkShopmanager>(_instanceConfig.Configuration, ""));
            }
            else if (Directory.Exists(_path))
            {
                // Paths in one folder share a prefix, so ordering by path orders by file name.
                foreach (var file in Directory.GetFiles(_path, "*.xml").OrderBy(x => x))
                {
                    // The default-name file is also XML in this folder but is not a configuration.
                    if (Path.GetFileName(file) == DefaultConfigurationNameProvider.FileName)
                    {
                        continue;
                    }

                    // A file whose content is not a DefaultWorkShopmanager fails the type test and
                    // is left out.
                    if (ApplicationData.DeserializeXmlFromPath(typeof(DefaultWorkShopmanager), file) is DefaultWorkShopmanager config)
                    {
                        RefreshConfigValuesAfterReadFromFile(_doc, config, null);
                        configurations.Add(new DeserializedObjectFromFile<DefaultWorkShopmanager>(config, Path.GetFileName(file)));
                    }
                }
            }

            _configurations = configurations;
        }

        public List<DefaultWorkShopmanager> GetConfigBaseInfo(Document doc)
        {
            var configs = _configurations.Select(x => x.Item).ToList();
            // The items are the stored configuration objects, not copies, so this rebinds the
            // repository's own configurations to the given document.
            configs.ForEach(x => x.Doc = doc);
            return configs;
        }

        /// <summary>
        /// The configuration named as the default, else the first one; null when there is none.
        /// </summary>
        public DeserializedObjectFromFile<DefaultWorkShopmanager> GetDefaultConfig()
        {
            // With repeated names the first in file order wins; with no default match the first
            // configuration is used.
            return _configurations.FirstOrDefault(x => x.Item.ConfigurationName == DefaultConfigInfo?.ConfigurationName)
                   ?? _configurations.FirstOrDefault();
        }

        public DefaultWorkShopmanager GetConfiguration(string name)
        {
            // Null when no configuration has the name.
            return _configurations.FirstOrDefault(x => x.Item.ConfigurationName == name)?.Item;
        }

        /// <summary>
        /// Binds a configuration read from a file (or kept on an assembly) to the document: its
        /// templates are found among the document's, the dimensioning configurations among the
        /// saved ones (or the assembly's own), and changes of its views are checked for views
        /// that can't be told apart.
        /// </summary>
        public static void RefreshConfigValuesAfterReadFromFile(Document doc, DefaultWorkShopmanager config,
            AssemblyViewInstanceConfig instanceConfig)
        {
            // The document is set before the sub-configurations initialise against it.
            config.Doc = doc;
            config.SheetConfig?.Init(doc);
            config.TagConfig?.SetAllTemplates(TagTemplateConfigItem.GetAllTagTemplatesInDocument(doc), doc);
            config.TakeOffConfig?.Init(doc);
            config.ScheduleConfig?.Init(doc);
            config.SingleScheduleConfig?.Init(doc);

            var viewsConfig = config.AssemblyViewsConfig;
            if (viewsConfig?.AssemblyViewConfigItems == null)
            {
                return;
            }

            viewsConfig.Doc = doc;
            viewsConfig.AssemblyViewConfigItems.ForEach(x => x?.SetDoc(doc));
            viewsConfig.SetAllViewTemplates(doc);
            viewsConfig.SetAllTagTemplates(doc);
            if (instanceConfig != null)
            {
                // For an assembly's configuration the dimensioning choices are the assembly's own
                // dimension configurations plus a "none" entry with id "-1"; sorting by name puts
                // "none" wherever its localized text falls.
                var dimensionTemplates = instanceConfig.DimensionConfigurations
                    .Select(x => new GuidAndName(x.GUID, x.ConfigurationName))
                    .ToList();
                dimensionTemplates.Add(new GuidAndName("-1", Localization.GetString("globalListItemNone", "-- None --")));
                viewsConfig.SetAllDimensioningAndTaggingTemplates(dimensionTemplates.OrderBy(x => x.Name).ToList(), doc);
            }
            else
            {
                viewsConfig.SetAllDimensioningAndTaggingTemplates(doc);
            }

            foreach (var item in viewsConfig.AssemblyViewConfigItems.Where(x => x != null))
            {
                // Removing the handler first keeps it from being attached twice when the same
                // configuration is refreshed again, as happens on each ReLoad of an assembly's
                // configuration.
                item.PropertyChanged -= config.OnItemPropertyChanged;
                item.PropertyChanged += config.OnItemPropertyChanged;
            }
        }
    }
}
