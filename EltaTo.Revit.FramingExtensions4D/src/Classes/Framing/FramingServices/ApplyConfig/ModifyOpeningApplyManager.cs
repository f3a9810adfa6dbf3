/*
 * Edits an opening. It builds on the opening base class and runs a caller-supplied action when OK
 * or Apply is pressed. Show sets the global Active flag and wires Apply only when the join type is
 * Invalid. It subscribes to OK, clears Active when the window closes, and shows the window through
 * ShowOpening, which bypasses the single-window registry. Apply hides the window, runs the action
 * on the framing task executor, and shows the window again even if the action throws.
 */
using System;
using System.Windows;
using EltaTo.Common.Excecutors.AppDomainBasedStatic;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using EltaTo.Revit.FramingExtensions4D.Forms;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig
{
    public class ModifyOpeningApplyManager : OpeningApplyConfigurationManagerBase
    {
        private readonly Action _onOkAction;

        public ModifyOpeningApplyManager(MainWindow window, UIDocument uiDoc, OpeningOpeningJoinType openingToOpeningJoinType, WallOpeningType openingType, Action onOkAction) : base(window, uiDoc, openingToOpeningJoinType, openingType)
        {
            _onOkAction = onOkAction;
        }

        /// <summary>
        /// Each call adds another OK handler, another Closing lambda and, through the base class,
        /// another Apply handler, so it is meant to be called once per window.
        /// </summary>
        public bool? Show()
        {
            // Active is set before the window is shown, whatever the show result is.
            ModlessCommandState.Active = true; //used for displaying Info Edit window as non Modal window
            InjectApplyButton();

            _window.buttonOk.Click += ButtonOkOnClick;

            _window.Closing += (sender, args) =>
            {
                ModlessCommandState.Active = false;
            };

            return _runModeManager.ShowOpening(_window);
        }
        
        /// <summary>
        /// OK leaves the window's visibility alone and swallows failures of the action.
        /// </summary>
        private void ButtonOkOnClick(object sender, RoutedEventArgs e)
        {
            var executor = TaskExecutor.GetModellesFramingTaskExecutor("Ac.FramingTaskExecutor");
            executor?.Invoke(() =>
            {
                try
                {
                    _onOkAction?.Invoke();

                }
                catch
                {
                }
            });
        }

        protected override void OnApply()
        {
            try
            {
                _window?.Hide();
                try
                {
                    var executor = TaskExecutor.GetModellesFramingTaskExecutor("Ac.FramingTaskExecutor");

                    executor?.Invoke(
                        () =>
                        {
                            try
                            {
                                _onOkAction?.Invoke();

                            }
                            catch
                            {
                            }
                            // Runs after the try/catch, so the window is shown again even when the
                            // action throws.
                            _window.Show();
                        });
                }
                catch
                {
                }
            }
            catch
            {
            }
        }
    }
}
