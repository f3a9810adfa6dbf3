using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Common.Model;
using EltaTo.CompoundStructureExtensions.Classes;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Host;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using EltaTo.Revit.FramingExtensions4D.Forms.Common;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using Tallenex.Revit.Framing4D.UI.ViewModels;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// Finds the layers of a host's type that are framed with the given layer kinds, checks each
    /// one (framing switched on, a material, a framing configuration that still exists) and builds
    /// a FrameLayerData for it with the result of the check.
    /// </summary>
    public class LayersToFrameProvider
    {
        /// <summary>
        /// The host parameter that names the configuration of a layer whose configuration varies
        /// from host to host.
        /// </summary>
        private const string FramingConfigurationParameter = "Framing Configuration";

        protected readonly Document _doc;
        protected readonly WallPlusConfigRepository _configRepository;
        protected readonly BeamTypesCahce _globalDetails;

        public LayersToFrameProvider(Document doc, WallPlusConfigRepository configRepository, BeamTypesCahce globalDetails)
        {
            _doc = doc;
            _configRepository = configRepository;
            _globalDetails = globalDetails;
        }

        /// <summary>
        /// One entry per layer of the kinds; a host whose type has none of them gives one
        /// NoLayerTypeInWallType entry. A part host is checked for its own layer only.
        /// </summary>
        public List<FrameLayerData> GetLayersToFrame(FramingHost frameHost, FrameLayerType[] frameLayerTypes)
        {
            HostObjAttributes hostType = HostObjectUtilities.GetHostObjectType(frameHost.ParentHost);
            var linkInfo = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(hostType)
                           ?? new HostObjectAttrbutesAndLayerInfo(hostType);

            var layers = new List<HostObjectLayerConfigVM>();
            if (frameHost.DirectFrameHost is Part)
            {
                var partLayer = FramingPartUtils.GetPartLayer(frameHost);
                var layer = partLayer == null ? null : linkInfo.FindInConfig(_doc, partLayer);
                if (layer != null && frameLayerTypes.Contains(layer.FramingLayerType))
                {
                    layers.Add(layer);
                }
            }
            else
            {
                layers.AddRange(linkInfo.LayerInfo.Where(x => frameLayerTypes.Contains(x.FramingLayerType)));
            }

            if (!layers.Any())
            {
                return new List<FrameLayerData>
                {
                    new FrameLayerData(frameHost, null, null, PreFrameValidationError.NoLayerTypeInWallType, null, frameLayerTypes)
                };
            }

            return layers.Select(x => GetValidatedFrameLayerData(x, frameHost, hostType, frameLayerTypes)).ToList();
        }

        /// <summary>
        /// The layer framed with the configuration (a valid entry); null when the layer is no
        /// longer in the host's type or there is no configuration.
        /// </summary>
        public FrameLayerData GetFrameLayerData(HostObjectLayerConfigVM layerLinkInfo, FramingHost frameHost, FrameConfigurationInfo frameConfiguration, FrameLayerType[] frameLayerTypes)
        {
            CompoundStructureLayerInfo layer = layerLinkInfo?.FindInType(HostObjectUtilities.GetHostObjectType(frameHost.ParentHost));
            if (layer == null || frameConfiguration == null)
            {
                return null;
            }
            // Event handlers may replace the configuration for this host, so the returned
            // instance is the one checked and stored.
            frameConfiguration = FramingConfigurationsEvents.OnFrameConfigurationPreparingForFrameOperation(frameConfiguration, frameHost.ParentHost);
            frameConfiguration.IsAllTypesValid(_doc, GLOBAL_SETTINGS.GlobalBeamsCache, _globalDetails);
            return new FrameLayerData(frameHost, layer, frameConfiguration, PreFrameValidationError.Valid, layerLinkInfo, frameLayerTypes);
        }

        /// <summary>
        /// Asks the user for a framing configuration of the layer's kind; null when the choice is
        /// cancelled or none is made.
        /// </summary>
        public FrameConfigurationInfo PromptToPick(HostObjectLayerConfigVM layerLinkInfo)
        {
            var allowed = ConfigurationTypeToFrameLayerTypeMapper.GetAllowed(_configRepository.GetConfigBaseInfo(), layerLinkInfo.FramingLayerType)
                .Where(x => x.Guid != FrameConfigurationBase.NoneGuid)
                .ToList();
            var vm = new SelectItemVm
            {
                Items = allowed.Select(x => new DisplayModel(x.Guid, x.Name)).ToList(),
                SelectedId = allowed.FirstOrDefault()?.Guid
            };
            var dlg = new SelectValueWithCombobox
            {
                Title = FramingLocalizationUtils.GetString("globalCaptionWillPromptToSelectConfigurationResolution", ""),
                DataContext = vm,
                Width = 300d
            };
            if (dlg.ShowDialog() != true)
            {
                return null;
            }
            return _configRepository.GetConfigBaseInfo(false).FirstOrDefault(x => x.GUID == vm.SelectedId);
        }

        private FrameLayerData GetValidatedFrameLayerData(HostObjectLayerConfigVM layerLinkInfo, FramingHost frameHost, HostObjAttributes hostType, FrameLayerType[] frameLayerTypes)
        {
            CompoundStructureLayerInfo layer = layerLinkInfo.FindInType(hostType);
            if (layer == null)
            {
                return new FrameLayerData(frameHost, null, null, PreFrameValidationError.NoLayerTypeInWallType, layerLinkInfo, frameLayerTypes);
            }

            bool isPart = frameHost.DirectFrameHost is Part;
            if (isPart ? !layerLinkInfo.FramePart : !layerLinkInfo.CreateWall)
            {
                return Invalid(isPart ? PreFrameValidationError.PartFramingIsDisabled : PreFrameValidationError.LayerFramingIsDisabled);
            }
            if (layer.Layer.MaterialId == null || layer.Layer.MaterialId == ElementId.InvalidElementId)
            {
                return Invalid(PreFrameValidationError.LayerHasNoMaterialAssigned);
            }

            FrameConfigurationInfo configuration;
            if (layerLinkInfo.IsFramingConfigVariable())
            {
                string name = ParameterUtilsAc.GetParameterValueString(frameHost.ParentHost, FramingConfigurationParameter);
                configuration = _configRepository.GetConfigBaseInfo(false).FirstOrDefault(x => !string.IsNullOrEmpty(name) && x.ConfigurationName == name);
                if (configuration == null)
                {
                    return Invalid(PreFrameValidationError.ConfigurationNameFromParameterIsInvalid, name ?? string.Empty);
                }
            }
            else
            {
                if (string.IsNullOrEmpty(layerLinkInfo.ConfigurationName) || layerLinkInfo.ConfigurationGUID == FrameConfigurationBase.NoneGuid
                    || layerLinkInfo.ConfigurationName == FrameConfigurationBase.GetNoneString())
                {
                    return Invalid(PreFrameValidationError.LayerHasNoConfigurationAssigned);
                }
                configuration = _configRepository.GetConfiguration(layerLinkInfo);
                if (configuration == null)
                {
                    return Invalid(PreFrameValidationError.ConfigurationNoLongerExists);
                }
            }

            return GetFrameLayerData(layerLinkInfo, frameHost, configuration, frameLayerTypes);

            FrameLayerData Invalid(PreFrameValidationError error, string configurationNameFromParameter = "")
            {
                return new FrameLayerData(frameHost, layer, null, error, layerLinkInfo, frameLayerTypes, configurationNameFromParameter);
            }
        }
    }
}
