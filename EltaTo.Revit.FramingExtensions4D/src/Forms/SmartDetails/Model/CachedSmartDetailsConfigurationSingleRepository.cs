/*
 * Caches SmartDetailsConfiguration objects in two dictionary levels: the repository folder name
 * derived from the category display name, then the configuration name. The first request for a
 * name/category pair loads the configuration through SmartDetailsConfiguration.Get and stores it.
 * Later requests return the stored object without loading it again. Any exception during a lookup
 * is swallowed, and the method returns null.
 */
using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public class CachedSmartDetailsConfigurationSingleRepository
    { 
        private Document _doc;
        /// <summary>
        /// Outer key is the converted folder name; inner key is the configuration name. configType
        /// is not part of either key, so a later call with the same name and category but another
        /// configType returns the entry cached by the first call.
        /// </summary>
        private Dictionary<string, Dictionary<string, SmartDetailsConfiguration>> _repositoriesByCategoryName = new  Dictionary<string, Dictionary<string, SmartDetailsConfiguration>>(); 

        public CachedSmartDetailsConfigurationSingleRepository(Document doc)
        {
            _doc = doc;
        }
        public SmartDetailsConfiguration Get( string name,string categoryName, SmartDetailsConfigurationType configType)
        {
            try
            { 
                // The display name is converted before any dictionary access, so every cache key
                // uses the folder name and never the display name.
                categoryName = SmartDetailsGlobalSettings.ConvertFromCategoryDisplayNameToRepositoryFolderName(categoryName);
                if (!_repositoriesByCategoryName.ContainsKey(categoryName))
                {
                    // The loaded result is stored even when it is null, so a missing configuration
                    // is not looked up again for this name and category.
                    var config = SmartDetailsConfiguration.Get(name, categoryName, configType);
                    var innerCache = new Dictionary<string, SmartDetailsConfiguration>();
                    innerCache.Add(name, config);
                    _repositoriesByCategoryName.Add(categoryName,innerCache);
                    return config;
                }
                else if (_repositoriesByCategoryName.ContainsKey(categoryName))
                {
                    if (!_repositoriesByCategoryName[categoryName].ContainsKey(name))
                    {
                        var config = SmartDetailsConfiguration.Get(name, categoryName, configType);
                        _repositoriesByCategoryName[categoryName].Add(name, config);
                        return config;
                    }
                    else
                    {
                        return _repositoriesByCategoryName[categoryName][name];
                    }
                }
            }
            catch
            {
            }
            // Reached only when an exception was thrown above; nothing is cached for the step that
            // failed.
            return null;
        }
    }
}
