/*
 * Edits a frame end through a caller-supplied action. OK runs the action on the framing task
 * executor. Apply hides the window, runs the same action and then shows the window again. Unlike
 * the base Apply, it does not read a configuration or write the WPF model. Exceptions from the
 * action are swallowed in both paths.
 */
using System;
using System.Windows;
using EltaTo.Common.Excecutors.AppDomainBasedStatic;
using EltaTo.Revit.FramingExtensions4D.Forms;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig
{
    public class ModifyFrameEndApplyManager : ApplyConfigurationManager
    {
        /// <summary>
        /// May be null; both buttons then run nothing but still go through the executor.
        /// </summary>
        private readonly Action _onOkAction;
        
        public ModifyFrameEndApplyManager(MainWindow window, UIApplication uiApp, Action onOkAction) : base(window, uiApp)
        {
            _onOkAction = onOkAction;
            // Subscribed once for each constructed manager and never removed here.
            window.buttonOk.Click += ButtonOkOnClick;
        }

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
                            // Placed after the try/catch, so the window comes back even when the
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
