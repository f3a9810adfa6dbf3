/*
 * Event data that carries a renamed configuration's new name and identifier. The constructor takes
 * the name first and the id second.
 */
#region Imports

using System;

#endregion

namespace EltaTo.CommonControls.UI.TreeConfiguration.Configuration
{
    public class ConfigurationRenamedEventArgs : EventArgs
    {
        public readonly string ConfigurationId;
        public readonly string ConfigurationName;
        public ConfigurationRenamedEventArgs(string configurationName, string configurationId)
        {
            ConfigurationName = configurationName;
            ConfigurationId = configurationId;
        }
    }
   
}
