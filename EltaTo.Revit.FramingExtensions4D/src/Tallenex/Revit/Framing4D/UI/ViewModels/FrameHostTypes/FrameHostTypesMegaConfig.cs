/*
 * Holds the editing state for linking a Revit document's host types (walls, floors and ceilings,
 * or roofs) to framing, sheathing and part configurations, and writes the chosen links back to the
 * Revit types. The GetAllLinkInfo factories read the three configuration repositories, reduce each
 * entry to a name and GUID, and build an instance through the constructor, which hands the
 * remaining setup to Init. While the UI is open, layers refer to configurations by name, and the
 * add, rename and delete methods keep those names in step with the three lists. Persist then turns
 * each layer's names back into GUIDs and stores every host type on its Revit element.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.Revit.FramingExtensions4D.LayerPersistence;
using EltaTo.Revit.FramingExtensions4D.ViewModels.SmartWalls;
using Autodesk.Revit.DB;

namespace Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes
{
    public partial class FrameHostTypesMegaConfig : INotifyPropertyChanged
    {
        /// <summary>
        /// Current host type in the editor; rename and delete rewrite layer names only on this
        /// entry, so it must be set before calling them.
        /// </summary>
        private HostObjectAttrbutesAndLayerInfo _selectedFrameHostType;
        private List<HostObjectAttrbutesAndLayerInfo> _frameHostTypes;
        /// <summary>
        /// The configuration lists are matched by Name in Persist and by Guid in the add, rename
        /// and delete methods.
        /// </summary>
        private List<PersistableMaterial> _allProjectMaterials;
        private List<FrameConfigurationBase> _allFramingConfigurations;
        private List<FrameConfigurationBase> _allSheathingConfigurations;
        private List<FrameConfigurationBase> _allPartConfigurations;

        public HostObjectAttrbutesAndLayerInfo SelectedFrameHostType
        {
            get => _selectedFrameHostType;
            set
            {
                // Assigning the same value again raises no event, which avoids needless UI
                // refreshes.
                if (_selectedFrameHostType == value)
                    return;
                _selectedFrameHostType = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedFrameHostType)));
            }
        }

        
        public Document Document { get; set; }


        /// <summary>
        /// XmlIgnore keeps these lists out of XmlSerializer output; they are rebuilt from the
        /// repositories rather than stored with the host types.
        /// </summary>
        [XmlIgnore]
        public List<FrameConfigurationBase> AllFramingConfigurations
        {
            get => _allFramingConfigurations;
            set
            {
                _allFramingConfigurations = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AllFramingConfigurations)));
            }
        }

        /// <summary>
        /// This setter raises no change notification; only AddNewSheathingConfig,
        /// RenameSheathingConfig and DeleteSheathingConfig tell listeners the list changed.
        /// </summary>
        [XmlIgnore]
        public List<FrameConfigurationBase> AllSheathingConfigurations
        {
            get => _allSheathingConfigurations;
            set => _allSheathingConfigurations = value;
        }

        [XmlIgnore]
        public List<FrameConfigurationBase> AllPartConfigurations
        {
            get => _allPartConfigurations;
            set => _allPartConfigurations = value;
        }

        public List<HostObjectAttrbutesAndLayerInfo> FrameHostTypes
        {
            get => _frameHostTypes;
            set => _frameHostTypes = value;
        }

        [XmlIgnore]
        public List<PersistableMaterial> AllProjectMaterials
        {
            get => _allProjectMaterials;
            set => _allProjectMaterials = value;
        }
        
        [XmlIgnore]
        public virtual VisibilityOfFields VisibilityOfFields { get; set; } = VisibilityOfFields.GetForFraming(); 
        
        /// <summary>
        /// Starts with a no-op handler, so the event is non-null even with no subscribers.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = (sender, args) => { };

        public FrameHostTypesMegaConfig(Document doc, List<FrameConfigurationBase> allFramingConfigurations, List<FrameConfigurationBase> allSheathingConfigurations, List<FrameConfigurationBase> allPartConfigurations, IEnumerable<Type> hostObjectTypes)
        {
            Document = doc;
            // FrameHostTypes starts empty rather than null before Init runs, so it can add to it.
            _frameHostTypes = new List<HostObjectAttrbutesAndLayerInfo>();
            this.Init(doc, allFramingConfigurations, allSheathingConfigurations, hostObjectTypes,null,false,allPartConfigurations);
        }
        

        /// <summary>
        /// Accepts only basic or curtain walls whose function is interior or exterior. For example,
        /// a stacked wall fails the kind check, and a basic wall with a foundation or retaining
        /// function fails the function check.
        /// </summary>
        public static bool IsWallTypeAllowed(WallType wt)
        {
            return (wt.Kind == WallKind.Basic || wt.Kind == WallKind.Curtain) &&
                   (wt.Function == WallFunction.Interior || wt.Function == WallFunction.Exterior);
        }

        /// <summary>
        /// Wraps every Material element in the document as a PersistableMaterial and replaces the
        /// list with a copy ordered by Name, so pickers show materials alphabetically.
        /// </summary>
        private void InitAllProjectMaterials(Document doc)
        {
            AllProjectMaterials = new List<PersistableMaterial>();

            foreach (Material material in CollectorUtils.GetElementsOfClass<Material>(doc))
            {
                AllProjectMaterials.Add(new PersistableMaterial(material));
            }

            AllProjectMaterials = AllProjectMaterials.OrderBy(x => x.Name).ToList();
        }

        /// <summary>
        /// Finds the entry for a Revit host type, first by its UniqueId against the stored Guid,
        /// then by type name. A renamed type is still found through its UniqueId, and a type
        /// recreated under the same name is found through the name. Null input, no match, or any
        /// exception (for example FrameHostTypes still null) all give null.
        /// </summary>
        public HostObjectAttrbutesAndLayerInfo FindInConfig(HostObjAttributes frameHostType)
        {
            HostObjectAttrbutesAndLayerInfo config = null;
            try
            {
                if (frameHostType != null)
                {
                    config = FrameHostTypes.Find(x => x.FrameHostTypeInfo!=null && x.FrameHostTypeInfo.Guid == frameHostType.UniqueId);
                    if (config == null)
                    {
                        config = FrameHostTypes.Find(x =>
                            x.FrameHostTypeInfo != null && x.FrameHostTypeInfo.TypeName == frameHostType.Name);

                        

                    }
                }
            }
            catch
            {
                // ignored
            }

            return config;
        }
        
        /// <summary>
        /// Parameterless constructor as XmlSerializer requires; all lists stay null until assigned,
        /// so the add, rename and delete methods need them set first.
        /// </summary>
        public FrameHostTypesMegaConfig()
        {
      
        }

        /// <summary>
        /// Resolves each layer's configuration names to GUIDs and then saves every host type that
        /// still has a Revit element. Separate try blocks keep one failing layer or lookup from
        /// stopping the rest, and all errors are swallowed.
        /// </summary>
        public virtual void Persist()
        {
            try
            {
                foreach (var frameHostType in this.FrameHostTypes)
                {
                    // Entries without a Revit element are skipped entirely, since PersistOn needs
                    // one to write to.
                    if (frameHostType? .FrameHostTypeInfo?.FrameHostType != null)
                    {
                        try
                        {
                            foreach (var layer in frameHostType.LayerInfo)
                            {
                                try
                                {
                                    // Names are matched exactly. A name found in the framing list
                                    // copies that configuration's GUID. A name with no match keeps
                                    // its old GUID unless the None rule below applies.
                                    var config =
                                        AllFramingConfigurations.Find(x => x.Name == layer.ConfigurationName);
                                    if (config != null)
                                    {
                                        layer.ConfigurationGUID = config.Guid;
                                    }
                                    else if (layer.ConfigurationName==FrameConfigurationBase.GetNoneString() && layer.ConfigurationGUID!="-1" && layer.ConfigurationWasSetToNoneByUserInUiSession)
                                    {
                                        layer.ConfigurationGUID = "-1";
                                    }
                                }
                                catch
                                {
                                    // ignored
                                }

                                try
                                {
                                    // Sheathing layers look up their name among sheathing
                                    // configurations, and all other layer types look it up among
                                    // part configurations. Both use the same
                                    // SheathingConfigurationName and SheathingConfigurationGUID
                                    // fields.
                                    if (FrameLayerTypeUtils.IsSheathing(layer.FramingLayerType))
                                    {
                                        var config =
                                            AllSheathingConfigurations.Find(x =>
                                                x.Name == layer.SheathingConfigurationName);
                                        if (config != null)
                                        {
                                            layer.SheathingConfigurationGUID = config.Guid;
                                        }
                                    }
                                    else
                                    {
                                        var config =
                                            AllPartConfigurations.Find(x =>
                                                x.Name == layer.SheathingConfigurationName);
                                        if (config != null)
                                        {
                                            layer.SheathingConfigurationGUID = config.Guid;
                                        }
                                    }
                      
                                    // Same None rule as for framing, applied after the lookup: for
                                    // example, a layer named None with GUID "abc" and the user
                                    // flag set ends with "-1".
                                    if (layer.SheathingConfigurationName==FrameConfigurationBase.GetNoneString() 
                                        && layer.SheathingConfigurationGUID!="-1" && layer.SheathingConfigurationWasSetToNoneByUserInUiSession)
                                    {
                                        layer.SheathingConfigurationGUID = "-1";
                                    }
                                }
                                catch
                                {
                                    // ignored
                                }
                            }
                        }
                        catch
                        {
                            // ignored
                        }

                        
                        // Runs after all of this host type's layers are resolved, so the Revit
                        // element receives the updated GUIDs.
                        frameHostType.PersistOn(frameHostType.FrameHostTypeInfo.FrameHostType);

                    }
                }
          
                
                
            }
            catch
            {
                // ignored
            }
        }
        
     
        
        
        

    

        public static FrameHostTypesMegaConfig GetConfig(Document doc, List<FrameConfigurationBase> allFramingConfigurations,
            List<FrameConfigurationBase> allSheathingConfigurations, List<FrameConfigurationBase> allPartConfigurations, IEnumerable<Type> hostObjectTypes)
        {
            
            // Thin wrapper over the constructor.
            return new FrameHostTypesMegaConfig(doc, allFramingConfigurations, allSheathingConfigurations, allPartConfigurations, hostObjectTypes);
        }
        
        /// <summary>
        /// Sheathing and part repository entries are turned into FrameConfigurationBase objects
        /// that keep only name and GUID, with type NONE and 0, so that Persist can resolve all
        /// three kinds the same way.
        /// </summary>
        public static FrameHostTypesMegaConfig GetAllLinkInfo(Document doc,IEnumerable<Type> hostObjectTypes)
        {
            var configurationsRepository = WallPlusConfigRepository.GetConfigurationsRepository();
            var sheathingRepository = PartOrSheathingConfigurationVmRepository<SheathingConfigurationVM>.GetRepository();
            var partRepository = PartOrSheathingConfigurationVmRepository<PartConfigurationVM>.GetRepository();

            var framingConfigs = configurationsRepository.GetConfigBaseInfo();
            var sheathingConfigs = sheathingRepository.GetConfigBaseInfo(false).Select(config => new FrameConfigurationBase(config.ConfigurationName, config.GUID, EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType.NONE, 0)).ToList();
            var partConfigs = partRepository.GetConfigBaseInfo(false).Select(config => new FrameConfigurationBase(config.ConfigurationName, config.GUID, EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType.NONE, 0)).ToList();
            return GetConfig(doc, framingConfigs, sheathingConfigs, partConfigs, hostObjectTypes);
            

        }

        /// <summary>
        /// Chooses the host types to load from the global frame mode: floor framing loads floor and
        /// ceiling types, roof mode loads roof types, and anything else loads wall types. The floor
        /// check comes first, so it wins if both could apply.
        /// </summary>
        public static FrameHostTypesMegaConfig GetAllLinkInfo(Document doc)
        {
            if (GLOBAL_STATE.FRAME_HOST_TYPE == EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.FrameHostType.FloorFrame)
            {
                return GetAllLinkInfo(doc, new List<Type> { typeof(FloorType), typeof(CeilingType) });
            }
           if (GLOBAL_STATE.IsRoof())
            {
                return GetAllLinkInfo(doc, new List<Type> { typeof(RoofType) });
            }
            else
            {
                return GetAllLinkInfo(doc, new List<Type> { typeof(WallType) });
            }
        }
        
        /// <summary>
        /// Adds a configuration unless it is null or its Guid is already listed, then sorts the
        /// list so pickers stay ordered.
        /// </summary>
        public void AddNewFramingConfig(FrameConfigurationBase configurationBase)
        {
            if (configurationBase == null)
                return;

            if (_allFramingConfigurations.Exists(x => x.Guid == configurationBase.Guid))
                return;


            _allFramingConfigurations.Add(configurationBase);

            // Ordinal comparison is case-sensitive by code point, so "Zeta" sorts before "alpha".
            _allFramingConfigurations.Sort((x,y) => string.Compare(x.Name, y.Name, StringComparison.Ordinal));


            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AllFramingConfigurations)));
        }

        /// <summary>
        /// Renames a framing configuration found by GUID and carries the new name to matching
        /// layers of the selected host type. Layers of other host types keep the old name, so
        /// Persist finds no match for them and leaves their GUID unchanged.
        /// </summary>
        public void RenameFramingConfig(string configGuid, string newName)
        {
            var config = _allFramingConfigurations.Find(x => x.Guid == configGuid);
            if (config == null)
                return;

            // Layers are updated before config.Name changes, because the match compares against
            // the old name.
            foreach (var layerSetting in this.SelectedFrameHostType.LayerInfo)
            {
                if (layerSetting.ConfigurationName == config.Name)
                {
                    layerSetting.ConfigurationName = newName;
                }
            }

            // DisplayName is not updated here, unlike the sheathing and part rename methods.
            config.Name = newName;


            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AllFramingConfigurations)));
        }

        /// <summary>
        /// Removes a framing configuration found by GUID; blank GUIDs and unknown ones are ignored.
        /// </summary>
        public void DeleteFramingConfig(string configGuid)
        {
            if (string.IsNullOrWhiteSpace(configGuid))
                return;
            var config = _allFramingConfigurations.Find(x => x.Guid == configGuid);
            if (config == null)
                return;


            // The config reference stays valid after Remove, so its Name can still be used to
            // reset layers.
            _allFramingConfigurations.Remove(config);

            foreach (var layerSetting in this.SelectedFrameHostType.LayerInfo)
            {
                if (layerSetting.ConfigurationName == config.Name)
                {
                    // Only layer names are reset here; GUIDs change later, in Persist, under its
                    // None rule.
                    layerSetting.ConfigurationName = "-- None --";
                }
            }

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AllFramingConfigurations)));
        }
        
        
        /// <summary>
        /// Works like AddNewFramingConfig on the sheathing list.
        /// </summary>
        public void AddNewSheathingConfig(FrameConfigurationBase configurationBase)
        {
            if (configurationBase == null)
                return;

            if (_allSheathingConfigurations.Exists(x => x.Guid == configurationBase.Guid))
                return;


            _allSheathingConfigurations.Add(configurationBase);

            _allSheathingConfigurations.Sort((x,y) => string.Compare(x.Name, y.Name, StringComparison.Ordinal));


            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AllSheathingConfigurations)));
        }

        /// <summary>
        /// Updates layers of the selected host type by their old sheathing name first, then sets
        /// both Name and DisplayName so the list and layer names agree.
        /// </summary>
        public void RenameSheathingConfig(string configGuid, string newName)
        {
            var config = _allSheathingConfigurations.Find(x => x.Guid == configGuid);
            if (config == null)
                return;

            foreach (var layerSetting in this.SelectedFrameHostType.LayerInfo)
            {
                if (layerSetting.SheathingConfigurationName == config.Name  )
                {
                    layerSetting.SheathingConfigurationName = newName;
                }
            }

            config.Name = newName;
            config.DisplayName = newName;


            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AllSheathingConfigurations)));
        }

        /// <summary>
        /// Works like DeleteFramingConfig, but resets SheathingConfigurationName on the selected
        /// host type's layers.
        /// </summary>
        public void DeleteSheathingConfig(string configGuid)
        {
            if (string.IsNullOrWhiteSpace(configGuid))
                return;
            var config = _allSheathingConfigurations.Find(x => x.Guid == configGuid);
            if (config == null)
                return;


            _allSheathingConfigurations.Remove(config);

            foreach (var layerSetting in this.SelectedFrameHostType.LayerInfo)
            {
                if (layerSetting.SheathingConfigurationName == config.Name)
                {
                    layerSetting.SheathingConfigurationName = "-- None --";
                }
            }

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AllSheathingConfigurations)));
        }

        
        
        /// <summary>
        /// Part configurations are called paneling here; this works like the other add methods, on
        /// the part list.
        /// </summary>
        public void AddNewPanelingConfig(FrameConfigurationBase configurationBase)
        {
            if (configurationBase == null)
                return;

            if (_allPartConfigurations.Exists(x => x.Guid == configurationBase.Guid))
                return;


            _allPartConfigurations.Add(configurationBase);

            _allPartConfigurations.Sort((x,y) => string.Compare(x.Name, y.Name, StringComparison.Ordinal));


            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AllPartConfigurations)));
        }

        /// <summary>
        /// Part configurations share SheathingConfigurationName on layers with sheathing, matching
        /// how Persist resolves non-sheathing layers.
        /// </summary>
        public void RenamePanelingConfig(string configGuid, string newName)
        {
            var config = _allPartConfigurations.Find(x => x.Guid == configGuid);
            if (config == null)
                return;

            foreach (var layerSetting in this.SelectedFrameHostType.LayerInfo)
            {
                if (layerSetting.SheathingConfigurationName == config.Name  )
                {
                    layerSetting.SheathingConfigurationName = newName;
                }
            }

            config.Name = newName;
            config.DisplayName = newName;


            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AllPartConfigurations)));
        }

        /// <summary>
        /// Removes a part configuration by GUID and resets matching SheathingConfigurationName
        /// values on the selected host type's layers.
        /// </summary>
        public void DeletePanelingConfig(string configGuid)
        {
            if (string.IsNullOrWhiteSpace(configGuid))
                return;
            var config = _allPartConfigurations.Find(x => x.Guid == configGuid);
            if (config == null)
                return;


            _allPartConfigurations.Remove(config);

            foreach (var layerSetting in this.SelectedFrameHostType.LayerInfo)
            {
                if (layerSetting.SheathingConfigurationName == config.Name)
                {
                    layerSetting.SheathingConfigurationName = "-- None --";
                }
            }

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AllPartConfigurations)));
        }

    }
}
