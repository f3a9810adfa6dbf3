/*
 * Settings data for grid sorting. SortGridsSettings holds one configuration's options.
 * SortGridsXmlObject keeps those configurations keyed by code, along with the previously selected
 * configuration and the auto-sort flag. All fields are public and both classes have parameterless
 * constructors, the shape XmlSerializer works with.
 */
using EltaTo.Utilities.SerializationUtils;
using System.Xml.Serialization;

namespace EltaTo.Revit.Extentions.Common.Controls.SortGrids
{
    public class SortGridsSettings
    {
        public bool showArc;
        public bool showDiagonal;
        public bool changeLastSymbol;
        public string configurationName;
        public string configurationCode;
        public string startMarkValue;

        public SortGridsSettings() { }
        /// <summary>
        /// configurationName is not set here and stays null until assigned.
        /// </summary>
        public SortGridsSettings(string configurationCode, string startMarkValue, bool showArc, bool showDiagonal, bool changeLastSymbol)
        {
            this.configurationCode = configurationCode;
            this.startMarkValue = startMarkValue;
            this.showArc = showArc;
            this.showDiagonal = showDiagonal;
            this.changeLastSymbol = changeLastSymbol;

        }
    }

    public class SortGridsXmlObject
    {
        public string previouslySelectedSettings;
        public bool automaticallySortGrids = false;
        public SerializableDictionary<string, SortGridsSettings> settings = new SerializableDictionary<string, SortGridsSettings>();
        public SortGridsXmlObject()
        { }
        /// <summary>
        /// Adding an existing code replaces its settings, so each code maps to at most one entry.
        /// </summary>
        public void Add(string settingsCode, SortGridsSettings sortGridsettings)
        {
            if (!settings.ContainsKey(settingsCode))
            { settings.Add(settingsCode, sortGridsettings); }
            else
            { settings[settingsCode] = sortGridsettings; }

        }
    }
}
