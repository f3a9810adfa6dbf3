/*
 * Event data that carries the identifier of a duplicated configuration, in a readonly field set
 * once by the constructor.
 */
#region Imports

using System;

#endregion

namespace EltaTo.CommonControls.UI.TreeConfiguration.Configuration
{
    public class ConfigurationDuplicatedEventArgs : EventArgs
    {
        public readonly string ConfigurationId;
        public ConfigurationDuplicatedEventArgs(string configurationId)
        {
            ConfigurationId = configurationId;
        }
    }

}
