/*
 * Drives the opening configuration window. The base class stores the window, document, join type
 * and opening type, and connects Apply to a virtual OnApply only when the join type is Invalid.
 * OpeningConfigurationApplyManager is opened from the framing configuration manager. It hides that
 * manager's window while it is shown, and on close it calls the onClose callback with its
 * configuration type and shows the framing manager again. Its Apply asks the user to pick one
 * opening, reframes the host with the current framing configuration, and applies the opening
 * configuration to the matching opening in the new frame. It then runs the frame updater, all
 * inside one global transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Autodesk.Revit.UI;
using EltaTo.Common.Excecutors.AppDomainBasedStatic;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
using EltaTo.Common.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Forms;
using EltaTo.Revit.Extentions.InsertElements;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig
{
    public class OpeningApplyConfigurationManagerBase
    {
        protected readonly MainWindow _window;
        protected readonly UIDocument _uiDoc;
        private readonly OpeningOpeningJoinType _openingToOpeningJoinType;
        protected readonly WallOpeningType _openingType;

        protected readonly RunModeManager _runModeManager = new RunModeManager();

        public OpeningApplyConfigurationManagerBase(MainWindow window, UIDocument uiDoc, OpeningOpeningJoinType openingToOpeningJoinType, WallOpeningType openingType)
        {
            _window = window;
            _uiDoc = uiDoc;
            _openingToOpeningJoinType = openingToOpeningJoinType;
            _openingType = openingType;
        }

        protected void InjectApplyButton()
        {
            // For any other join type the Apply button is neither made visible nor wired here, and
            // the Revit owner is not set.
            if (_openingToOpeningJoinType == OpeningOpeningJoinType.Invalid)
            {
                InjectApplyButton(_window);
                RevitOwnerWindowHandler.SetOwner(_window);
            }
        }

        /// <summary>
        /// Unlike the framing base, this does not unsubscribe before subscribing, so each call adds
        /// one more Apply handler.
        /// </summary>
        private void InjectApplyButton(MainWindow window)
        {
            window.buttonApply.Visibility = Visibility.Visible;
            window.buttonApply.Click += ButtonApplyOnClick;
        }

        private void ButtonApplyOnClick(object sender, RoutedEventArgs e)
        {
            OnApply();
        }

        protected virtual void OnApply()
        {
        }
    }


    /// <summary>
    /// Opening configuration window opened from the framing configuration window. The two windows
    /// are shown one at a time: opening this one hides the framing window, and closing it shows the
    /// framing window again.
    /// </summary>
    public class OpeningConfigurationApplyManager : OpeningApplyConfigurationManagerBase
    {
        /// <summary>
        /// The framing window's manager. It is hidden while this window is open, shown again when
        /// it closes, and supplies the framing configuration used to reframe the host on Apply.
        /// </summary>
        private readonly ApplyConfigurationManager _framingApplyConfigurationManager;
        /// <summary>
        /// Called on close with _ct, after the Closed handler has unsubscribed itself.
        /// </summary>
        private readonly WeakAction<ConfigurationType> _onClose;
        private ConfigurationType _ct;
        public OpeningConfigurationApplyManager(MainWindow window, UIApplication uiApp, ApplyConfigurationManager framingApplyConfigurationManager, WallOpeningType openingType, OpeningOpeningJoinType openingToOpeningJoinType,
            WeakAction<ConfigurationType> onClose,
            ConfigurationType ct) : base(window, uiApp.ActiveUIDocument, openingToOpeningJoinType, openingType)
        {
            _ct = ct;
            _onClose = onClose;
            _framingApplyConfigurationManager = framingApplyConfigurationManager;
        }
        public bool? Show()
        {
            // The Closed subscription is made before showing, so that closing the window always
            // brings the framing manager back.
            InjectApplyButton();
            _window.Closed += OpeningConfigurationWindow_Closed;
            _framingApplyConfigurationManager.Hide(); //when modless
            return _runModeManager.ShowOpening(_window);
        }

        protected override void OnApply()
        {
            FrameInfoOpeningConfig config;
            try
            {
                // With a null opening configuration, Apply does nothing and the window stays
                // visible.
                config = _window.GetCurrentOpeningConfiguration();
                if (config != null)
                {
                    _window.Hide();

                    try
                    {
                        var executor = TaskExecutor.GetModellesFramingTaskExecutor("Ac.FramingTaskExecutor");
                        executor?.Invoke(
                        ()=>{
                            // The finally block below commits the transaction and shows the window
                            // even when a step throws. That exception then passes on to the
                            // executor.
                            GlobalTransaction.StartTransaction();
                            try
                            {

                            var filter = OpeningSelectionFilterFactory.GetSelectionFilter(_openingType, false);
                            // The user picks a single opening. If the pick gives no host or a
                            // blank opening id, nothing is changed and only the commit and the
                            // reshow run.
                            FramedHostObjectSelectionManager.GetSingleOpeningAndFrame(_uiDoc, filter, out var openingId, out var w, out _, false);

                            if (w != null && !string.IsNullOrWhiteSpace(openingId))
                            {
                                var currentFramingConfig = _framingApplyConfigurationManager.GetFramingConfig();

                                
                                var frame = w.Frames.FirstOrDefault(x =>
                                    x.CommonWallFrameInfo.InitialConfigurationName == currentFramingConfig.ConfigurationName); //try to find frame for current opening modification
                                
                                //try to frame openings
                                var service = new FilteredFramingService(_uiDoc, 
                                                                         currentFramingConfig, 
                                                                         ConfigurationPickMode.ByFramingConfig, 
                                                                         w, 
                                                                         ApplyFramingConfigurationSource.Opening);
                                // Only the picked host is reframed, using the framing window's
                                // current configuration, not the opening one.
                                service.FrameLayers(out var newFrames, new List<FramingHost> { w.FrameHost });
                                // The first newly made frame is used. When framing makes no frame,
                                // nothing further is applied.
                                frame = newFrames.FirstOrDefault(); //switch to manually made frame

                                if (frame != null)
                                {
                                    // The opening is looked up by id in the new frame. If it is
                                    // not found, no settings are applied and the updater does not
                                    // run.
                                    var fOpening = FrameOpeningUtils.FindOpening(frame, openingId);
                                    if (fOpening != null)
                                    {
                                        //persist
                                        _window.WPF.PersistOpeningFromModifyOpeningConfigs(_uiDoc.Document);
                                        // The order is: persist the window's opening edits to the
                                        // document, apply the defaults, then the settings, then
                                        // update the frame so that it reflects them.
                                        FrameOpeningSettingsApplier.ApplyDefault(fOpening,
                                                                                config,
                                                                                _uiDoc.Document,
                                                                                frame);

                                        var applyer = new OpeningSettingApplyer(_uiDoc.Document, frame);
                                        applyer.Apply(fOpening, config);

                                        // The updater is taken for this host and frame pair and
                                        // rebuilds the frame after the opening changes.
                                        var u = FramingUpdater.GetUpdaterForFrame(w.FrameHost, frame);
                                        u.Update(frame);
                                    }
                                }

                            }

                            }
                            finally
                            {
                                GlobalTransaction.CommitTransactionWallPlus();

                                _window.Show();
                            }
                        });
                    }
                    catch
                    {
                        
                    }
                }
            }
            catch
            {

            }

        }
        private void OpeningConfigurationWindow_Closed(object sender, EventArgs e)
        {
            if (sender is Window window)
            {
                // Unsubscribing here keeps a reused window from firing this handler more than
                // once.
                window.Closed -= OpeningConfigurationWindow_Closed;
            }

            _onClose?.Execute(_ct);
            // Going through Show again re-wires the framing window's Apply button and passes
            // through the single-window registry.
            _framingApplyConfigurationManager.Show(); //when modless
         }
    }
}
