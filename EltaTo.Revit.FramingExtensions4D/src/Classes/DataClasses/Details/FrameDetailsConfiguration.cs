/*
 * Holds a serializable set of framing detail settings, identified by GUID and ConfigurationName.
 * It has three vertical-holes groups (details on studs, details on plates, holes on plates) and
 * the additional tabs. Each group getter creates defaults lazily and runs InitAdditionalTabs on
 * every read, so objects set by XML deserialization or the setter are initialised when first used.
 * AdditionalDetails is seeded from DetailsOnStud only when the getter creates it. Persist writes
 * the whole object as an XML file into the frame details configuration folder.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Xml.Serialization;
using EltaTo.CollectionExtensions;
using EltaTo.Common.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using EltaTo.Repository.Repositories.Implementations;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Forms;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingMissingTypes;
using EltaTo.Repository.Common;
using EltaTo.Repository.Configuration;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.ProgressBar;
using System.Linq.Expressions;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    public class FrameDetailsConfiguration : IXmlConfigurationBase, IXmlConfigurationWithPersistance<FrameDetailsConfiguration>
    {
        /// <summary>
        /// A fresh random GUID is generated per construction, and deserialization or explicit
        /// assignment overwrites it.
        /// </summary>
        public string GUID { get; set; } = System.Guid.NewGuid().ToString();

        public string ConfigurationName { get; set; } = "";
        
        
        /// <summary>
        /// Not written to the XML file, so a loaded configuration always starts with false here.
        /// </summary>
        [XmlIgnore]
        public bool IsModifyInstanceConfiguration { get; set; }

        public FrameDetailsConfiguration()
        {
        }

        /// <summary>
        /// Set to true by the repository's GetDefaultConfigWhenEmpty.
        /// </summary>
        public bool IsPedefinedConfig { get; set; }

        public bool IsValid { get; set; }
        /// <summary>
        /// Carried into FrameDetailsIdentity and copied back from a frame's identity in
        /// GetDetailsConfigurationFromFrameConfiguration.
        /// </summary>
        public bool UpdateDetailsWithFrameUpdate { get; set; }

        private EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects.VerticalHolesInfo _detailsOnStud;
        /// <summary>
        /// The constructor flags (true, true, true) and the InitAdditionalTabs flags (true, true)
        /// differ from those of the other two groups, so these three properties are not
        /// interchangeable defaults.
        /// </summary>
        public EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects.VerticalHolesInfo DetailsOnStud
        {
            get
            {
                if (_detailsOnStud == null)
                {
                    _detailsOnStud =
                        new EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects.VerticalHolesInfo(true, true, true);
                }
                // This runs on every read, not only after lazy creation, so an instance assigned
                // through the setter is also initialised the first time it is read. Any side
                // effect of the call repeats on each access.
                _detailsOnStud.InitAdditionalTabs(true, true);
                return _detailsOnStud;
            }
            set
            {
                _detailsOnStud = value;
            }
        }
        
        private EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects.VerticalHolesInfo _detailsOnPlates;
        /// <summary>
        /// Built with flags (true, false, false) and initialised with (true, false) on each read.
        /// </summary>
        public EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects.VerticalHolesInfo DetailsOnPlates
        {
            get
            {
                if (_detailsOnPlates == null)
                {
                    _detailsOnPlates =
                        new EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects.VerticalHolesInfo(true, false, false);
                }
                _detailsOnPlates.InitAdditionalTabs(true, false);
                return _detailsOnPlates;
            }
            set
            {
                _detailsOnPlates = value;
            }
        }

        private EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects.VerticalHolesInfo _holesOnPlates;
        /// <summary>
        /// Uses the parameterless VerticalHolesInfo constructor and InitAdditionalTabs(false,
        /// false).
        /// </summary>
        public EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects.VerticalHolesInfo HolesOnPlates
        {
            get
            {
                if (_holesOnPlates == null)
                {
                    _holesOnPlates =
                        new EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects.VerticalHolesInfo();
                }
                _holesOnPlates.InitAdditionalTabs(false, false);
                return _holesOnPlates;
            }
            set
            {
                _holesOnPlates = value;
            }
        }

        private EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails.AdditionalDetails _additionalDetails;
        public EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails.AdditionalDetails AdditionalDetails
        {
            get
            {
                // Seeding from DetailsOnStud happens only here, on lazy creation. An instance that
                // comes from the setter or from XML is padded by the repositories after loading.
                if (_additionalDetails == null)
                {
                    _additionalDetails = new EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails.AdditionalDetails();
                    _additionalDetails.InitAdditionalTabs(this.DetailsOnStud);
                }
                return _additionalDetails;
            }
            set
            {
                _additionalDetails = value;
            }
        }
        
        

        /// <summary>
        /// The file name is the name argument when it is not blank, otherwise ConfigurationName,
        /// plus ".xml". Example: Persist() with ConfigurationName "Default Configuration" writes
        /// "Default Configuration.xml". Persist("Copy") writes "Copy.xml" and leaves the stored
        /// ConfigurationName unchanged. The folder is created first if it is missing, and the
        /// method returns true after serialization completes.
        /// </summary>
        public bool Persist(string name = "")
        {
            // Any I/O or serialization error is caught, and the method then returns false.
            try
            {
                var configurationPath = GLOBAL_PARAMETERS.GetFrameDetailsConfigPath();
                if (!Directory.Exists(configurationPath))
                {
                    Directory.CreateDirectory(configurationPath);
                }
                if (string.IsNullOrWhiteSpace(name))
                {
                    EltaTo.Utilities.AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, Path.Combine(configurationPath, ConfigurationName + ".xml"));
                }
                else
                {
                    EltaTo.Utilities.AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, Path.Combine(configurationPath, name + ".xml"));
                }
            }
            catch
            {
                return false;
            }

            return true;
        }
    }
}
