/*
 * Base class for configurations stored as XML. It holds a display name, a GUID string, a
 * predefined flag and a validity flag that is kept out of the XML. In the base class, Persist does
 * nothing and Get returns a new T, and derived types can override both.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs
{
    using System;
    using System.CodeDom;
    using System.Xml.Serialization;

    using EltaTo.Common.Persistance;
    using EltaTo.Repository.Configuration;
    using EltaTo.Repository.Configuration.Interfaces;
    using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
    using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
    using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Tables.Common;
    using EltaTo.Utilities.AppDomainUtils;

    public class XmlConfigurationBase : IXmlConfigurationBase
    {
        private bool _isValid = false;
        [XmlIgnore]
        public bool IsValid 
        {
            get { return _isValid; } 
            set { _isValid = value; }  
        }
        private string _configurationName = "";
        /// <summary>
        /// Each instance starts with a new random GUID. A GUID read from XML through the public
        /// setter replaces it.
        /// </summary>
        private string _GUID = Guid.NewGuid().ToString();

        private bool _IsPedefinedConfig = false;

        
        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create instances while reading.
        /// </summary>
        public XmlConfigurationBase()
        {
            
        }

        public XmlConfigurationBase(string name, bool isPredefinedConfig = false)
        {
            _configurationName = name;
            _IsPedefinedConfig = isPredefinedConfig;
        }
        public string GUID
        {
            get { return this._GUID; }
            set { this._GUID = value; }
        }

        public string ConfigurationName
        {
            get { return this._configurationName; }
            set { this._configurationName = value; }
        }

        public bool IsPedefinedConfig
        {
            get { return _IsPedefinedConfig; }
            set { _IsPedefinedConfig = value; }
        }

        public virtual void Persist(string name = "")
        {
        }

        /// <summary>
        /// Ignores configurationName and returns a T made by its parameterless constructor. Derived
        /// types can override it to load by name.
        /// </summary>
        public virtual T Get<T>(string configurationName) where T : XmlConfigurationBase, new()
        {
            return new T();
        }
    }
}
