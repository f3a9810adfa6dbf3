/*
 * Event data that carries the identifier of a deleted configuration, in a readonly field set once
 * by the constructor.
 */
#region Imports

using System;

#endregion

namespace EltaTo.CommonControls.UI.TreeConfiguration.Configuration
{
    public class ConfigurationDeletedEventArgs : EventArgs
    {
        public readonly string ConfigurationId;
        public ConfigurationDeletedEventArgs(string configurationId)
        {
            ConfigurationId = configurationId;
        }
    }
   
    
}
