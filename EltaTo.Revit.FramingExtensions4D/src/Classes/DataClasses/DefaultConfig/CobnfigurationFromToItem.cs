/*
 * Holds one From–To span of a member together with the framing configuration chosen for it, and
 * raises PropertyChanged so a WPF grid can bind to each row. The chosen configuration is a
 * GuidAndName checked against the AllTemplates list: when that list is non-empty and lacks the
 * stored GUID, reads fall back to the placeholder from GetNoneConfig. SetAllTemplates replaces the
 * list and then reassigns the previous selection, so the check runs against the new list and both
 * changes are announced. The static GetAllDimensioningConfigsFull loads opening configurations
 * from a repository and seeds one when the repository holds none.
 */
using Ac.Mui;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using Microsoft.Xaml.Behaviors.Core;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Repository.Common;
using EltaTo.Utilities.AppDomainUtils;

using System.Xml.Serialization;
using EltaTo.Revit.FramingExtensions4D.Forms;



using EltaTo.Wpf.Extensions.ObservableCollections;
using static EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.FrameConfigurationInfo;
using Autodesk.Revit.DB.Structure;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// Класс, скорее в роли enum, таблица соотвествий, ключ - значение, где диапазон допустимых значений,
    /// это либо вся длина балки, либо только ее часть, потому что, возможно, что:
    /// 1. Стойка имеет начало коннекта с обвязкой на расстоянии не 0, а 200, и дальше начинается уже доборный конструктив
    /// 2. Окно (не только окно) имеет верхний и нижний доборные элементы, и мы хоти на сбоках добавить скажем дополнительные элементы, 
    /// так, чтобы соединение начиналось выше чем у добора и ниже чем у доборов. 
    /// </summary>
    public class CobnfigurationFromToItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Marked XmlIgnore, so row selection and the edit flag below stay in memory and are not
        /// written with the serialized item.
        /// </summary>
        [XmlIgnore]
        public bool IsSelected { get; set; } = false;
        /// <summary>
        /// Unlike From and To, this raises no change notification, so bound controls are not told
        /// when it is set in code.
        /// </summary>
        [XmlIgnore]
        public bool IsSelectedCellEdited
        {
            get
            {
                return _isSelectedEdited;
            }
            set
            {
                _isSelectedEdited = value;
            }
        }
        /// <summary>
        /// Any value is accepted here; From is not compared with To or with a member length.
        /// </summary>
        public double From
        {
            get
            {
                return _from;
            }
            set
            {
                _from = value;
                OnPropertyChanged("From");
            }
        }

        public double To
        {
            get
            {
                return _to;
            }
            set
            {
                _to = value;
                OnPropertyChanged("To");
            }
        }

        

        /// <summary>
        /// Keeps the rule that an opening element can be preassembled only when the item itself is.
        /// When this flag is false, IsOpeningElementPreassembled is forced to false on every read
        /// and after every write. Example: with IsOpeningElementPreassembled true, setting this to
        /// false raises the IsPreassembled event and then the IsOpeningElementPreassembled event.
        /// </summary>
        public bool IsPreassembled
        {
            get
            {
                if (_isPreassembled == false &&
                IsOpeningElementPreassembled == true)
                {
                    IsOpeningElementPreassembled = false;
                }
                return _isPreassembled;
            }
            set
            {
                _isPreassembled = value;
                OnPropertyChanged("IsPreassembled");
                if (_isPreassembled == false &&
                IsOpeningElementPreassembled == true)
                {
                    IsOpeningElementPreassembled = false;
                }


            }
        }
        bool _isSelectedEdited = false;
        /// <summary>
        /// These defaults apply to the parameterless constructor and therefore to XML
        /// deserialization; the two-argument constructor overwrites From and To.
        /// </summary>
        double _from = 0;
        double _to = 0.328083989501312;
        bool _isPreassembled = false;
        bool _isOpeningElementPreassembled = false;
        public bool IsOpeningElementPreassembled
        {
            get
            {
                return _isOpeningElementPreassembled;
            }
            set
            {
                _isOpeningElementPreassembled = value;
                OnPropertyChanged("IsOpeningElementPreassembled");
            }
        }
        /// <summary>
        /// Starts as the placeholder with GUID "-1". Because the setter rejects null,
        /// ConfigurationGUID never returns null.
        /// </summary>
        GuidAndName _ConfigurationGUID = GetNoneConfig();
        ObservableCollectionWithItemChangeEvent<GuidAndName> _allTeplates;


        public CobnfigurationFromToItem() : base()
        {
        }

        /// <summary>
        /// Writes the backing fields directly, so no PropertyChanged events fire during
        /// construction.
        /// </summary>
        public CobnfigurationFromToItem(double from, double to) : base()
        {
            _from = from;
            _to = to;
        }

        /// <summary>
        /// The fallback applies only when AllTemplates holds at least one entry; with a null or
        /// empty list the stored value is returned unchecked. Matching compares GUID strings rather
        /// than references, so a new GuidAndName with a known GUID is kept. The fallback replaces
        /// the field silently, without raising PropertyChanged.
        /// </summary>
        public GuidAndName ConfigurationGUID
        {
            get
            {
                if (this.AllTemplates != null &&
                    this.AllTemplates.Count > 0)
                {

                    if (!this.AllTemplates.Any(x => x.GUID == _ConfigurationGUID.GUID))
                    {
                        _ConfigurationGUID = GetNoneConfig();
                    }
                }
                return _ConfigurationGUID;
            }
            set
            {
                if (value != null)
                {
                    _ConfigurationGUID = value;
                    OnPropertyChanged("ConfigurationGUID");
                }

            }
        }

        /// <summary>
        /// Each call returns a new placeholder whose GUID is "-1" and whose name is the localized
        /// select-configuration caption.
        /// </summary>
        public static GuidAndName GetNoneConfig()
        {
            return new GuidAndName("-1", Localization.GetString("globalCaptionSelectConfiguration"));
        }


        bool _isLinkWithConfiguration;

        #region bindings
        [XmlIgnore]
        public ObservableCollectionWithItemChangeEvent<GuidAndName> AllTemplates
        {
            get
            {
                return _allTeplates;
            }
            set
            {
                _allTeplates = value;
                OnPropertyChanged(nameof(AllTemplates));
            }
        }
        public event PropertyChangedEventHandler? PropertyChanged;
        #endregion
        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        /// <summary>
        /// Copies the current GUID and name before the list is replaced, then assigns the copy back
        /// through the setter. The getter then re-checks the selection against the new templates,
        /// and the ConfigurationGUID event fires after the AllTemplates event.
        /// </summary>
        public void SetAllTemplates(List<GuidAndName> allTemplates)
        {
            var g = new GuidAndName(_ConfigurationGUID.GUID, _ConfigurationGUID.Name);
            AllTemplates = new ObservableCollectionWithItemChangeEvent<GuidAndName>(allTemplates);
            ConfigurationGUID = g;
        }
        /// <summary>
        /// Same as the list overload, except that it keeps the passed collection instance instead
        /// of building a new collection from it.
        /// </summary>
        public void SetAllTemplates(ObservableCollectionWithItemChangeEvent<GuidAndName> allTemplates)
        {
            var g = new GuidAndName(_ConfigurationGUID.GUID, _ConfigurationGUID.Name);
            AllTemplates = allTemplates;
            ConfigurationGUID = g;
        }
        public bool IsLinkWithConfiguration
        {
            get
            {
                return _isLinkWithConfiguration;
            }
            set
            {
                _isLinkWithConfiguration = value;
                OnPropertyChanged(nameof(IsLinkWithConfiguration));
            }
        }

        /// <summary>
        /// Builds a repository over the opening-config folder from confData with the Undefined
        /// opening type and returns its base info list. When the repository holds no
        /// configurations, it reads the Metric example XML from the component library and persists
        /// it. If that read yields nothing, an empty default-constructed config is persisted under
        /// "SelectConfiguration" and only afterwards renamed in memory. The seeded config is
        /// appended, so an empty repository still yields one entry.
        /// </summary>
        public static List<FrameInfoOpeningConfig> GetAllDimensioningConfigsFull(FrameConfigurationData confData, StructuralMaterialType mt,
            BeamTypesCahce beamCache, CustomConnectionBase studBlock)
        {
            var repository = new FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig>(FrameInfoOpeningConfig.GetPath(confData, true),
                studBlock, mt, beamCache, WallOpeningType.Undefined, true);
            var configs = repository.GetConfigBaseInfo(false);
            if (!repository.Configurations.Any())
            {
                string examplePath = Path.Combine(Path.Combine(ConfigAppDomain.GetComponentLibaryPath(), "Metric"), "Example ConfigurationD.xml");
                var exampleConfig = ApplicationData.DeserializeXml(typeof(FrameInfoOpeningConfig), examplePath) as FrameInfoOpeningConfig;
                if (exampleConfig != null)
                {
                    exampleConfig.Persist(confData, "", false);
                }
                else
                {
                    exampleConfig = new FrameInfoOpeningConfig() { IsEmptyAndInitalizedFromDefaultConstructor = true };
                    exampleConfig.Persist(confData, "SelectConfiguration", false);
                    exampleConfig.ConfigurationName = "-- Select Configuration --";
                }
                configs.Add(exampleConfig);
            }
            return configs;
        }
    }
}
