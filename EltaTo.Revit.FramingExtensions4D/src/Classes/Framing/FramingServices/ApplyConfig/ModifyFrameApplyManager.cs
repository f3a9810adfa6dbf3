using System.Windows;
using EltaTo.Common.Excecutors.AppDomainBasedStatic;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Forms;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig
{
    /// <summary>
    /// Edits an existing frame. Both OK and Apply rerun the FramingUpdater on the stored frame
    /// through the framing task executor. Apply first writes the WPF model to the document and
    /// hides the window. After the update it refreshes the window's default frame info from the
    /// frame, and it shows the window again even when the update throws. The constructor flags the
    /// updater as an apply-manager updater and subscribes to OK.
    /// </summary>
    public class ModifyFrameApplyManager : ApplyConfigurationManager
    {
        private readonly FramingUpdater _framingUpdater;
        private readonly TotalFrame _frame;
        
        public ModifyFrameApplyManager(MainWindow window, UIApplication uiApp, FramingUpdater framingUpdater, TotalFrame frame) : base(window, uiApp)
        {
            _frame = frame;
            _framingUpdater = framingUpdater;
            _framingUpdater.IsApplyManagerUpdater = true;
            // This OK handler is added once for each manager built on the window, and it is never
            // removed here.
            window.buttonOk.Click += ButtonOkOnClick;
        }

        private void ButtonOkOnClick(object sender, RoutedEventArgs e)
        {
            // OK neither hides nor reshows the window, and any failure in Update is swallowed
            // inside the executor call.
            var executor = TaskExecutor.GetModellesFramingTaskExecutor("Ac.FramingTaskExecutor");
            executor?.Invoke(() =>
            {
                try
                {
                    _framingUpdater.Update(_frame);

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
                _window?.WPF?.UpdateModel(_uiDoc.Document);
                _window?.Hide();
                try
                {
                    var executor = TaskExecutor.GetModellesFramingTaskExecutor("Ac.FramingTaskExecutor");

                    executor?.Invoke(
                        () =>
                        {
                            // Because there is no catch here, an exception from Update skips
                            // SetDefaultFrameInfo and passes on to the executor. The finally block
                            // still reshows the window.
                            try
                            {
                                _framingUpdater.Update(_frame);
                                _window.WPF.SetDefaultFrameInfo(_frame);
                            }
                            finally
                            {
                                _window.Show();
                            }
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
