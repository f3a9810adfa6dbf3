/*
 * Frames the layers of selected host objects using one chosen framing configuration. FrameLayers
 * takes hosts from the caller or from the selection, clears the selection and passes them to
 * FrameHostObjects. FrameHostObjects loads beam and detail type caches into GLOBAL_SETTINGS, sorts
 * the hosts and shows a cancellable progress bar. It then frames whatever
 * GetValidatedLayersToFrame returns. That method collects layers per host, keeps validation counts
 * and filters by configuration and opening source in ApplyAdditionalFilters. Pre-frame validation
 * may then prompt, and only valid layers are kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.CommonControls.UI.MessageBoxEx;
using EltaTo.ElementUtils;
using EltaTo.ProgressBar;
using EltaTo.Repository;
using EltaTo.Revit.FramingExtensions4D.Classes.Actions;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View;
using EltaTo.Revit.FramingExtensions4D.Classes.Validation.PreFrameValidate;
using EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    public class FilteredFramingService : MultiHostFramingService
    {
        /// <summary>
        /// The configuration name used in this field always drives filtering and prompts in
        /// ApplyAdditionalFilters, even when FrameHostObjects is called with a different
        /// configuration for collecting layers.
        /// </summary>
        private readonly DataClasses.DefaultConfig.FrameConfigurationInfo _framingConfiguration;
        private readonly ConfigurationPickMode _configurationPickMode;
        /// <summary>
        /// Existing frames of a host. When null, it is fetched from the first layer checked in
        /// ApplyAdditionalFilters and reused for later layers and calls.
        /// </summary>
        private WallAndFrames _hostAndFrames;
        /// <summary>
        /// Only the Opening value turns on the confirmation prompts in ApplyAdditionalFilters.
        /// </summary>
        private ApplyFramingConfigurationSource _applySource;

        public FilteredFramingService(UIDocument uiDoc, DataClasses.DefaultConfig.FrameConfigurationInfo framingConfiguration, ConfigurationPickMode configurationPickMode, WallAndFrames hostAndFrames, ApplyFramingConfigurationSource applySource)
            : base(uiDoc)
        {
            _applySource = applySource;
            _hostAndFrames = hostAndFrames;
            _configurationPickMode = configurationPickMode;
            _framingConfiguration = framingConfiguration;
        }

        /// <summary>
        /// With no hosts passed, they come from the current selection or a prompt, narrowed by the
        /// optional filter. Conflicts are always resolved with DeleteAndReframe.
        /// </summary>
        public Result FrameLayers(out List<TotalFrame> frames, List<FramingHost> selectedHosts = null,
            Autodesk.Revit.UI.Selection.ISelectionFilter additionalFilter = null)
        {
            if (selectedHosts == null)
            {
                selectedHosts =
                    FramedHostObjectSelectionManager.GetSelectedFrameHostToFrameOrPrompt(_uiDoc, additionalFilter);
            }

            SelectionUtils.ClearSelection(_uiDoc);

            return FrameHostObjects(selectedHosts, _framingConfiguration, out frames, FrameAction.DeleteAndReframe);
        }

        /// <summary>
        /// Returns Succeeded for an empty host list. It returns Failed when no beam is present or
        /// on any exception, and Cancelled when the framing step is cancelled. The early returns
        /// skip the form refresh at the end.
        /// </summary>
        public Result FrameHostObjects(List<FramingHost> selectedWalls,
            DataClasses.DefaultConfig.FrameConfigurationInfo framingConfiguration, out List<TotalFrame> frames, FrameAction frameActionForAllConflicts = FrameAction.DeleteAndReframe)
        {
            Result result = Result.Succeeded;

            // Set before the try so the out list exists on every path, including exceptions.
            frames = new List<TotalFrame>();
            try
            {
                if (selectedWalls.Count > 0)
                {
                    // The cache built with true is stored and checked for beams before the cache
                    // built with false is loaded and shared as the details cache.
                    GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(_doc, true);

                    if (!GLOBAL_SETTINGS.IsAnyBeamPresentIfNoPromptToLoad(_doc, false))
                    {
                        return Result.Failed;
                    }

                    BeamTypesCahce globalDetails = DefaultSettingsUtilities.InitMaterialClassTypes(_doc, false);
                    GLOBAL_SETTINGS.GlobalDetailsStatic = globalDetails;

                    // Hosts are framed in level-then-id order.
                    selectedWalls = SortUtilities.SortByLevelAndId(selectedWalls);

                    Progress.Show(FramingLocalizationUtils.GetString("messageCreatingFrame", ""), true, false);
                    Progress.ShowCancelButton();

                    var layersToFrame = GetValidatedLayersToFrame(selectedWalls, framingConfiguration, globalDetails);

                    // Only Cancelled is acted on. Any other result still lets frames collect the
                    // Frame of every layer that has one.
                    var executeFraming = FrameLayers(layersToFrame, frameActionForAllConflicts);
                    if (executeFraming == Result.Cancelled)
                    {
                        return Result.Cancelled;
                    }

                    frames = layersToFrame.Where(x => x.Frame != null).Select(x => x.Frame).ToList();
                }
            }
            catch
            {
                // Every exception becomes Failed, and frames keeps whatever was assigned before
                // the throw.
                result = Result.Failed;
            }
            finally
            {
                // Runs on success, failure and early return alike, so the progress bar never stays
                // open.
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
            }

            // Reached after success or a caught exception, but not after an early return.
            RefreshCheckFreamingsForm(_doc);

            return result;
        }

        /// <summary>
        /// Builds the list of layers to frame and tallies one validation result per processed host.
        /// For example, a host with three layers where one is invalid adds one to TotalCount and
        /// one to WarningCount. A host that yields no layers also counts as a warning.
        /// </summary>
        public List<FrameLayerData> GetValidatedLayersToFrame(List<FramingHost> selectedWalls,
            DataClasses.DefaultConfig.FrameConfigurationInfo framingConfiguration,
            BeamTypesCahce globalDetails)
        {
            var layersToFrame = new List<FrameLayerData>();

            var configurationsRepository = WallPlusConfigRepository.GetConfigurationsRepository();
            var valSummaryInfo = new ValidationSummaryInfo();

            var layerProvider = new ApplyLayersToFrameProvider(_doc, configurationsRepository, globalDetails);
            foreach (var wall in selectedWalls)
            {
                // Rejected hosts are skipped before counting, so TotalCount covers processed hosts
                // only.
                if (!CanProcessHost(wall))
                {
                    continue;
                }

                Progress.SetStatus(FramingLocalizationUtils.GetString("messageCollectingData", ""));
                var hostLayersToFrame = layerProvider.GetLayersToFrame(wall, framingConfiguration);
                layersToFrame.AddRange(hostLayersToFrame);

                valSummaryInfo.TotalCount++;

                if (hostLayersToFrame.Any() && hostLayersToFrame.All(x => x.ValidationResult == PreFrameValidationError.Valid))
                {
                    valSummaryInfo.OkCount++;
                }
                else
                {
                    valSummaryInfo.WarningCount++;
                }
            }

            // Runs after counting, so the summary still reflects layers removed here.
            FilterOutVirtualLayers(layersToFrame);

            layersToFrame = ApplyAdditionalFilters(layersToFrame, configurationsRepository);

            // The validator only runs when an invalid layer remains. It receives the list by ref,
            // so it may replace it, and it is limited to the frame layer type mapped from the
            // configuration's type.
            if (layersToFrame.Any(x => x.ValidationResult != PreFrameValidationError.Valid))
            {
                var preframeValidator = new PreFrameValidation(layerProvider);
                var validationResult = preframeValidator.Validate(ref layersToFrame, valSummaryInfo,
                    new FrameLayerType[]
                    {
                        DataClasses.DefaultConfig.Config.ConfigurationTypeToFrameLayerTypeMapper.MapTo(framingConfiguration
                            .DefaultCommonFramingSettings.ConfigType)
                    });

                if (validationResult == Result.Cancelled)
                {
                    // Cancelling validation leaves nothing to frame.
                    layersToFrame.Clear();
                }
            }

            // Layers still invalid after validation are dropped, so only Valid layers are
            // returned.
            layersToFrame.RemoveAll(x => x.ValidationResult != PreFrameValidationError.Valid);
            return layersToFrame;
        }

        protected override List<FrameLayerData> ApplyAdditionalFilters(List<FrameLayerData> layersToFrame,
            WallPlusConfigRepository configurationsRepository)
        {
            // An empty list is returned unchanged, and non-empty lists are filtered in place and
            // returned as the same instance.
            if (layersToFrame.Any())
            {
                // If any layer is linked to this configuration, only those layers are kept;
                // otherwise all stay. With config A and links A, B and null, only A remains; with
                // config C, all three stay.
                if (layersToFrame.Any(x => x.LayerLinkInfo != null && x.LayerLinkInfo.ConfigurationName == _framingConfiguration.ConfigurationName))
                {
                    layersToFrame.RemoveAll(x => x.LayerLinkInfo == null || x.LayerLinkInfo.ConfigurationName != _framingConfiguration.ConfigurationName);
                }

                if (_applySource == ApplyFramingConfigurationSource.Opening)
                {
                    // At most one question is asked per call; once asked, later layers pass
                    // without prompting.
                    bool confirmed = false;
                    foreach (var layer in layersToFrame)
                    {
                        if (_hostAndFrames == null)
                        {
                            _hostAndFrames = WallAndFrames.Get(layer.FrameHost);
                        }

                        // A layer counts as already framed when an existing frame's main layer
                        // equals it.
                        var matchedFrame = _hostAndFrames?.Frames?.FirstOrDefault(x => x.LayerInfo?.MainLayer?.EqualsTo(layer.Layer) == true);
                        if (matchedFrame != null)
                        {
                            // Layers framed with this same configuration pass silently.
                            if (matchedFrame.CommonWallFrameInfo.InitialConfigurationName == _framingConfiguration.ConfigurationName || confirmed)
                            {
                                continue;
                            }

                            confirmed = true;
                            // Yes keeps the whole list for reframing; No returns an empty list so
                            // nothing is framed.
                            if (MessageBoxZaltezaUtils.ShowYesNoMessage(string.Format(FramingLocalizationUtils.GetString("labelWouldYouLikeToReFrameWithCurrentConfiguration", ""), _framingConfiguration.ConfigurationName)))
                            {
                                continue;
                            }
                            else
                            {
                                return new List<FrameLayerData>();
                            }
                        }
                        else
                        {
                            if (!confirmed)
                            {
                                // For an unframed layer, a prompt appears only when its link has
                                // no configuration name in the repository and its link type is
                                // Frame. A null link never prompts.
                                var configNotFound = string.IsNullOrWhiteSpace(configurationsRepository.GetConfiguration(layer.LayerLinkInfo)?.ConfigurationName);
                                var layerNotFraming = layer.LayerLinkInfo?.FramingLayerType != FrameLayerType.Frame;
                                if (configNotFound && !layerNotFraming)
                                {
                                    confirmed = true;
                                    if (!MessageBoxZaltezaUtils.ShowYesNoMessage(string.Format(FramingLocalizationUtils.GetString("labelWouldYouLikeToFrameWithCurrentConfiguration", ""), _framingConfiguration.ConfigurationName)))
                                    {
                                        return new List<FrameLayerData>();
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return layersToFrame;
        }
    }
}
