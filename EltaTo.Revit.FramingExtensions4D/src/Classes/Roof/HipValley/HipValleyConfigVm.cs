/*
 * Holds one hip/valley framing setting: its name, GUID and frame layer, the five beam type slots
 * (hip, valley, ridge, girder, sleeper), and the double hip and double valley flags, all written
 * to XML by Persist. The Document, the per-role lists of available types and the sleeper
 * visibility are marked XmlIgnore, so they exist only in memory and are filled by the repository
 * for the current document. Persist refreshes the type slots from Doc before saving, so what is
 * written depends on the document last attached.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Serialization;
using Autodesk.Revit.DB.Structure;
using EltaTo.Repository.Configuration;
using EltaTo.Repository.Configuration.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    using System.IO;
    using EltaTo.Utilities.AppDomainUtils;
    using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
    using Autodesk.Revit.DB;

    public class HipValleyConfigVm : IXmlConfiguration, IXmlConfigurationWithPersistance<HipValleyConfigVm>
    {
        public string ConfigurationName { get; set; }
        public string GUID { get; set; }
        public bool IsPedefinedConfig { get; set; }
        public FrameLayerType FrameLayerType { get; set; } = FrameLayerType.Frame;

        /// <summary>
        /// Document used by Persist to refresh the type info. XmlIgnore keeps it out of the file,
        /// and when it is null the refresh is skipped.
        /// </summary>
        [XmlIgnore]
        public Document Doc;

        /// <summary>
        /// Slots start as empty SerializedType objects rather than null, so UpdateTypeInfo and the
        /// type matching can call into them on a fresh instance.
        /// </summary>
        private SerializedType _hipType = new SerializedType();
        private SerializedType _valleyType = new SerializedType();
        private SerializedType _ridgeType = new SerializedType();
        private SerializedType _girderType = new SerializedType();
        private SerializedType _sleeperType = new SerializedType();

        /// <summary>
        /// Candidate types for selection; the repository assigns shared lists here each time
        /// configurations are read, and XmlIgnore keeps them out of the file.
        /// </summary>
        [XmlIgnore]
        public List<SerializedType> AvailableHipTypes { get => _availableHipTypes; set => _availableHipTypes = value; }

        [XmlIgnore]
        public List<SerializedType> AvailableValleyTypes { get => _availableValleyTypes; set => _availableValleyTypes = value; }

        [XmlIgnore]
        public List<SerializedType> AvailableRidgeTypes { get => _availableRidgeTypes; set => _availableRidgeTypes = value; }

        [XmlIgnore]
        public List<SerializedType> AvailableGirderTypes { get => _availableGirderTypes; set => _availableGirderTypes = value; }

        [XmlIgnore]
        public List<SerializedType> AvailableSleeperTypes { get => _availableSleeperTypes; set => _availableSleeperTypes = value; }

        public SerializedType HipType { get => this._hipType; set => _hipType = value; }

        public SerializedType ValleyType { get => _valleyType; set => _valleyType = value; }

        public SerializedType RidgeType { get => _ridgeType; set => _ridgeType = value; }

        public SerializedType GirderType { get => _girderType; set => _girderType = value; }
        public SerializedType SleeperType { get => _sleeperType; set => _sleeperType = value; }

        private bool _doubleHip;
        private bool _doubleValley;

        public bool DoubleHip { get => _doubleHip; set => _doubleHip = value; }
        public bool DoubleValley { get => _doubleValley; set => _doubleValley = value; }

        private List<SerializedType> _availableHipTypes = new List<SerializedType>();
        private List<SerializedType> _availableValleyTypes = new List<SerializedType>();
        private List<SerializedType> _availableRidgeTypes = new List<SerializedType>();
        private List<SerializedType> _availableGirderTypes = new List<SerializedType>();
        private List<SerializedType> _availableSleeperTypes = new List<SerializedType>();

        [XmlIgnore]
        public Visibility SleepersVisibility
        {
            get
            {
                if (GLOBAL_STATE.IsSteelTool())
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }

        }

        /// <summary>
        /// File name comes from ConfigurationName unless a name is given, so two settings with the
        /// same name overwrite one file. Returns false when the folder or file could not be
        /// written.
        /// </summary>
        public bool Persist(string name = "")
        {
            try
            {
                // Refreshes the type info first so the file reflects the current Doc; when Doc is
                // null, this does nothing.
                this.UpdateTypeInfo(this.Doc);
                string folder = HipValleyConfigRepository.GetPathToConfigs();
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }

                // Example: ConfigurationName Default Configuration with no name given writes
                // Default Configuration.xml in the configs folder, while name Backup writes
                // Backup.xml instead.
                if (String.IsNullOrWhiteSpace(name))
                {
                    ApplicationData.SerializeXmlWithPath(this, Path.Combine(folder, this.ConfigurationName + ".xml"));
                }
                else
                {
                    ApplicationData.SerializeXmlWithPath(this, Path.Combine(folder, name + ".xml"));
                }
            }
            catch
            {
                // Folder and serialization errors end up here; errors from the type refresh are
                // already swallowed inside UpdateTypeInfo.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Refreshes the five slots against doc in a fixed order. An exception stops at the failing
        /// slot, leaving earlier slots updated and later ones untouched, and it is not rethrown.
        /// </summary>
        public void UpdateTypeInfo(Document doc)
        {
            try
            {
                if (doc != null)
                {
                    this.HipType.UpdateTypeInfo(doc, false, false);
                    this.ValleyType.UpdateTypeInfo(doc, false, false);
                    this.RidgeType.UpdateTypeInfo(doc, false, false);
                    this.GirderType.UpdateTypeInfo(doc, false, false);
                    this.SleeperType.UpdateTypeInfo(doc, false, false);
                }
            }
            catch
            {
            }
        }
    }


}
