/*
 * Describes a generic view over configurations of type T. User actions surface as plain
 * EventHandler events, the presenter pushes items in through the load and set methods, and the
 * view asks for reloads through the string callback it is given.
 */
using System;
using System.Collections.Generic;

namespace EltaTo.Revit.Extentions.Common.ConfigurationFiles
{
    public interface IConfigurationView<T>
    {
        event EventHandler ConfigurationChanged;
        event EventHandler NewConfiguration;
        event EventHandler SaveConfiguration;
        event EventHandler DeleteConfiguration;
        event EventHandler RenameConfiguration;
        event EventHandler SetDefaultConfiguration;
        T SelectedConfiguration { get; set; }

        Action<string> ReloadConfigurations { get; set; }

        void LoadConfigurations(IEnumerable<T> configurations);
        void LoadConfiguration(T configuration);
        void SetConfiguration(T item);

    }
}
