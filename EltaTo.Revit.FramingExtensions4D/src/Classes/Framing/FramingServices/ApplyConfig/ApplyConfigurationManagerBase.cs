/*
 * Opens the main configuration window through RunModeManager and connects its Apply button to the
 * virtual OnApply, which subclasses override to do the work. When Show finds that the window was
 * not already registered, it calls OnFirstTimeShowing. If the show result is also true, it sets
 * the global ModlessCommandState.Active flag, which the Closing handler clears again. Hide wraps
 * the window's Hide and ignores any exception.
 */
using System.ComponentModel;
using System.Windows;
using Autodesk.Revit.UI;
using EltaTo.Common.UI;
using EltaTo.Revit.FramingExtensions4D.Forms;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig
{
    public class ApplyConfigurationManagerBase
    {
        protected readonly MainWindow _window;
        protected readonly UIDocument _uiDoc;

        /// <summary>
        /// Each manager has its own RunModeManager. Its Show still goes through the static
        /// ModlessCommandState registry under one fixed key, so all managers share a single window
        /// slot.
        /// </summary>
        private readonly RunModeManager _runModeManager = new RunModeManager();
        

        public ApplyConfigurationManagerBase(MainWindow window, UIApplication uiApp)
        {
            _window = window;
            _uiDoc = uiApp.ActiveUIDocument;
            
        }
        /// <summary>
        /// In modeless mode the result is always true, so a fresh open always sets the Active flag
        /// and subscribes the Closing handler.
        /// </summary>
        public bool? Show()
        {
            InjectApplyButton();

            var result = _runModeManager.Show(_window, out var windowWasAlreadyOpened);
            // When an existing window was reactivated, the first-show hook and the Closing
            // subscription are skipped, so neither is registered twice.
            if (!windowWasAlreadyOpened)
            {
                OnFirstTimeShowing();

                if (result.HasValue && result.Value)
                {
                    ModlessCommandState.Active = true; //used for displaying Info Edit window as non Modal window
                    _window.Closing += WindowOnClosing;
                }
            }
            return result;
        }
        protected virtual void OnFirstTimeShowing()
        {

        }

        public void Hide()
        {
            try
            {
                _window.Hide();
            }
            catch
            {
            }
        }

        private void InjectApplyButton()
        {
            InjectApplyButton(_window);
        }

        /// <summary>
        /// Each call replaces the Click handler, so repeated Show calls make Apply fire OnApply
        /// once.
        /// </summary>
        private void InjectApplyButton(MainWindow window)
        {
            window.buttonApply.Visibility = Visibility.Visible;
            window.buttonApply.Click -= ButtonApplyOnClick;
            window.buttonApply.Click += ButtonApplyOnClick;
        }

        private void ButtonApplyOnClick(object sender, RoutedEventArgs e)
        {
            OnApply();
        }

        protected virtual void OnApply()
        {
        }

        private void WindowOnClosing(object sender, CancelEventArgs e)
        {
            // The handler removes itself, so each fresh open pairs one subscription with one reset
            // of Active.
            _window.Closing -= WindowOnClosing;
            ModlessCommandState.Active = false;
        }
    }
}
