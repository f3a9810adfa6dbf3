/*
 * Holds the name, GUID and predefined flag of a configuration as plain read-write properties. A
 * new instance starts with a freshly generated GUID, an empty name and the flag off.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs
{
    using System;

    using EltaTo.Common.Persistance;
    using EltaTo.Repository.Configuration;
    using EltaTo.Utilities.AppDomainUtils;

    using static System.Collections.Specialized.BitVector32;

    /// <summary>
    /// Holds the same name, GUID and predefined flag as XmlConfigurationBase, but with no validity,
    /// persistence or lookup members.
    /// </summary>
    public class XmlConfigutationSimpleBase: IXmlConfiguration
    {
        /// <summary>
        /// Each construction draws a new GUID, so two instances differ until one is given a GUID
        /// through the setter.
        /// </summary>
        private string _guid = Guid.NewGuid().ToString();
        private string _configurationName = "";
        private bool _isPedefinedConfig = false;

        public string GUID
        {
            get { return this._guid; }
            set { this._guid = value; }
        }

        public string ConfigurationName
        {
            get { return this._configurationName; }
            set { this._configurationName = value; }
        }

        public bool IsPedefinedConfig
        {
            get { return _isPedefinedConfig; }
            set { _isPedefinedConfig = value; }
        }
    }
}
