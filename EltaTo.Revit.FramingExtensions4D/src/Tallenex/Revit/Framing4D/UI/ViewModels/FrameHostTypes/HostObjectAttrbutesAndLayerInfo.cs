/*
 * Pairs a host object type with one configuration row per compound-structure layer. It builds
 * those rows from the type's layers, and can later rebuild them while keeping rows that match
 * earlier saved ones. It stores the whole object as XML under the "LinkInfo" key of an
 * extensible-storage string dictionary on the type, and reads it back from there. Fresh rows come
 * from the constructor or FillLayerData. Update and UpdateLayers merge against the rows already
 * held, so they run after GetLinkInfo has restored a saved copy. Link validity is computed on
 * demand from the rows and the global smart-walls flag.
 */
namespace Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Xml.Serialization;

    using EltaTo.CollectionExtensions;
    using EltaTo.CompoundStructureExtensions.Classes;
    using EltaTo.CompoundStructureExtensions.Utilities;
    using EltaTo.ElementUtils;
    using EltaTo.Revit.Extentions.Utilities;
    using EltaTo.Revit.FramingExtensions4D;
    using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
    using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
    using EltaTo.Revit.FramingExtensions4D.LayerPersistence;
    using EltaTo.Revit.FramingExtensions4D.ViewModels.SmartWalls;
    using EltaTo.Revit.UnitUtilities;
    using EltaTo.Utilities;
    using EltaTo.Utilities.SerializationUtils;

    using Autodesk.Revit.DB;

    using Schema = Autodesk.Revit.DB.ExtensibleStorage.Schema;

    /// <summary>
    /// Serialized with XmlSerializer, so public read/write properties make up the stored XML and
    /// the members marked XmlIgnore are recomputed instead. Only AllowToDecomposeNotLinkedWalls
    /// raises PropertyChanged.
    /// </summary>
    public class HostObjectAttrbutesAndLayerInfo : INotifyPropertyChanged
    {
        #region Fields

        private HostObjAttributesInfoExtended _frameHostTypeInfo;
        private List<HostObjectLayerConfigVM> _layerInfo;

        #endregion

        #region Public Properties

        /// <summary>
        /// The setter raises no PropertyChanged, so bound views are not told when this is replaced.
        /// </summary>
        public HostObjAttributesInfoExtended FrameHostTypeInfo
        {
            get { return this._frameHostTypeInfo; }
            set
            {
                this._frameHostTypeInfo = value;
            }
        }

        /// <summary>
        /// Replacing the list raises no notification. UpdateLayers also swaps the backing field
        /// directly.
        /// </summary>
        public List<HostObjectLayerConfigVM> LayerInfo
        {
            get { return this._layerInfo; }
            set
            {
                this._layerInfo = value;
            }
        }

        /// <summary>
        /// Not stored, because it is recomputed on every read from the current rows and the global
        /// state.
        /// </summary>
        [XmlIgnore]
        public LinkValidity IsAllLinkConfigurationsValid
        {
            get
            {
                return this.IsAllLinkConfigurationsValidFroSmartWalls();
            }

        }

        /// <summary>
        /// Always the opposite of IsDoubleThicknessColumnVisible, so exactly one thickness column
        /// shows. It reads FrameHostTypeInfo.FrameHostType, so FrameHostTypeInfo must be set first.
        /// </summary>
        [XmlIgnore]
        public System.Windows.Visibility IsStringThicknessColumnVisible
        {
            get
            {
                if (HostObjectUtilities.IsCurtainWall(this.FrameHostTypeInfo.FrameHostType) || HostObjectProfileUtilities.IsAdditionalVirtualLayersNeeded(this.FrameHostTypeInfo.FrameHostType))
                {
                    return System.Windows.Visibility.Collapsed;

                }
                else
                {
                    return System.Windows.Visibility.Visible;
                }
            }


        }

        [XmlIgnore]
        public System.Windows.Visibility IsDoubleThicknessColumnVisible
        {
            get
            {
                if (HostObjectUtilities.IsCurtainWall(this.FrameHostTypeInfo.FrameHostType) || HostObjectProfileUtilities.IsAdditionalVirtualLayersNeeded(this.FrameHostTypeInfo.FrameHostType))
                {
                    return System.Windows.Visibility.Visible;
                }
                else
                {
                    return System.Windows.Visibility.Collapsed;
                }
            }


        }



        /// <summary>
        /// When the smart-walls flag is off the result is always Valid. Otherwise every editable
        /// row must pass three checks in turn. First, its configuration name differs from the NONE
        /// description. Second, when the single-layer wall list exists, the name matches a wall in
        /// that list. Third, the row's thickness equals that wall's thickness. Example: one
        /// editable row named with the NONE description fails, giving NotValid when
        /// AllowToDecomposeNotLinkedWalls is true and AlowedNotWalid when it is false. Read-only
        /// rows are never checked.
        /// </summary>
        private LinkValidity IsAllLinkConfigurationsValidFroSmartWalls()
        {
            LinkValidity result = LinkValidity.Valid;
            if (GLOBAL_STATE.SMART_WALLS)
            {
                bool isAllLinkConfigurationsValid = this.LayerInfo.Where(x => !x.IsReadOnly).All(x => x.ConfigurationName != EltaTo.Revit.FramingExtensions4D.Classes.Utils.EnumHellper.GetDescription(EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType.NONE));
                if (isAllLinkConfigurationsValid && WallTypeToDecomoseWallsConfig.AllSmartWallsSingleLayerWalls != null)
                {
                    isAllLinkConfigurationsValid = this.LayerInfo.Where(x => !x.IsReadOnly).All(x => WallTypeToDecomoseWallsConfig.AllSmartWallsSingleLayerWalls.Any(y => y.Name == x.ConfigurationName));
                    if (isAllLinkConfigurationsValid)
                    {
                        // This only runs after every editable name matched a wall, so Find returns
                        // a wall here.
                        isAllLinkConfigurationsValid = this.LayerInfo.Where(x => !x.IsReadOnly).All(x => x.ThickensApi.IsDoublesEqual(WallTypeToDecomoseWallsConfig.AllSmartWallsSingleLayerWalls.Find(y => y.Name == x.ConfigurationName).ThicknessApi));
                    }
                }
                if (!isAllLinkConfigurationsValid)
                {
                    result = LinkValidity.NotValid;
                }
                // This overrides the NotValid set just above whenever decomposing unlinked walls
                // is not allowed.
                if (!this.AllowToDecomposeNotLinkedWalls && !isAllLinkConfigurationsValid)
                {
                    result = LinkValidity.AlowedNotWalid;
                }
            }

            return result;

        }

        public bool AllowToDecomposeNotLinkedWalls
        {
            get { return _allowToDecomposeNotLinkedWalls; }
            set
            {
                _allowToDecomposeNotLinkedWalls = value;
                this.OnPropertyChanged("AllowToDecomposeNotLinkedWalls");
            }
        }
        /// <summary>
        /// Defaults to true, so a failed check yields NotValid unless a caller or the stored XML
        /// sets this to false.
        /// </summary>
        bool _allowToDecomposeNotLinkedWalls = true;
        #endregion

        #region Constructors

        /// <summary>
        /// Used by XML deserialization; both fields stay null until set.
        /// </summary>
        public HostObjectAttrbutesAndLayerInfo()
        {
        }

        /// <summary>
        /// With a null type nothing is built, and LayerInfo remains null.
        /// </summary>
        public HostObjectAttrbutesAndLayerInfo(HostObjAttributes frameHostType)
        {
            if (frameHostType != null)
            {
                // Passes false where Update instead carries over the previous
                // CurtainWallCenterlineIsInCoreLayer value.
                this._frameHostTypeInfo = new HostObjAttributesInfoExtended(frameHostType,false);

                this.FillLayerData(frameHostType);
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Discards any existing rows and builds new default rows, so saved configurations are
        /// lost. UpdateLayers is the variant that keeps them.
        /// </summary>
        public void FillLayerData(HostObjAttributes frameHostType)
        {
            this._layerInfo = new List<HostObjectLayerConfigVM>();
            var layerData = HostObjectProfileUtilities.GetAllLayers(frameHostType);
            if (layerData != null)
            {

                foreach (var item in layerData)
                {
                    #region not working on roofs
                    // Roof layers with no layer object or no material are skipped. Any exception
                    // raised while testing them is swallowed and the layer is then processed as
                    // usual.
                    if (frameHostType is RoofType)
                    {
                        try
                        {
                            if (item != null)
                            {
                                if (item.Layer == null || item.Layer.MaterialId == ElementId.InvalidElementId)
                                {
                                    continue;
                                }
                            }
                        }
                        catch { }
                    }
                    #endregion
                    // Converts the API width into the document's length units and rounds it. This
                    // becomes the thickness shown for the row.
                    var thickness = (item.Layer.Width).Document_Length_DUT_FromApi(frameHostType.Document).RoundTruncate();

                    this._layerInfo.Add(new HostObjectLayerConfigVM(frameHostType.Document, item, thickness));
                }
            }
            // Runs after all rows exist so the virtual internal and external rows can be hidden.
            SetAdditionalVirtualLayerVisibility(frameHostType, this._layerInfo);

        }

        /// <summary>
        /// Keeps the previous CurtainWallCenterlineIsInCoreLayer value, or false if there was no
        /// previous info. Exceptions are swallowed. If UpdateLayers throws, the type info is
        /// already replaced while the rows stay the old ones.
        /// </summary>
        public void Update(HostObjAttributes frameHostType, List<PersistableMaterial> allProjectMaterials = null, List<FrameConfigurationBase> allFramingConfigurations = null, List<FrameConfigurationBase> allSheathingConfigurations = null, List<FrameConfigurationBase> allPartConfigurations = null)
        {
            try
            {
                if (frameHostType != null)
                {
                    var allEqual = false;
                    if (this._frameHostTypeInfo != null)
                    {
                        allEqual = this._frameHostTypeInfo.CurtainWallCenterlineIsInCoreLayer;
                    }
                    this._frameHostTypeInfo = new HostObjAttributesInfoExtended(frameHostType, allEqual);
                    this.UpdateLayers(frameHostType, allProjectMaterials, allFramingConfigurations, allSheathingConfigurations, allPartConfigurations);
                }
            }
            catch { }

        }

        /// <summary>
        /// Builds a new list and assigns it only at the end. This order matters: FindInConfig
        /// searches this.LayerInfo, which must still hold the earlier rows during the loop. A layer
        /// that matches an old row reuses that row after re-initializing it. Other layers get
        /// default rows. Old rows with no matching layer are dropped. If LayerInfo is null,
        /// FindInConfig returns null and every layer gets a fresh row.
        /// </summary>
        public void UpdateLayers(HostObjAttributes frameHostType, List<PersistableMaterial> allProjectMaterials, List<FrameConfigurationBase> allFramingConfigurations, List<FrameConfigurationBase> allSheathingConfigurations, List<FrameConfigurationBase> allPartConfigurations)
        {
            var layerData = HostObjectProfileUtilities.GetAllLayers(frameHostType);
            var LayerInfoNew = new List<HostObjectLayerConfigVM>();
            if (layerData != null)
            {

                foreach (var item in layerData)
                {
                    #region not working on roofs
                    if (frameHostType is RoofType)
                    {
                        try
                        {
                            if (item != null)
                            {
                                if (item.Layer == null || item.Layer.MaterialId == ElementId.InvalidElementId)
                                {
                                    continue;
                                }
                            }
                        }
                        catch { }
                    }
                    #endregion
                    var thickness = (item.Layer.Width).Document_Length_DUT_FromApi(frameHostType.Document).RoundTruncate();
                    var existingLayer = FindInConfig(frameHostType.Document, item);
                    if (existingLayer == null)
                    {
                        LayerInfoNew.Add(new HostObjectLayerConfigVM(frameHostType.Document, item,thickness));
                    }
                    else
                    {
                        // Re-reads layer data into the saved row and receives the material list,
                        // which may be null in the lightweight path.
                        existingLayer.Init(frameHostType.Document,item, allProjectMaterials);
                        UpdateConfigurationName(allFramingConfigurations, allSheathingConfigurations, allPartConfigurations, existingLayer);
                        LayerInfoNew.Add(existingLayer);

                    }
                }
            }
            SetAdditionalVirtualLayerVisibility(frameHostType, LayerInfoNew);

            this._layerInfo = LayerInfoNew;

        }

        /// <summary>
        /// Only hides rows, and only when the type does not need the matching virtual layer. It
        /// never makes a row visible again, and hidden rows stay in the list.
        /// </summary>
        private static void SetAdditionalVirtualLayerVisibility(HostObjAttributes frameHostType, List<HostObjectLayerConfigVM> LayerInfoNew)
        {
            if (!HostObjectProfileUtilities.IsAdditionalVirtualInternalLayerNeeded(frameHostType))
            {
                // ForEachExt runs the action on each row selected by the Where filter.
                LayerInfoNew.Where(x => x.TmpLayerInfo != null && x.TmpLayerInfo.IsAdditionalInternalVirtualLayer()).ForEachExt(x => x.IsRowVisible = false);
            }
            if (!HostObjectProfileUtilities.IsAdditionalVirtualExternalLayerNeeded(frameHostType))
            {
                LayerInfoNew.Where(x => x.TmpLayerInfo != null && x.TmpLayerInfo.IsAdditionalExternalVirtualLayer()).ForEachExt(x => x.IsRowVisible = false);
            }
        }

        /// <summary>
        /// Each name is looked up by GUID, and a null list or no match leaves the name unchanged.
        /// For sheathing, the part list is searched after the sheathing list using the same GUID,
        /// so a part match overwrites a sheathing match.
        /// </summary>
        private static void UpdateConfigurationName(List<FrameConfigurationBase> allFramingConfigurations, List<FrameConfigurationBase> allSheathingConfigurations, List<FrameConfigurationBase> allPartConfigurations, HostObjectLayerConfigVM existingLayer)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(existingLayer.ConfigurationGUID) && allFramingConfigurations != null)
                {
                    var framingConfiguration = allFramingConfigurations.Find(x => x.Guid == existingLayer.ConfigurationGUID);
                    if (framingConfiguration != null)
                    {
                        existingLayer.ConfigurationName = framingConfiguration.Name;
                    }
                }
                if (!string.IsNullOrWhiteSpace(existingLayer.SheathingConfigurationGUID))
                {
                    if (allSheathingConfigurations != null)
                    {
                        var sheathingConfiguration = allSheathingConfigurations.Find(x => x.Guid == existingLayer.SheathingConfigurationGUID);
                        if (sheathingConfiguration != null)
                        {
                            existingLayer.SheathingConfigurationName = sheathingConfiguration.Name;
                        }
                    }
                    if (allPartConfigurations != null)
                    {
                        var partConfiguration = allPartConfigurations.Find(x => x.Guid == existingLayer.SheathingConfigurationGUID);
                        if (partConfiguration != null)
                        {
                            existingLayer.SheathingConfigurationName = partConfiguration.Name;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns the first held row that LayerComparer treats as equal to the layer. It returns
        /// null for a null layer, for no match, or if the search throws, for example when LayerInfo
        /// is null.
        /// </summary>
        public HostObjectLayerConfigVM FindInConfig(Document doc, CompoundStructureLayerInfo csl)
        {
            HostObjectLayerConfigVM configuredItem = null;
            try
            {
                if (csl != null)
                {
                    configuredItem = this.LayerInfo.Find(x => LayerComparer.IsEqual(doc, x, csl));
                }
            }
            catch { }
            return configuredItem;
        }

        /// <summary>
        /// Every secondary-frame type counts as one group: asking for any secondary type returns
        /// all secondary rows. It returns null rather than an empty list if the search throws.
        /// </summary>
        public List<HostObjectLayerConfigVM> FindInConfig(FrameLayerType layerType)
        {
            List<HostObjectLayerConfigVM> configuredItems = null;
            try
            {
                if (FrameLayerTypeUtils.IsSecondaryFrame(layerType))
                {
                    configuredItems = this.LayerInfo.FindAll(x => FrameLayerTypeUtils.IsSecondaryFrame(x.FramingLayerType));
                }
                else
                {
                    configuredItems = this.LayerInfo.FindAll(x => x.FramingLayerType == layerType);
                }
            }
            catch { }
            return configuredItems;
        }

        /// <summary>
        /// Compares against ThickensApi, so pass the thickness in the same API units.
        /// Zero-thickness rows are never returned. It returns null if the search throws.
        /// </summary>
        public List<HostObjectLayerConfigVM> FindInConfig(double thickness)
        {
            try
            {
                return this.LayerInfo.FindAll(x => x.ThickensApi.IsDoublesEqual(thickness) && !x.ThickensApi.IsZero());
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Gets or creates the schema, then reuses the element's existing entity and dictionary so
        /// other keys in it are kept. Setting the entity changes the element, so Revit needs an
        /// open transaction. Any failure is swallowed and nothing is stored.
        /// </summary>
        public void PersistOn(HostObjAttributes element)
        {
            try
            {
                Schema schema = HostObjAtributesConfigPersistance.GetOrCreateSchema();

                if (schema != null)
                {
                    Autodesk.Revit.DB.ExtensibleStorage.Entity entity = new Autodesk.Revit.DB.ExtensibleStorage.Entity(schema);

                    Autodesk.Revit.DB.ExtensibleStorage.Entity existingEntity = element.GetEntity(schema);

                    IDictionary<string, string> dataStorage = new Dictionary<string, string>();
                    var field = schema.GetField(HostObjAtributesConfigPersistance.FieldName);

                    if (existingEntity.IsValid())
                    {
                        entity = existingEntity;
                        dataStorage = entity.Get<IDictionary<string, string>>(field);
                    }

                    // Replaces or adds the single "LinkInfo" entry holding this object's full XML.
                    if (dataStorage.ContainsKey("LinkInfo"))
                    {
                        dataStorage["LinkInfo"] = EltaTo.Revit.Extentions.Utilities.Serializer.SerializeXml(this);
                    }
                    else
                    {
                        dataStorage.Add("LinkInfo", EltaTo.Revit.Extentions.Utilities.Serializer.SerializeXml(this));
                    }

                    entity.Set<IDictionary<string, string>>(field, dataStorage);

                    element.SetEntity(entity);
                }
            }
            catch { }
        }

        /// <summary>
        /// Uses GetSchema rather than GetOrCreateSchema, so reading never creates the schema. It
        /// returns null when the type is null, the schema or entity is absent, the key is missing,
        /// or the XML does not deserialize.
        /// </summary>
        public static HostObjectAttrbutesAndLayerInfo GetLinkInfo(HostObjAttributes frameHostType)
        {
            HostObjectAttrbutesAndLayerInfo linkInfo = null;
            try
            {
                if (frameHostType != null)
                {
                    Schema schema = HostObjAtributesConfigPersistance.GetSchema();
                    if (schema != null)
                    {
                        Autodesk.Revit.DB.ExtensibleStorage.Entity entity = frameHostType.GetEntity(schema);
                        if (entity != null && entity.IsValid())
                        {
                            var data = entity.Get<IDictionary<string, string>>(HostObjAtributesConfigPersistance.FieldName);

                            try
                            {
                                linkInfo = EltaTo.Utilities.SerializationUtils.Serializer.DeserializeXml(data["LinkInfo"], typeof(HostObjectAttrbutesAndLayerInfo), true) as HostObjectAttrbutesAndLayerInfo;
                            }
                            catch { }
                        }
                    }
                }
            }
            catch { }
            return linkInfo;
        }
        /// <summary>
        /// The optional delegate lets a caller supply another reader; it defaults to GetLinkInfo.
        /// Returns null when nothing is stored.
        /// </summary>
        public static HostObjectAttrbutesAndLayerInfo? GetHostObjectLinkInfoUpdatedLightweightVersion(HostObjAttributes frameHostType, Func<HostObjAttributes, HostObjectAttrbutesAndLayerInfo>? getLinkInfo = default)
        {
            if (getLinkInfo == null)
            {
                getLinkInfo = GetLinkInfo;
            }
            var linkInfo = getLinkInfo(frameHostType);
            if (linkInfo != null)
            {
                // Null lists mean UpdateConfigurationName changes no names and Init receives no
                // materials. Only the layer rows are re-matched.
                linkInfo.UpdateLayers(frameHostType, null, null, null, null);//update in light weight version
            }
            return linkInfo;
        }
        #endregion
        public event PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// Also raises IsAllLinkConfigurationsValid, because that value depends on
        /// AllowToDecomposeNotLinkedWalls and has no setter of its own. Nothing is raised when
        /// there are no subscribers.
        /// </summary>
        public void OnPropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
                this.PropertyChanged(this, new PropertyChangedEventArgs("IsAllLinkConfigurationsValid"));
            }
        }

        /// <summary>
        /// True for an empty list, since All holds on no items; otherwise true only if every row
        /// reports an empty link. LayerInfo must not be null.
        /// </summary>
        public bool IsEmptyLink()
        {
            return this.LayerInfo.All(x => x.IsEmptyLink());
        }
    }
}
