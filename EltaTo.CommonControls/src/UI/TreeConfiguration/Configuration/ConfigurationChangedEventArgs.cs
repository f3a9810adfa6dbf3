/*
 * Event data that carries the configuration now selected, in a readonly field set once by the
 * constructor.
 */
#region Imports

using System;

#endregion

namespace EltaTo.CommonControls.UI.TreeConfiguration.Configuration
{
    public class ConfigurationChangedEventArgs<T> : EventArgs
    {
        public readonly T ConfigVm;
        public ConfigurationChangedEventArgs(T configVm)
        {
            ConfigVm = configVm;
        }
    }
}
