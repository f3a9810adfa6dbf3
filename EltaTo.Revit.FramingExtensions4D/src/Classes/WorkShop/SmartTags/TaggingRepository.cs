/*
 * Finds the per-unit-system folder that holds tagging configurations, loads configurations from
 * it, and lists the tag types defined in a Revit document. State is kept in static fields: the
 * folder path and the document must be set before use. GetRepository and GetTaggingConfigs read
 * the folder path, which SetTaggingConfigPath stores. The tag-type queries read the document,
 * which SetDocument stores. The list methods return empty lists instead of throwing when a query
 * fails.
 */
using EltaTo.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Utilities.Extensions;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System;
using Ac.Mui;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    public class TaggingRepository
    {
        protected static string _repositoryPath;
        private static List<GuidAndName> tagTypes;
        private static Document _doc;

        protected static void SaveTaggingConfigPath(string path)
        {
            _repositoryPath = path;
        }

        public static string RepositoryPath { get { return _repositoryPath; } }
        public static string ConfigurationForAllMessage => Localization.GetString("smartTagsConfigurationForAll", "Configuration for all");

        protected static void SetDocument(Document doc)
        {
            _doc = doc;
        }

        public static List<GuidAndName> GetTagTypes(long categoryId = -1)
        {
            // The shared static list is replaced on every call, so a list returned earlier is not
            // changed by a later call. One query runs per tag category that TaggingRule maps from
            // categoryId.
            tagTypes = new ();
            foreach (BuiltInCategory tagCategory in TaggingRule.GetCategoryTagFromCategory(categoryId))
            {
                var tagList = GetTagTypes<FamilySymbol>(tagCategory);
                tagTypes.AddRange(from x in tagList 
                                    select new GuidAndName(x.UniqueId, x.FamilyName + " : " + x.Name));     
            }
            return tagTypes;
        }


        /// <summary>
        /// Retorna lista de tipo de etiquetas que será utilizada para etiquetar as Multirebar 
        /// </summary>
        public static List<GuidAndName> GetMultiRebarAnnotationTypes()
        {
            tagTypes = new ();
            // Same as GetTagTypes, but collects MultiReferenceAnnotationType element types for a
            // single fixed category.
            var tagList = GetTagTypes<MultiReferenceAnnotationType>((BuiltInCategory)(-2000970));
            tagTypes.AddRange(from x in tagList
                              select new GuidAndName(x.UniqueId, x.FamilyName + " : " + x.Name));

            return tagTypes;
        }

        public static List<T> GetTagTypes<T>(BuiltInCategory tagCategory)
            {
            var tags = new List<T>();
            try
            {
                // INVALID skips the collector. If the collector or the cast throws, the assignment
                // never happens and the empty list is returned.
                if (tagCategory != BuiltInCategory.INVALID)
                    tags = new List<T>(new FilteredElementCollector(_doc).OfCategory(tagCategory).WhereElementIsElementType().Cast<T>());
            }
            catch{ }
            return tags;
        }


        public static List<GuidAndName> GetAllTaggingConfigs()
        {
            var configs = new List<GuidAndName>();
            try
            {
                var cfgs = GetRepository().Get();
                // The "None" entry with id "-1" always comes first, but only when loading
                // succeeded. If Get throws, the result is empty.
                configs.Add(new GuidAndName("-1", (Localization.GetString("globalListItemNone", "-- None --"))));
                configs.AddRange(from t in cfgs
                                 select new GuidAndName(t.ID.ToString(), t.Name));

            }catch{ }
            return configs;
        }

        public static List<TaggingConfiguration> GetTaggingConfigs()
        {
            var configs = GetRepository().Get();
            // Hosted point-based detail tagging rules are stripped from the loaded configurations
            // before the caller sees them.
            TaggingConfiguration.RemoveHostedPointBasedDetailsTaggingRule(configs);
            return configs;
        }

        /// <summary>
        /// Retorna o repositório de configurações de etiquetagens
        /// </summary>
        public static ConfigurationFileRepository<TaggingConfiguration> GetRepository()
        {
            // Uses the path stored by SetTaggingConfigPath. An empty folder is filled with every
            // configuration from the metric or imperial component library, so the first call can
            // write files.
            var repo = new ConfigurationFileRepository<TaggingConfiguration>(_repositoryPath);

            // Caso não exista nenhuma configuração na pasta, será copiada as configurações da biblioteca
            if (repo.Get().Count == 0)
                new ConfigurationFileRepository<TaggingConfiguration>(Path.Combine(ConfigAppDomain.GetComponentLibaryPathToMetricOrImperial(), "Smart Tags configs"))
                    .Get().ForEach(configFromLibrary => repo.Save(configFromLibrary));

            return repo;
        }

        /// <summary>
        /// Retorna o caminho das configurações de
        /// </summary>
        public static string SetTaggingConfigPath(Document doc)
        {
            // The configured root is replaced by the tool's application-data folder when that
            // folder exists and the configured value is empty or lies inside it. Any other
            // configured root is kept as it is.
            string appData = ConfigAppDomain.GetValue("ApplicationData_ConfigsRootPath", "");
            string appDataPath = ApplicationData.GetApplicationDataAndToolFolder();
            if (!string.IsNullOrEmpty(appDataPath))
            {
                if (string.IsNullOrEmpty(appData) || appData.StartsWith(appDataPath))
                {
                    appData = appDataPath;
                }
            }


            var tagConfigPath = Path.Combine(appData, "Smart Tags configs");
            if (ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation() || GLOBAL_STATE.CommonSettingFolderName == EltaTo.Global.GlobalConstants.ToolNameSmartViews)
            {
                var tagsConfigPath = Path.Combine(appData, "Tags");
                try
                {
                    // Moves an existing "Smart Tags configs" folder to "Tags" only if "Tags" is
                    // not already there. Move failures are ignored, and "Tags" is used either way.
                    if (Directory.Exists(tagConfigPath) && !Directory.Exists(tagsConfigPath))
                        Directory.Move(tagConfigPath, tagsConfigPath);
                }
                catch{}
                appData = tagsConfigPath;
            }
            else
            {
                appData = tagConfigPath;
            }

            DisplayUnit unit = doc.DisplayUnitSystem;
            // The unit system name is lower-cased and then passed to FirstLetterToUpper, which
            // gives one subfolder per display unit system under the chosen folder.
            string unitType = unit.ToString().ToLower().FirstLetterToUpper();
            var path = Path.Combine(appData, unitType);
            InputOutputUtilities.CreateDirectory(path);
            // Stored statically, so every later GetRepository call uses this document's unit
            // folder until the method is called again.
            SaveTaggingConfigPath(path);

            return path;
        }

    }
}
