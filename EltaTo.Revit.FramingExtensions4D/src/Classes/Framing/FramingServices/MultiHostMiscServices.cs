/*
 * Static entry points for Revit commands that let the user pick a framed element (a stud, an
 * opening, a wall join or an additional element) and then open a modify or configuration window
 * for it, or save a frame or opening configuration as XML. The selection-driven commands share one
 * path: they refresh the shared GLOBAL_SETTINGS.GlobalBeamsCache, read the selection, clear it,
 * and cancel after FrameActionUtils.FrameHostStructureChanged when the first frame has no main
 * layer. Otherwise they hand the frame to a MainWindow wrapped in an apply manager. The static
 * ShortWallEndUpdate flag and the shared Progress bar link the wall-join dialogs to their apply
 * callbacks. Most commands swallow exceptions and return a fixed default result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.CommonControls.UI.GetValueViews;
using EltaTo.Common.UI;
using EltaTo.DataAnalytics.GoogleAnalytics;
using EltaTo.ElementUtils;
using EltaTo.ProgressBar;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Actions;
using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.AdditionalOpeningUpdaters;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Service;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using EltaTo.Revit.FramingExtensions4D.Forms;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    using UI = Autodesk.Revit.UI;

    /// <summary>
    /// Holds no instance state; the only mutable state here is the public static ShortWallEndUpdate
    /// flag, and the other shared values live in GLOBAL_SETTINGS and GLOBAL_STATE.
    /// </summary>
    public static class MultiHostMiscServices
    {
        #region OpenFramingConfigurationWindow

        /// <summary>
        /// Opens the general framing configuration window. It fails without a window when no beam
        /// types are found and the user does not load any. After the window returns, dynamic
        /// assembly settings are reapplied to the document only if they have been set.
        /// </summary>
        public static UI.Result OpenFramingConfigurationWindow(Document doc)
        {
            GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(doc);
            // The same initializer is called twice: once with its default argument to refresh the
            // shared global cache, and once with false for a local cache that is passed alongside
            // it.
            var beamCache = DefaultSettingsUtilities.InitMaterialClassTypes(doc, false);
            // The local cache is passed by ref, so this check may replace it before it reaches the
            // window.
            if (!GLOBAL_SETTINGS.IsAnyBeamPresentIfNoPromptToLoadAlsoInitDetails(doc, ref beamCache)) return UI.Result.Failed;
            var openingResult = new FramingConfigurationsShower().OpenFramingConfigurationWindow(GLOBAL_SETTINGS.GlobalBeamsCache, beamCache, doc);
            if (GLOBAL_STATE.FRAMING_ASSEMBLIES_DYNAMIC_SETTINGS != null)
            {
                GLOBAL_STATE.FRAMING_ASSEMBLIES_DYNAMIC_SETTINGS.ApplyDynamicSettings(doc);
            }
            return openingResult;
        }
        #endregion OpenFramingConfigurationWindow

        #region MPC

        /// <summary>
        /// Returns Succeeded when nothing usable is selected and when an exception is swallowed.
        /// Only the no-main-layer case yields Cancelled before the dialog opens.
        /// </summary>
        public static UI.Result PromptToChangeFramingParameters(UIDocument uiDoc)
        {
            var rez = UI.Result.Succeeded;
            try
            {
                GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(uiDoc.Document);
                var beamCache = DefaultSettingsUtilities.InitMaterialClassTypes(uiDoc.Document, false);

                Element selectedElement;
                var selectedFrame = WallStudSelectionManager.GetSingleFrameFromStud(uiDoc, out selectedElement);
                // The selection is cleared before any window opens, whether or not a frame was
                // found.
                SelectionUtils.ClearSelection(uiDoc);

                if (selectedFrame?.Frames != null && selectedFrame.Frames.Count > 0)
                {
                    // A frame whose layer info lost its main layer means the host structure
                    // changed. The host is handed to FrameHostStructureChanged and the command
                    // stops instead of editing stale framing.
                    if (selectedFrame.Frames[0].LayerInfo.MainLayer == null)
                    {
                        FrameActionUtils.FrameHostStructureChanged(selectedFrame.FrameHost);
                        return UI.Result.Cancelled;
                    }

                    return PromptToChangeFramingParameters(selectedFrame.FrameHost, selectedFrame.Frames[0], GLOBAL_SETTINGS.GlobalBeamsCache, beamCache, selectedElement);
                }
            }
            catch
            {
            }

            return rez;
        }

        /// <summary>
        /// Classifies the picked stud as belonging to an opening, a frame or a T/end join, and
        /// opens the matching editor. Unlike the sibling commands, it defaults to Failed. That
        /// default is returned when the type matches none of the branches, when the frame branch
        /// finds no frames, or when an exception is swallowed.
        /// </summary>
        public static UI.Result PromptToChangeFramingParametersFrameOpeningJoin(UIDocument uiDoc)
        {
            var rez = UI.Result.Failed;
            try
            {
                GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(uiDoc.Document);
                var beamCache = DefaultSettingsUtilities.InitMaterialClassTypes(uiDoc.Document, false);
                string openingId;
                WallAndFrames selectedFrameHost;
                var frameType = WallStudSelectionManager.GetSingleFrameOrOpeningOrJoinFromStud(uiDoc, out var selectedStud, out openingId, out selectedFrameHost, out var selectedElement);
                SelectionUtils.ClearSelection(uiDoc);

                // The opening branch needs a non-empty opening id and a host with a FrameHost. The
                // edit is delegated to OpeningModifyer with the refreshed global cache only.
                if (frameType == FrameType.Opening && !string.IsNullOrEmpty(openingId) && selectedFrameHost != null && selectedFrameHost.FrameHost != null)
                {
                    if (selectedFrameHost.Frames[0].LayerInfo.MainLayer == null)
                    {
                        FrameActionUtils.FrameHostStructureChanged(selectedFrameHost.FrameHost);
                        return UI.Result.Cancelled;
                    }

                    return new OpeningModifyer(uiDoc).PromptToChangeOpeningParameters(selectedFrameHost, openingId, GLOBAL_SETTINGS.GlobalBeamsCache, selectedStud);
                }

                if (frameType == FrameType.Frame)
                {
                    if (selectedFrameHost?.Frames != null && selectedFrameHost.Frames.Count > 0)
                    {
                        if (selectedFrameHost.Frames[0].LayerInfo.MainLayer == null)
                        {
                            FrameActionUtils.FrameHostStructureChanged(selectedFrameHost.FrameHost);
                            return UI.Result.Cancelled;
                        }

                        return PromptToChangeFramingParameters(selectedFrameHost.FrameHost, selectedFrameHost.Frames[0], GLOBAL_SETTINGS.GlobalBeamsCache, beamCache, selectedStud);
                    }
                }
                // Joins go straight to the public wall-join overload. The main-layer check that
                // the other branches make is not applied here.
                if (frameType == FrameType.Join)
                {
                    return PromptToChangeWallJoin(uiDoc.Document, selectedFrameHost, selectedStud, GLOBAL_SETTINGS.GlobalBeamsCache);
                }
            }
            catch
            {
            }
            return rez;
        }

        /// <summary>
        /// Follows the same path as the UIDocument overload of PromptToChangeFramingParameters:
        /// refresh both caches, pick one frame from a stud, clear the selection, check the main
        /// layer and open the frame editor.
        /// </summary>
        public static UI.Result ModifyFrame(UIDocument uiDoc)
        {
            var rez = UI.Result.Succeeded;
            try
            {
                GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(uiDoc.Document);
                var beamCache = DefaultSettingsUtilities.InitMaterialClassTypes(uiDoc.Document, false);

                Element selectedElement;
                var selectedFrame = WallStudSelectionManager.GetSingleFrameFromStud(uiDoc, out selectedElement);
                SelectionUtils.ClearSelection(uiDoc);

                if (selectedFrame?.Frames != null && selectedFrame.Frames.Count > 0)
                {
                    if (selectedFrame.Frames[0].LayerInfo.MainLayer == null)
                    {
                        FrameActionUtils.FrameHostStructureChanged(selectedFrame.FrameHost);
                        return UI.Result.Cancelled;
                    }

                    return PromptToChangeFramingParameters(selectedFrame.FrameHost, selectedFrame.Frames[0], GLOBAL_SETTINGS.GlobalBeamsCache, beamCache, selectedElement);
                }
            }
            catch
            {
            }

            return rez;
        }

        /// <summary>
        /// Opens the frame editor for one frame. The caller passes the global cache as beamCache
        /// and the local cache as globalDetails. When the host, its DirectFrameHost, the frame or
        /// its CommonWallFrameInfo is missing, no window opens but the result is still Succeeded.
        /// </summary>
        private static UI.Result PromptToChangeFramingParameters(FramingHost frameHost, TotalFrame frame, BeamTypesCahce beamCache, BeamTypesCahce globalDetails, Element selectedElement)
        {
            if (frameHost?.DirectFrameHost != null && frame != null && frame.CommonWallFrameInfo != null)
            {

                var updater = new FramingUpdater(frameHost, frame);
                // When UpdateBeforeModify returns true, the command is cancelled before any window
                // is created.
                if (updater.UpdateBeforeModify()) return UI.Result.Cancelled;

                var window = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE);
                window.Init(frame, frameHost.Document, ModifyFrameHandlerExecuter.EDIT_FRAME, beamCache, globalDetails);
                window.SetTitle("", frameHost.Document, frame);
                window.Width = 1160;
                window.Height = 750;
                // Window size and position are bound to the named settings file. The 1160 x 750
                // size set above acts as the starting value.
                ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(window, "EditFramingConfigurationWindowSettings.xml", true);
                // Switches the editor to the tab that matches the element the user picked, so the
                // edit starts on that element.
                var lrFrameItemActivator = new ActivateSelectedFramingElementTabService(window, frame, selectedElement);
                lrFrameItemActivator.ActivateFramingElementTab();
                RevitOwnerWindowHandler.SetOwner(window);
                Ga4TrackerHelper.AttachGATrakcingToWindow(window);
                // The updater created before the window is handed to the apply manager, which
                // shows the window.
                new ModifyFrameApplyManager(window, new UIApplication(frameHost.Document.Application), updater, frame).Show();

            }
            return UI.Result.Succeeded;
        }
        #endregion MPC

        #region Wall Join

        /// <summary>
        /// Wall-join command: refreshes only the global cache, because the join editor takes no
        /// local one. It needs a stud plus a frame host with at least one frame. Otherwise it
        /// returns Succeeded without opening anything.
        /// </summary>
        public static UI.Result PromptToChangeWallJoin(UIDocument uiDoc)
        {
            var rez = UI.Result.Succeeded;
            try
            {
                GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(uiDoc.Document);
                WallAndFrames selectedFrame;
                var selectedStud = StudSelectionManager.GetSingleStudInWallJoinAndFrame(uiDoc.Document, uiDoc, out selectedFrame);
                SelectionUtils.ClearSelection(uiDoc);
                if (selectedStud != null && selectedFrame != null && selectedFrame.FrameHost != null && selectedFrame.Frames != null
                    && selectedFrame.Frames.Count > 0)
                {
                    if (selectedFrame.Frames[0].LayerInfo.MainLayer == null)
                    {
                        FrameActionUtils.FrameHostStructureChanged(selectedFrame.FrameHost);
                        return UI.Result.Cancelled;
                    }
                    return PromptToChangeWallJoin(uiDoc.Document, selectedFrame, selectedStud, GLOBAL_SETTINGS.GlobalBeamsCache);
                }
            }
            catch
            {
            }
            return rez;
        }

        /// <summary>
        /// Looks up the picked stud by UniqueId, first as a T join on the first frame, then as a
        /// frame end segment. It opens a compact editor for whichever is found. Each editor gets an
        /// apply callback that stores the frame on its host and then either runs a partial update
        /// or rebuilds the whole frame. Succeeded is returned in every case, including no match and
        /// a swallowed exception.
        /// </summary>
        public static UI.Result PromptToChangeWallJoin(Document doc, WallAndFrames selectedFrame, Element selectedStud, BeamTypesCahce beamCache)
        {
            try
            {
                if (selectedFrame != null && selectedFrame.Frames != null && selectedFrame.Frames.Count > 0 && selectedFrame.Frames[0].CommonWallFrameInfo != null)
                {
                    string stringId = selectedStud.UniqueId;
                    var existingJoin = selectedFrame.Frames[0].FindTJoinByStud(stringId);
                    // The static flag is reset from the global setting on every call. The apply
                    // callbacks read the field when they run, not when they are created.
                    ShortWallEndUpdate = GLOBAL_SETTINGS.UseShortUpdateWerePossible;
                    if (existingJoin != null)
                    {
                        var window = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE);
                        window.Init(existingJoin, selectedFrame.Frames[0], doc, MainWindow.ModifyFramingElementType.TJoin, beamCache);
                        window.SetTitle(FramingLocalizationUtils.GetString("cChageWallJoinTParametersDEBUG"), doc, selectedFrame.Frames[0]);
                        // The configuration grid and its border are hidden, so this window shows
                        // only the join parameters.
                        window.configGrid.Visibility = Visibility.Collapsed;
                        window.configBorder.Visibility = Visibility.Collapsed;
                        window.Width = 1250;
                        window.Height = 900;
                        ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(window, "ModifyTJoinWindowSettings.xml", true);
                        Ga4TrackerHelper.AttachGATrakcingToWindow(window);
                        new ModifyFrameEndApplyManager(window, new UIApplication(doc.Application),
                            () =>
                            {
                                try
                                {
                                    // For a T join the updater is built inside the callback, at
                                    // apply time. The end-segment branch builds its updater before
                                    // showing the window.
                                    var updater = FramingUpdater.GetUpdaterForFrame(selectedFrame.FrameHost, selectedFrame.Frames[0]);
                                    // The edited join is persisted on the host under the updater's
                                    // main layer before any geometry update. The update that
                                    // follows then works from the saved configuration.
                                    selectedFrame.Frames[0].PersistOn(selectedFrame.FrameHost, updater.MainLayer);
                                    // Partial path: splits are prepared and opening boxes
                                    // computed. Only the T joins are rebuilt and re-marked, and
                                    // ShortUpdate then refreshes noggings and coping and persists.
                                    // Otherwise the whole frame is regenerated.
                                    if (ShortWallEndUpdate)
                                    {
                                        FramingUpdater.StartProgress(true, "", true);
                                        updater.PrepareSplitInfo(null);
                                        // The real opening boxes are computed first, and that call
                                        // also sets protection bounds. GetOpeningBoxes then uses
                                        // them to build the boxes that UpdateT avoids.
                                        var realOpeningBoxes = FrameBoxes.GetOpeningBoxes(updater._frameManager, FrameBoxes.GetRealOpeningBoxesAndSetProtectionBounds(updater._frameManager));
                                        updater.UpdateT(realOpeningBoxes);
                                        updater.GetFrameMarker().SetTJoinsMarks(updater._frame);
                                        ShortUpdate(doc, updater);
                                    }
                                    else updater.UpdateFrame(selectedFrame.Frames[0]);
                                }
                                finally
                                {
                                    // The progress bar started in the partial path is hidden even
                                    // if the update throws.
                                    if (Progress.IsShown) Progress.Hide(true);
                                }

                            }).Show();
                        return UI.Result.Succeeded;
                    }
                    else
                    {
                        int configIndex;
                        var endSegment = selectedFrame.Frames[0].FindEndSegmentByStud(stringId, out configIndex);
                        if (endSegment != null)
                        {
                            var updater = FramingUpdater.GetUpdaterForFrame(selectedFrame.FrameHost, selectedFrame.Frames[0]);
                            var window = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE);
                            window.Init(endSegment, selectedFrame.Frames[0], doc, MainWindow.ModifyFramingElementType.FrameJoin, beamCache);
                            window.Width = 1250;
                            window.Height = 900;
                            window.configGrid.Visibility = Visibility.Collapsed;
                            window.configBorder.Visibility = Visibility.Collapsed;
                            window.SetTitle(FramingLocalizationUtils.GetString("cChageWallJoinTParametersDEBUG"), doc, selectedFrame.Frames[0]);
                            ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(window, "ModifyJoinWindowSettings.xml", true);
                            Ga4TrackerHelper.AttachGATrakcingToWindow(window);

                            new ModifyFrameEndApplyManager(window, new UIApplication(doc.Application),
                                () =>
                            {
                                try
                                {
                                    selectedFrame.Frames[0].PersistOn(selectedFrame.FrameHost, updater.MainLayer);
                                    // The partial update for an end segment runs only when the
                                    // short-update flag is set and its plate split info reports a
                                    // zero lengthening. For example, a segment whose plates are
                                    // lengthened always takes the full UpdateFrame path.
                                    if (ShortWallEndUpdate && endSegment.ConnectionConfig.PlatesSplitInfo.LengthenIsZero())
                                    {
                                        FramingUpdater.StartProgress(true, "", true);
                                        // Only the frame's side segments are rebuilt and
                                        // re-marked. The true argument and the flag go to
                                        // UpdateSideSegments as they stand.
                                        updater.UpdateSideSegments(updater._frame, true, ShortWallEndUpdate);
                                        updater.GetFrameMarker().SetFrameSideSegmentsMarks(updater._frame);
                                        ShortUpdate(doc, updater);
                                    }
                                    else updater.UpdateFrame(selectedFrame.Frames[0]);
                                }
                                finally
                                {
                                    if (Progress.IsShown) Progress.Hide(true);
                                }
                            }).Show();
                            return UI.Result.Succeeded;
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // Hides any progress bar still shown when this method leaves, including after a
                // swallowed exception.
                if (Progress.IsShown) Progress.Hide(true);
            }

            return UI.Result.Succeeded;
        }

        /// <summary>
        /// Finishing step shared by both partial wall-join updates. Horizontal noggings are rebuilt
        /// around the real opening boxes and their real heights, with an empty list as the third
        /// argument. Coping between top and bottom follows when the tools settings ask for it.
        /// Changes are persisted last, after both steps.
        /// </summary>
        private static void ShortUpdate(Document doc, FramingUpdater updater)
        {
            var realOpeningBoxes = new List<OrientedBoundingBoxFromElements>();
            var openingBoxesRealHeight = FrameBoxes.GetOpeningBoxesRealHeight(updater._frameManager, out var hasAdditionalOpeningBoxes);

            var noggingManager = new UpdateNoggingsProcessManager(updater);
            // The filter lambda returns true for every nogging, so all horizontal noggings take
            // part in the update.
            noggingManager.UpdateHorizontalNoggings(FrameBoxes.GetRealOpeningBoxes(updater._frameManager), openingBoxesRealHeight, realOpeningBoxes, nm => true);
            if (updater._frameManager.Frame.CommonWallFrameInfo.ToolsSettings.UseCopingOrCutting)
            {
                updater._frameManager.Frame.CopeBeamsBetweenTopAndBottom(doc);
            }
            updater.PersistChanges();
        }

        #endregion Wall Join

        #region Modify Additional Element

        /// <summary>
        /// Finds a stud that belongs to an additional element together with its frame, then
        /// delegates the edit to AdditionalHorizontalElementModify. The captions and the frame host
        /// type are passed through. Returns Succeeded when nothing matches or an exception is
        /// swallowed.
        /// </summary>
        public static UI.Result PromptToAdditionalElement(UIDocument uiDoc, ModifyAdditionalCaptions captions)
        {
            var rez = UI.Result.Succeeded;
            try
            {
                GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(uiDoc.Document);
                WallAndFrames selectedFrame;
                var selectedStud = StudSelectionManager.GetSingleStudInAdditionalAndFrame(uiDoc, out selectedFrame);
                SelectionUtils.ClearSelection(uiDoc);
                if (selectedStud != null && selectedFrame?.FrameHost != null && selectedFrame.Frames != null
                    && selectedFrame.Frames.Count > 0)
                {
                    if (selectedFrame.Frames[0].LayerInfo.MainLayer == null)
                    {
                        FrameActionUtils.FrameHostStructureChanged(selectedFrame.FrameHost);
                        return UI.Result.Cancelled;
                    }
                    return AdditionalHorizontalElementModify.PromptToAdditionalElement(selectedFrame, selectedStud, captions, GLOBAL_SETTINGS.GlobalBeamsCache, GLOBAL_STATE.FRAME_HOST_TYPE);
                }
            }
            catch
            {
            }
            return rez;
        }

        #endregion Modify Additional Element

        #region Workshop Drawings

        /// <summary>
        /// Opens the shop-drawings form with the callback for the tags window and always reports
        /// Succeeded. The windowTitle argument is not read.
        /// </summary>
        public static UI.Result ShowWorkshopDrawingConfig(Document doc, string windowTitle, Action showSTagsWindow)
        {
            MainWindow.ShowShopDrawingsForm(doc, showSTagsWindow);
            return UI.Result.Succeeded;
        }

        #endregion Workshop Drawings

        #region Other

        /// <summary>
        /// Collects hosts and frames from the selected studs or hosts, using the fixed flag
        /// arguments shown, and writes their configuration as XML. Errors are swallowed and the
        /// result is always Succeeded.
        /// </summary>
        public static UI.Result SaveConfigFromFrame(UIDocument uiDoc)
        {
            try
            {
                var selectedFrames = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc, "", false, false, false, false, false, true, null);
                SelectionUtils.ClearSelection(uiDoc);
                TotalWallFrameToDefaultFrameInfoUtils.SaveAsXml(selectedFrames);
            }
            catch
            {
            }

            return UI.Result.Succeeded;
        }

        /// <summary>
        /// Turns Cancelled into Succeeded when FramingSymbolUtils reports that its
        /// disabled-type-creation error message was shown. For example, Cancelled with the flag set
        /// returns Succeeded, while Failed or Cancelled without the flag pass through unchanged.
        /// </summary>
        public static UI.Result CheckIfResultCanceled(UI.Result result)
        {
            try
            {
                if (result == UI.Result.Cancelled && FramingSymbolUtils.ErrorMessageShownDisabledTypeCreation)
                {
                    return UI.Result.Succeeded;
                }
            }
            catch
            {
            }
            return result;
        }
        /// <summary>
        /// Chooses between the partial wall-end update and a full frame rebuild in the join apply
        /// callbacks. The default is true, and each call of the wall-join overload overwrites it
        /// from GLOBAL_SETTINGS.
        /// </summary>
        public static bool ShortWallEndUpdate = true;
        #endregion Other

        #region Opening

        /// <summary>
        /// Saves an opening configuration for a frame and opening the caller already holds,
        /// skipping selection. The result of SaveOpeningConfig is dropped.
        /// </summary>
        public static void SaveOpeningConfigFromFrame(TotalFrame frame, FrameOpening frameOpening)
        {
            SaveOpeningConfig(frame, frameOpening);
        }

        /// <summary>
        /// Picks one opening and its frame host. It cancels unless the host has exactly one frame.
        /// A missing opening id leads FindOpening to a null opening, which SaveOpeningConfig
        /// rejects.
        /// </summary>
        public static UI.Result SaveOpeningConfigFromFrame(UIDocument uiDoc)
        {
            string openingId;
            WallAndFrames selectedFrameHost;
            FramedHostObjectSelectionManager.GetSingleOpeningAndFrame(uiDoc, out openingId, out selectedFrameHost);
            SelectionUtils.ClearSelection(uiDoc);
            if (selectedFrameHost == null || selectedFrameHost.Frames.Count != 1) return UI.Result.Cancelled;
            var frame = selectedFrameHost.Frames[0];
            var frameOpening = FrameOpeningUtils.FindOpening(frame, openingId);
            return SaveOpeningConfig(frame, frameOpening);
        }

        /// <summary>
        /// Saves the opening's settings as a named configuration under the frame's own
        /// configuration. It cancels when the frame's default info is not a FrameConfigurationInfo
        /// or there is no opening. It also cancels, with a warning, when that frame configuration
        /// has no XML file in the repository.
        /// </summary>
        private static UI.Result SaveOpeningConfig(TotalFrame frame, FrameOpening frameOpening)
        {
            if (!(frame?.DefaultFrameInfo is FrameConfigurationInfo fcInfo) || frameOpening == null) return UI.Result.Cancelled;

            string destinatioPath = WallPlusConfigRepository.GetConfigurationsRepositoryPath();
            string frameConfigName = fcInfo.ConfigurationName;
            string frameConfigID = fcInfo.GUID;

            // The frame configuration file must already exist, because the opening configuration
            // is stored against its name and GUID.
            if (!File.Exists(Path.Combine(destinatioPath, frameConfigName + ".xml")))
            {
                MessageBoxUtilities.ShowMessage1(Ac.Mui.Localization.GetString("messageFailToSaveOpeningConfig"), System.Windows.Forms.MessageBoxIcon.Warning);
                return UI.Result.Cancelled;
            }

            GetValue getValue = new GetValue(false) { Title = Ac.Mui.Localization.GetString("globalCaptionSave") };
            getValue.labelValue.Content = Ac.Mui.Localization.GetString("messageEnterConfigurationName");
            // The name prompt is prefilled with the opening's initial configuration name.
            getValue.tbValue.Text = frameOpening.InitialConfigurationName;
            var result = getValue.ShowDialog();
            if (result == true)
            {
                string resultText = getValue.tbValue.Text;
                // An invalid file name ends silently with Succeeded, and nothing is written.
                var isValid = FileNameUtils.IsFileNameValid(resultText);
                if (isValid)
                {
                    // Only settings of type FrameInfoOpeningConfig can be saved. Any other type
                    // also ends with Succeeded and no file.
                    if (frameOpening.OpeningSettings is FrameInfoOpeningConfig openingSettingsConfig)
                    {
                        // The storage key combines the frame configuration's GUID and name with
                        // the opening's CT, bearing type and opening type. The join type is fixed
                        // to Invalid.
                        FrameConfigurationData openignConfigKey = new FrameConfigurationData(frameConfigID, frameConfigName,
                            openingSettingsConfig.CT, openingSettingsConfig.FrameHostBearingType,
                            openingSettingsConfig.OpeningType, OpeningOpeningJoinType.Invalid);

                        var newOpeningSettings = frameOpening.MapToConfig(resultText);
                        if (File.Exists(newOpeningSettings.GetFullPath(openignConfigKey)))
                        {
                            //ask
                            var rez = MessageBoxUtilities.ShowMessageYesNo(Ac.Mui.Localization.GetString("messageOverwriteExistingConfig"));
                            if (rez != System.Windows.Forms.DialogResult.Yes) return UI.Result.Cancelled;

                            // When the user confirms an overwrite, the existing configuration's
                            // GUID is kept, so references to that configuration still resolve
                            // after saving.
                            var existingConfig = FrameInfoOpeningConfig.Get(openignConfigKey, resultText);
                            newOpeningSettings.GUID = existingConfig.GUID;
                        }
                        else
                        {
                            // A new file gets a fresh GUID and is marked as user-made, not
                            // predefined.
                            newOpeningSettings.GUID = Guid.NewGuid().ToString();
                            newOpeningSettings.IsPedefinedConfig = false;
                        }
                        newOpeningSettings.Persist(openignConfigKey, resultText);
                    }
                }
            }
            return UI.Result.Succeeded;
        }

        #endregion Opening

        #region ModifyAdditionalCaptions class

        /// <summary>
        /// Caption strings for the three kinds of additional element, passed unchanged to the
        /// additional-element editor.
        /// </summary>
        public class ModifyAdditionalCaptions
        {
            public string ModifyAdditionalStud;
            public string ModifyAdditionalSupportStud;
            public string ModifyAdditionalHorizontal;
        }

        #endregion ModifyAdditionalCaptions class
    }
}
