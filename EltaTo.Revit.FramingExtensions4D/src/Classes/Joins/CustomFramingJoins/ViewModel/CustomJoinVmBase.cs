/*
 * Base view model for a custom join configuration that is stored through the XML configuration
 * repository. Each instance gets a new GUID, which deserialization overwrites when the stored data
 * has one. ConnectionType is excluded from XML. The identity is built lazily from ConnectionType
 * on first read.
 */
using EltaTo.Repository.Configuration;
using EltaTo.Repository.Configuration.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using EltaTo.Wpf.Extensions.ObservableCollections;
using System;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public class CustomJoinVmBase : IXmlConfiguration
    {
        private CustomJoinTypeIdentity _identity;

        public CustomJoinVmBase()
        {
            
        }
        /// <summary>
        /// Each new instance gets a fresh GUID.
        /// </summary>
        public string GUID { get; set; } = Guid.NewGuid().ToString();

        public string ConfigurationName { get; set; } = "";

        /// <summary>
        /// ConnectionType is not serialized, so after loading it keeps the F default unless code
        /// sets it.
        /// </summary>
        [XmlIgnore]
        public WallJoinType ConnectionType { get; set; } = WallJoinType.F;

        public ObservableCollectionEx<ItemInJoinVm> Items { get; set; }

        public bool IsPedefinedConfig { get; set; }


        public CustomJoinTypeIdentity Identity
        {
            get
            {
                // The identity is cached on first read. A later change to ConnectionType does not
                // update it unless the setter assigns a new value.
                if (_identity == null)
                {
                    _identity = new CustomJoinTypeIdentity(ConnectionType, GLOBAL_STATE.IsWoodTool(), CustomJoinVmRepository.GetNoneConfigurationType());
                }
                return _identity;
            }
            set { _identity = value; }
        }
    }
}
