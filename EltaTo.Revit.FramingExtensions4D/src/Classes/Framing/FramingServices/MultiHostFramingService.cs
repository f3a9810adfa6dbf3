/*
 * Frames chosen layer types of selected framing hosts. Hosts come from the selection or a prompt.
 * The beam and detail caches are loaded into the global settings, and the hosts are sorted by
 * level and id. For every supported host, LayersToFrameProvider collects the matching layers,
 * while a summary counts hosts whose layers are all valid and hosts with warnings. Unneeded
 * virtual layers are dropped, an overridable filter is applied, and PreFrameValidation runs when
 * any layer is invalid; invalid layers are removed. Each remaining layer is then framed, re-framed
 * or updated inside its own transaction group. The action for existing frames is chosen per layer
 * and carried by reference from one layer to the next. Subclasses can narrow the layer list
 * through ApplyAdditionalFilters and preset FrameActionForAllConflicts.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;

using EltaTo.CompoundStructureExtensions.Classes;
using EltaTo.CompoundStructureExtensions.Utilities;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View;
using EltaTo.CommonControls;
using EltaTo.ElementUtils;
using EltaTo.Revit.Extentions;
using EltaTo.Revit.Extentions.InsertElements;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.ProgressBar;
using EltaTo.Revit.FramingExtensions4D.Classes.Actions;
using EltaTo.Revit.FramingExtensions4D.Classes.Cache;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.Validation;
using EltaTo.Revit.FramingExtensions4D.Classes.Validation.PreFrameValidate;
using EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.Revit.FramingExtensions4D.Forms;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Utilities.Extensions;

using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using Autodesk.Revit.UI.Events;
using Ac.Mui;


#region NAMESPACE CLASS
namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

public class MultiHostFramingService
{
    #region Constructor

    /// <summary>
    /// Protected so that derived services work on the same document.
    /// </summary>
    protected readonly UIDocument _uiDoc;
    protected readonly Document _doc;
    public MultiHostFramingService(UIDocument uiDoc)
    {
        _uiDoc = uiDoc;
        _doc = uiDoc.Document;
    }

    #endregion Constructor

    /// <summary>
    /// How a layer that is framed already is framed again; the user is asked unless it is set.
    /// </summary>
    protected FrameAction FrameActionForAllConflicts { get; set; } = FrameAction.PromtToSelectAction;

    #region Method

    /// <summary>
    /// Layer types are given as params, so any number of them can be framed in one run. The
    /// selection is cleared before framing starts.
    /// </summary>
    public Result FrameLayers(params FrameLayerType[] frameLayerTypes)
    {
        List<FramingHost> selectedWalls = FramedHostObjectSelectionManager.GetSelectedFrameHostToFrameOrPrompt(_uiDoc);
        SelectionUtils.ClearSelection(_uiDoc);

        return FrameHostObjects(selectedWalls, frameLayerTypes);
    }

    /// <summary>
    /// Passes exactly two layer types to FrameHostObjects.
    /// </summary>
    public Result FrameHostObjectsTwoLayers(List<FramingHost> selectedWalls,FrameLayerType first, FrameLayerType second)
    {
        return FrameHostObjects(selectedWalls, first, second);
    }

    /// <summary>
    /// Returns Failed when no beam types are present or an exception occurs, and Cancelled when the user cancels. An
    /// empty list frames nothing, but the check form is still refreshed. The progress window is
    /// always hidden in finally.
    /// </summary>
    public Result FrameHostObjects(List<FramingHost> selectedWalls, params FrameLayerType[] frameLayerTypes)
    {
        Result result = Result.Succeeded;

        try
        {
            if (selectedWalls.Count > 0)
            {

                // The cache built with the flag true becomes the global beam cache and is checked
                // for beams. The one built with false, further down, becomes the global details
                // and feeds layer collection.
                BeamTypesCahce beamCache = DefaultSettingsUtilities.InitMaterialClassTypes(_doc, true);

                GLOBAL_SETTINGS.GlobalBeamsCache = beamCache;

                // Returns Failed before any progress is shown when the check finds no beam.
                if (!GLOBAL_SETTINGS.IsAnyBeamPresentIfNoPromptToLoad(_doc, false))
                {
                    return Result.Failed;
                }

                BeamTypesCahce globalDetails = DefaultSettingsUtilities.InitMaterialClassTypes(_doc, false);


                GLOBAL_SETTINGS.GlobalDetailsStatic = globalDetails;

                // Hosts are framed in level-then-id order.
                selectedWalls = SortUtilities.SortByLevelAndId(selectedWalls);

                Progress.Show(FramingLocalizationUtils.GetString("messageCreatingFrame"), true, false);
                Progress.ShowCancelButton();

                // All layers are collected and validated before any framing. An empty result makes
                // FrameLayers loop zero times and return Succeeded.
                List<FrameLayerData> layersToFrame =
                    GetValidatedLayersToFrame(selectedWalls, frameLayerTypes, globalDetails);

                // Only Cancelled is passed on; a Succeeded from FrameLayers leaves the result as
                // it is.
                if (FrameLayers(layersToFrame, FrameActionForAllConflicts) == Result.Cancelled)
                {
                    return Result.Cancelled;
                }
            }
        }
        catch
        {
            // Any exception during collection or framing turns the result into Failed.
            result = Result.Failed;
        }
        finally
        {
            if (Progress.IsShown)
            {
                Progress.Hide(true);
            }
        }

        // Runs only when no early return happened. After the Failed for missing beams or after
        // Cancelled, the check form is not refreshed.
        RefreshCheckFreamingsForm(_doc);

        return result;
    }


    /// <summary>
    /// The summary counts only hosts that pass CanProcessHost. For example, of three processed
    /// hosts, one with all layers valid, one with an invalid layer and one with no matching layer,
    /// TotalCount is 3, OkCount is 1 and WarningCount is 2.
    /// </summary>
    private List<FrameLayerData> GetValidatedLayersToFrame(List<FramingHost> selectedWalls,
        FrameLayerType[] frameLayerTypes, BeamTypesCahce globalDetails)
    {
        List<FrameLayerData> layersToFrame = new();

        WallPlusConfigRepository configurationsRepository = WallPlusConfigRepository.GetConfigurationsRepository();

        ValidationSummaryInfo validationSummaryInfo = new ValidationSummaryInfo();

        LayersToFrameProvider layersToFrameProvider = new LayersToFrameProvider(_doc, configurationsRepository, globalDetails);

        foreach (FramingHost frameHost in selectedWalls)
        {
            // An unsupported floor or roof produces a warning and is skipped without being counted
            // in the summary.
            if (!this.CanProcessHost(frameHost))
            {
                continue;
            }

            Progress.SetStatus(FramingLocalizationUtils.GetString("messageCollectingData"));

            List<FrameLayerData> currentHostlayersToFrame = layersToFrameProvider.GetLayersToFrame(frameHost, frameLayerTypes);



            layersToFrame.AddRange(currentHostlayersToFrame);

            validationSummaryInfo.TotalCount++;

            if (currentHostlayersToFrame.Any())
            {
                if (currentHostlayersToFrame.All(x =>
                        x.ValidationResult == PreFrameValidationError.Valid))
                {
                    validationSummaryInfo.OkCount++;
                }
                else
                {

                    validationSummaryInfo.WarningCount++;
                }
            }
            else
            {
                //warning count contains the elements without any matching layers
                validationSummaryInfo.WarningCount++;
            }
        }

        // Virtual layers are removed before the filters and the validation dialog, so they are
        // never shown to the user.
        FilterOutVirtualLayers(layersToFrame);

        layersToFrame = ApplyAdditionalFilters(layersToFrame, configurationsRepository);

        // The validation dialog runs only when some layer is invalid, and it may replace the list
        // through ref. A cancel empties the list so that nothing is framed.
        if (layersToFrame.Any(x => x.ValidationResult != PreFrameValidationError.Valid))
        {
            if (new PreFrameValidation(layersToFrameProvider).Validate(
                    ref layersToFrame, validationSummaryInfo, frameLayerTypes) == Result.Cancelled)
            {
                layersToFrame.Clear(); //Prevents computation
            }
        }

        //Invalid layers should not be framed
        layersToFrame.RemoveAll(x => x.ValidationResult != PreFrameValidationError.Valid);

        return layersToFrame;
    }
    /// <summary>
    /// Hook called after virtual-layer filtering and before validation. By default it returns the
    /// list unchanged; overrides can drop layers.
    /// </summary>
    protected virtual List<FrameLayerData> ApplyAdditionalFilters(List<FrameLayerData> layersToFrame,
        WallPlusConfigRepository configurationsRepository)
    {
        return layersToFrame;
    }

    /// <summary>
    /// Walks backwards so that RemoveAt does not shift entries still to be visited. A layer is
    /// dropped when it is an additional external or internal virtual layer that the host's object
    /// type does not need. Layers with a null Layer, and entries whose check throws, stay in the
    /// list.
    /// </summary>
    protected static void FilterOutVirtualLayers(List<FrameLayerData> layersToFrame)
    {
        for (int i = layersToFrame.Count - 1; i >= 0; i--)
        {
            try
            {
                if ((layersToFrame[i].Layer?.IsAdditionalExternalVirtualLayer() ?? false) &&
                    !HostObjectProfileUtilities.IsAdditionalVirtualExternalLayerNeeded(layersToFrame[i].FrameHost.ParentHost.GetHostObjectType()))
                {
                    layersToFrame.RemoveAt(i);
                    continue;
                }

                if ((layersToFrame[i].Layer?.IsAdditionalInternalVirtualLayer() ?? false) &&
                    !HostObjectProfileUtilities.IsAdditionalVirtualInternalLayerNeeded(layersToFrame[i].FrameHost.ParentHost.GetHostObjectType()))
                {
                    layersToFrame.RemoveAt(i);
                }
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// In floor mode, non-floor hosts are rejected, as are floors with several faces. In roof mode,
    /// only roofs with several faces are rejected. The warning names the host's family, type and
    /// id.
    /// </summary>
    protected bool CanProcessHost(FramingHost host)
    {
        if (GLOBAL_STATE.IsFloor() && IsFloorUnSuportedByThisTool(host.ParentHost, true))
        {
            MessageBoxUtilities.ShowMessage1(string.Format(FramingLocalizationUtils.GetString("messageFloorIsUnSupported"),
                ElementInfoUtils.GetFamilyAndTypeName(host.ParentHost), host.ParentHost.Id.IntOrLong()), MessageBoxIcon.Warning);
            return false;
        }

        if (GLOBAL_STATE.IsRoof() && IsRoofUnSuportedByThisTool(host.ParentHost))
        {
            MessageBoxUtilities.ShowMessage1(string.Format(FramingLocalizationUtils.GetString("messageRoofIsUnSupported"),
                ElementInfoUtils.GetFamilyAndTypeName(host.ParentHost), host.ParentHost.Id.IntOrLong()), MessageBoxIcon.Warning);
            return false;
        }

        return true;
    }

    /// <summary>
    /// The conflict action is passed by ref through every call, so a value set while handling one
    /// layer is used for the following layers.
    /// </summary>
    public Result FrameLayers(List<FrameLayerData> layersToFrame,
        FrameAction frameActionForAllConflicts = FrameAction.PromtToSelectAction)
    {
        int counter = 0;
        // Resets the continue choice at the start of each run.
        FramingSymbolUtils.ErrorMessageShownDisabledTypeCreationAndContinue = false;
        foreach (FrameLayerData frameToFrame in layersToFrame)
        {
            Progress.SetStatus(string.Format(FramingLocalizationUtils.GetString("messageCreatingMultipleFrames"),
                ++counter, layersToFrame.Count,
                frameToFrame.FrameHost.DirectFrameHost.Id.IntOrLong(),
                frameToFrame.FrameHost.DirectFrameHost.GetMark()));


            var totalFrame = FrameValidatedLayer(frameToFrame.FrameHost, frameToFrame.Layer,
                frameToFrame.LayerFramingConfig, ref frameActionForAllConflicts);

            // Holds the resulting frame, or null when framing failed, was aborted or produced
            // nothing.
            frameToFrame.Frame = totalFrame;

            // The symbol cache is cleared after every layer.
            FramingSymbolUtils.ClearCache();

            //End returned value (cancel, errors etc.)
            if (Progress.IsShown && Progress.WasTerminatedByUser || FramingSymbolUtils.ErrorMessageShownDisabledTypeCreation)
            {
                // When the type-creation error was shown and the user chose to continue, the flag
                // is reset and the progress window is rebuilt so the loop goes on. Otherwise, as
                // with a user cancel, the run ends with Cancelled. Earlier layers stay framed.
                if (FramingSymbolUtils.ErrorMessageShownDisabledTypeCreation)
                {
                    if (FramingSymbolUtils.ErrorMessageShownDisabledTypeCreationAndContinue)
                    {
                        FramingSymbolUtils.ErrorMessageShownDisabledTypeCreation = false;
                        if (Progress.IsShown)
                        {
                            Progress.Hide(true);
                        }

                        Progress.Show(FramingLocalizationUtils.GetString("messageCreatingFrame"), true, false);
                        Progress.ShowCancelButton();
                    }
                    else
                    {
                        return Result.Cancelled;
                    }
                }
                else
                {
                    return Result.Cancelled;
                }
            }

            // The active view is refreshed between layers only when more than one layer is framed.
            if (layersToFrame.Count > 1)
            {
                _uiDoc.RefreshActiveView();
            }
        }

        return Result.Succeeded;
    }

    /// <summary>
    /// PreProccessFrameHost picks the action and reports any existing frames for the host. An
    /// action not handled in the switch frames nothing and returns null, but the transaction group
    /// is still opened and closed.
    /// </summary>
    private TotalFrame FrameValidatedLayer(FramingHost frameHost, CompoundStructureLayerInfo csl,
        FrameConfigurationInfo layerFramingConfig, ref FrameAction frameActionForAllConficts)
    {
        FrameAction selectedAction = FrameActionUtils.PreProccessFrameHost(frameHost, csl, out WallAndFrames existingFramesForFrameHost,
            ref frameActionForAllConficts);


        GlobalTransaction.CommitOnlyTransaction();
        TransactionGroup transGroup = new(_doc);
        try
        {
            transGroup.Start(ConfigAppDomain.GetComponentDisplayName() + "Inner");
        }
        catch
        { }

        GlobalTransaction.CommitTransactionWallPlus();

        TotalFrame? frameToReturn = null;
        bool framingFailed = false;
        try
        {

            switch (selectedAction)
            {
                case FrameAction.Frame:
                    {
                        frameToReturn = this.FrameFrameHost(frameHost, csl, layerFramingConfig);
                        break;
                    }
                case FrameAction.ClearAndReFrame:
                    {
                        // Deletes the host's framing entity as a whole before framing the layer
                        // again.
                        TotalFrameUtils.DeleteEntity(frameHost);

                        frameToReturn = this.FrameFrameHost(frameHost, csl, layerFramingConfig);
                        break;
                    }
                case FrameAction.DeleteAndReframe:
                    {
                        // Deletes only the first existing frame of the host before framing again.
                        existingFramesForFrameHost.Frames[0].DeleteFrameFrom(existingFramesForFrameHost.FrameHost);

                        frameToReturn = this.FrameFrameHost(frameHost, csl, layerFramingConfig);
                        break;
                    }
                case FrameAction.Update:
                    {
                        // The update reuses the configuration type and the layer-profile setting
                        // of the first existing frame, and returns that frame.
                        FramingUpdater framingUpdater = new FramingUpdater(_doc,
                            frameHost, csl,
                            existingFramesForFrameHost.Frames[0].GetConfigurationType(),
                            existingFramesForFrameHost.Frames[0].CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile,
                            existingFramesForFrameHost.Frames[0]);

                        framingUpdater.UpdateFrame(existingFramesForFrameHost.Frames[0]);

                        frameToReturn = existingFramesForFrameHost.Frames[0];
                        break;
                    }
            }
        }
        catch
        {
            // A failure rolls back the group below and yields null.
            framingFailed = true;
            frameToReturn = null;
        }

        GlobalTransaction.CommitTransactionWallPlus();

        try
        {
            // Rolls back on a user cancel, a shown type-creation error or a failure. Otherwise the
            // layer's transactions are merged into one.
            if (Progress.IsShown && Progress.WasTerminatedByUser ||
                FramingSymbolUtils.ErrorMessageShownDisabledTypeCreation || framingFailed)
            {
                transGroup.RollBack();
            }
            else
            {
                transGroup.Assimilate();
            }
        }
        catch { }

        return frameToReturn;
    }

    /// <summary>
    /// Returns null for a null host, for a cancel right after the manager is built, when
    /// ValidateSingleSides fails, or when BeforeFrame returns true. Otherwise it frames the wall,
    /// runs AfterFrame and returns the manager's frame.
    /// </summary>
    private TotalFrame? FrameFrameHost(FramingHost frameHost, CompoundStructureLayerInfo layer,
        DefaultFrameInfo framingConfiguration)
    {
        if (frameHost is not null)
        {
            WallFramingManager framingManager = new WallFramingManager(frameHost, layer, framingConfiguration);

            if (Progress.IsShown && Progress.WasTerminatedByUser)
            {
                return null;
            }

            if (framingManager.FrameHostProfile.ValidateSingleSides()
               )
            {
                if (framingConfiguration.DefaultCommonFramingSettings.ConfigType ==
                    FramingTypes.USE_FOR_FREE_OPENINGS)
                {
                    // With the free-openings configuration, the host's openings are joined
                    // automatically before framing.
                    JoinedOpeningManager.AutoJoinFrameHostOpenings(frameHost, _uiDoc);
                }

                GroupFramer groupFramer = new(framingManager, Localization.GetString("messageCreatingFrame"));

                if (groupFramer.BeforeFrame())
                {
                    return null;
                }

                framingManager.FrameWall();

                groupFramer.AfterFrame();

                return framingManager.Frame;
            }
        }

        return null;
    }

    /// <summary>
    /// Static so that it can be called without a service instance. Any exception from refreshing
    /// the form is ignored.
    /// </summary>
    public static void RefreshCheckFreamingsForm(Document doc)
    {
        try
        {
            CheckWallFramingsForm.RefreshWallframingsForm(doc);
        }
        catch
        { }
    }

    /// <summary>
    /// Hosts that are not CeilingAndFloor count as unsupported, while ceilings are supported. A
    /// floor is unsupported when it has more than one top face. When bottom faces are allowed, the
    /// bottom faces decide instead; for example, a floor with 2 top faces and 1 bottom face is then
    /// supported.
    /// </summary>
    private bool IsFloorUnSuportedByThisTool(HostObject frameHost, bool allowSloped)
    {
        if (frameHost is not CeilingAndFloor)
        {
            return true;
        }

        if (frameHost is not Floor)
        {
            return false;
        }

        bool hasSeveralFaces = RoofUtilities.GetTopOrBottomFaces(frameHost, true).Size > 1;

        if (hasSeveralFaces && HostObjectUtilities.Is_BottomFaceAllowedInVectorCalculations)
        {
            hasSeveralFaces = RoofUtilities.GetTopOrBottomFaces(frameHost, false).Size > 1;
        }

        return hasSeveralFaces;
    }

    /// <summary>
    /// Hosts that are not roofs are treated as supported. A roof is judged by the same top-face and
    /// bottom-face rule as a floor.
    /// </summary>
    private bool IsRoofUnSuportedByThisTool(HostObject frameHost)
    {
        if (frameHost is not RoofBase roof)
        {
            return false;
        }

        bool hasSeveralFaces = RoofUtilities.GetTopOrBottomFaces(roof, true).Size > 1;

        if (hasSeveralFaces && HostObjectUtilities.Is_BottomFaceAllowedInVectorCalculations)
        {
            hasSeveralFaces = RoofUtilities.GetTopOrBottomFaces(roof, false).Size > 1;
        }

        return hasSeveralFaces;
    }

    #endregion Method
}

#endregion NAMESPACE CLASS
