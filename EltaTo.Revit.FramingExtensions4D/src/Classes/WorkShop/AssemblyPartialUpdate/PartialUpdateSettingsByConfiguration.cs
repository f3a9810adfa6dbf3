using System.Collections.Generic;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.AssemblyPartialUpdate
{
    /// <summary>
    /// This class maps a configuration name to its settings. The first settings added for a name
    /// win, and later Adds for that name are ignored.
    /// </summary>
    public class PartialUpdateSettingsByConfiguration
    {
        /// <summary>
        /// Collection of partial update settogs accosiated with configuration
        /// </summary>
        private readonly Dictionary<string, AssemblyPartialUpdateSettings> _configNameToSettings = new Dictionary<string, AssemblyPartialUpdateSettings>();

        /// <summary>
        /// Add settings by configuration name
        /// </summary>
        /// <param name="configurationName"></param>
        /// <param name="settings"></param>
        public void Add(string configurationName, AssemblyPartialUpdateSettings settings)
        {
            // A null name or null settings is dropped silently rather than throwing.
            if(configurationName == null || settings == null)
            {
                return;
            }

            if (!this._configNameToSettings.ContainsKey(configurationName))
            {
                this._configNameToSettings.Add(configurationName, settings);  
            }
        }

        /// <summary>
        /// Get settings accosiated with configuraion
        /// If setting did not found, returned value will be null
        /// </summary>
        /// <param name="configurationName"></param>
        /// <returns></returns>
        public AssemblyPartialUpdateSettings Get(string configurationName)
        {
            // A blank or whitespace name returns null without a lookup, as does an unknown name.
            if (string.IsNullOrWhiteSpace(configurationName))
            {
                return null;
            }

            AssemblyPartialUpdateSettings assemblyPartialUpdateSettings;
            this._configNameToSettings.TryGetValue(configurationName, out assemblyPartialUpdateSettings);

            return assemblyPartialUpdateSettings;
        }
    }
}
