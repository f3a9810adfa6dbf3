using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Utilities;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Classes.Configuration.ConfigurationFilters;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Host;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// Decides which construction layers of the selected host's type get framing, and builds one
    /// FrameLayerData for each layer chosen.
    /// </summary>
    public class ApplyLayersToFrameProvider : LayersToFrameProvider
    {
        public ApplyLayersToFrameProvider(Document doc, WallPlusConfigRepository configRepository, BeamTypesCahce globalDetails) : base(doc, configRepository, globalDetails) { }

        /// <summary>
        /// Get frame data according to selected frame host and layers (From wall type)
        /// </summary>
        /// <param name="frameHost">Selcted frame host</param>
        /// <param name="framingConfiguration">The frame host configuration</param>
        /// <returns></returns>
        public List<FrameLayerData> GetLayersToFrame(FramingHost frameHost, FrameConfigurationInfo framingConfiguration)
        {

            List<FrameLayerData> frameLayerData = new List<FrameLayerData>();
            
            //First, get the host OBJECT ATTRIBUTES for its layers data.
            HostObjAttributes selectedHostObjectType = frameHost.ParentHost.GetHostObjectType();
            
            // Prefers the linked-type layer info and falls back to building it directly from the
            // type when none is returned.
            var hostObjectUpdatedLinkedHostTypes = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(selectedHostObjectType);

            if(hostObjectUpdatedLinkedHostTypes == null)
            {
                hostObjectUpdatedLinkedHostTypes = new HostObjectAttrbutesAndLayerInfo(selectedHostObjectType);
            }

            

            var result = this.GetLayersToFrame(frameHost, framingConfiguration, hostObjectUpdatedLinkedHostTypes);
            // Null means the depth search matched more than one layer. That ambiguity is reported
            // as one invalid entry, the same as when no layer is found.
            if(result == null)
            {
                //Return an empty frame layer data that contain data inferr that the frame configuraiton layer type was not found (Like a door and window without a wall layer).
                frameLayerData.Add(new FrameLayerData(frameHost, null, null, PreFrameValidationError.NoLayerTypeInWallType,null, new[] { ConfigurationTypeToFrameLayerTypeMapper.MapTo(framingConfiguration.DefaultCommonFramingSettings.ConfigType) },""));
                return frameLayerData;
            }

            
            // An empty layer list also yields a single NoLayerTypeInWallType entry, so the
            // returned list is never empty. It can still come back empty, though, if every layer
            // is filtered out in GetFrameLayerData.
            if (result.Any())
            {
                foreach (var framingConfigurationLayer in result)
                {
                    var frameLayerDataItem = this.GetFrameLayerData(framingConfigurationLayer, frameHost,
                                                               selectedHostObjectType, framingConfiguration);
                    if (frameLayerDataItem != null)
                        frameLayerData.Add(frameLayerDataItem);
                }
            }
            else
            {
                //Return an empty frame layer data that contain data inferr that the frame configuraiton layer type was not found (Like a door and window without a wall layer).
                frameLayerData.Add(new FrameLayerData(frameHost, null, null, PreFrameValidationError.NoLayerTypeInWallType, null, new[] { ConfigurationTypeToFrameLayerTypeMapper.MapTo(framingConfiguration.DefaultCommonFramingSettings.ConfigType) }, ""));
            }
            
            return frameLayerData;
        }

        /// <summary>
        /// For a host object, layers are matched by the layer type mapped from the configuration.
        /// If none match, they are matched by configuration depth, but only when that depth is
        /// non-zero.
        /// </summary>
        private List<HostObjectLayerConfigVM> GetLayersToFrame(FramingHost selectedWall,
                                                               FrameConfigurationInfo framingConfiguration,
                                                               HostObjectAttrbutesAndLayerInfo selectedWallConfig)
        {
            var framableLayers = new List<HostObjectLayerConfigVM>();
            if (selectedWall.DirectFrameHost is HostObject)
            {
                var configType = framingConfiguration.DefaultCommonFramingSettings.ConfigType;
                var framingLayerType = ConfigurationTypeToFrameLayerTypeMapper.MapTo(configType);
                var wallLayersToFrame = selectedWallConfig.FindInConfig(framingLayerType);

                //If there's no such frame layer type as selected in frame host type, search by depth.
                if (!wallLayersToFrame.Any())
                {
                    var framingConfigurationDepth = framingConfiguration.DefaultCommonFramingSettings.Depth;

                    //If there's no such frame layer type as selected in frame host type & frame configuration depth is not 0.
                    if (!framingConfigurationDepth.IsZero())
                    {

                        wallLayersToFrame = selectedWallConfig.FindInConfig(framingConfigurationDepth);
                        //Remove layers that are not the configuration layer type
                        wallLayersToFrame.RemoveAll(x => x.FramingLayerType != FrameLayerType.INVALID && x.FramingLayerType != framingLayerType);
                        // A unique depth match is needed, since two layers of the same thickness
                        // cannot be told apart.
                        if (wallLayersToFrame.Count > 1)
                        {
                            //if there are more than one layer with such withness, we cannot use any so return. 
                            return null;
                        }
                    }
                }
                framableLayers.AddRange(wallLayersToFrame);
            }
            else
            {
                //When host is part:
                var selectedPart = FramingPartUtils.GetPartLayer(selectedWall);
                if (selectedPart != null)
                {
                    framableLayers.Add(selectedWallConfig.FindInConfig(_doc, selectedPart));
                }
            }

            return framableLayers;
        }
        private FrameLayerData GetFrameLayerData(HostObjectLayerConfigVM layerConfig, FramingHost frameHost,
                                                 HostObjAttributes hostObjectType,
                                                 FrameConfigurationInfo layerFramingConfig)
        {
            //Do not use layer if this layer's frame option is not checked.
            if ((layerConfig.CreateWall && frameHost.DirectFrameHost is HostObject) ||
                (layerConfig.FramePart && frameHost.DirectFrameHost is Part))
            {
                // Layer types hidden by the configuration filter are skipped.
                if (!FrameConfigurationsFilterVm.Get().Model.IsVisible(layerConfig.FramingLayerType))
                {
                    return null;
                }
                //Get according to type id and not to index in type, as sheeting may generate more \ less layers than wall layers and then indexes will shift!
                var layerAttributes = layerConfig.FindInType(hostObjectType);

                if (layerFramingConfig != null && layerAttributes != null)
                {
                    // Event handlers may replace the configuration for this host, so the returned
                    // instance is the one validated and stored.
                    layerFramingConfig = FramingConfigurationsEvents.OnFrameConfigurationPreparingForFrameOperation(layerFramingConfig, frameHost.ParentHost);

                    layerFramingConfig.IsAllTypesValid(_doc, GLOBAL_SETTINGS.GlobalBeamsCache, _globalDetails);

                    var data = new FrameLayerData(frameHost, layerAttributes, layerFramingConfig,
                                                  PreFrameValidationError.Valid,
                                                  layerConfig, new[] { ConfigurationTypeToFrameLayerTypeMapper.MapTo(layerFramingConfig.DefaultCommonFramingSettings.ConfigType) },"");

                    return data;
                }
            }

            return null;
        }
    }

}
