/*
 * Opens the async main window for a menu view model as a modeless window owned by Revit. The
 * collapsible form keeps its position, size and expanded state in an XML file named after the
 * title. The plain form is bound to automatic window settings. One AsyncExecutor, made in the
 * constructor, is reused by Start and Refresh for each new view model. Start must run before
 * Refresh, Close or GetView, since they use the window it creates, and closing the window saves
 * the collapsible state and disposes the menu view model.
 */
using EltaTo.Common.UI;
using EltaTo.Common.UI.WindowRestore;
using EltaTo.Revit.FramingDimensioning.Common.Executors;
using EltaTo.Revit.FramingDimensioning.Plugin.Providers;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View.SmartDetailsErrorLogItem;
using System;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Interop;
using Point = System.Windows.Point;
using UIApplication = Autodesk.Revit.UI.UIApplication;

namespace EltaTo.Revit.FramingDimensioning.Plugin.Starts
{
    public class OpenAsyncCollapsableSubView
    {
        private Window _view;
        private AsyncMainViewModel _viewModel;
        private IMovableMenuViewMainVM _vm;
        private AsyncExecutor _executor;

        public OpenAsyncCollapsableSubView(UIApplication uiApp, IMovableMenuViewMainVM vm = null)
        {
            if (vm != null) _vm = vm;
            _executor = new AsyncExecutor(uiApp);
        }

        /// <summary>
        /// Rebuilds the view model from fresh task actions on the same executor and attaches it to
        /// the open window.
        /// </summary>
        public void Refresh()
        {
            var taskActionsProvider = new TaskActionsProvider(_vm.CreateTaskActions());
            _viewModel = new AsyncMainViewModel(_executor, taskActionsProvider);
            // Clearing DataContext first makes the window drop its bindings to the old view model
            // before binding to the new one.
            _view.DataContext = null;
            _view.DataContext = _viewModel;
        }

        public Autodesk.Revit.UI.Result Start(UIApplication uiApp, IMovableMenuViewMainVM vm = null, bool collapsableView = true, double minWidth = 0)
        {
            // A null argument keeps the vm given to the constructor, and Start then calls into
            // it, so a non-null vm must be passed to one of the two.
            if (vm != null) this._vm = vm;
            // The parameter is pointed at the stored vm so the file name below and the Closed
            // handler use the instance actually in use.
            vm = this._vm;

            var taskActionsProvider = new TaskActionsProvider(this._vm.CreateTaskActions());
            _viewModel = new AsyncMainViewModel(_executor, taskActionsProvider);

            if (collapsableView)
            {
                _view = new CollapsableAsyncMainView(_viewModel, _vm.Title);

                // Characters invalid in file names are stripped from the title. For example, the
                // title "A/B" gives "AB.xml", and a null title gives ".xml".
                var filename = vm.Title == null ? "" : String.Concat(vm.Title.Split(Path.GetInvalidFileNameChars()));
                var windowSettingsPath = filename + ".xml";

                // Saved settings are applied in SourceInitialized, when the window handle that
                // WindowRelocate needs exists but before the window is shown.
                _view.SourceInitialized += (o, e) =>
                {
                    var data = ConfigurableWindowSettings.Get(windowSettingsPath);

                    if (data != null)
                    {
                        var virtualScreenwidth = SystemParameters.VirtualScreenWidth;
                        var virtualScreenHeight = SystemParameters.VirtualScreenHeight;

                        // A saved position beyond the virtual screen's width or height is ignored.
                        // With one screen (virtual size equals primary size), negative coordinates
                        // are rejected too. With several screens they can be valid for a monitor
                        // left of or above the primary.
                        if (data.WindowLocation.X > virtualScreenwidth || data.WindowLocation.Y > virtualScreenHeight)
                            return;
                        if (virtualScreenwidth == SystemParameters.PrimaryScreenWidth && virtualScreenHeight == SystemParameters.PrimaryScreenHeight)
                            if (data.WindowLocation.X < 0 || data.WindowLocation.Y < 0)
                                return;

                        _view.Left = data.WindowLocation.X;
                        _view.Top = data.WindowLocation.Y;

                        if (!data.IsExpanded)
                            ((CollapsableAsyncMainView)_view).SetStartAsCollapsed();

                        // The location is replaced by what WindowRelocate.GetPlace reports for the
                        // handle. The window is then moved there with the saved width and height,
                        // each floored to whole pixels.
                        data.WindowLocation = new Point(WindowRelocate.GetPlace(new WindowInteropHelper(_view).Handle).X,
                            WindowRelocate.GetPlace(new WindowInteropHelper(_view).Handle).Y);
                        WindowRelocate.Relocate(new WindowInteropHelper(_view).Handle,
                            new Rectangle(
                            (int)Math.Floor(data.WindowLocation.X),
                            (int)Math.Floor(data.WindowLocation.Y),
                            (int)Math.Floor(data.WindowSize.Width),
                            (int)Math.Floor(data.WindowSize.Height)
                            ));
                    }
                    else
                    {
                        if (_view.Left < 0)
                        {
                            double secondScreenLeft = SystemParameters.VirtualScreenWidth - SystemParameters.PrimaryScreenWidth;
                            _view.Left = -secondScreenLeft + ConfigurabelWindowSettingsAutomatic.DefaultWindowDistanceFromLeft; //this sets the windows to the left corner of the screen when the window was hide behind the screen (dual screen)
                        }

                        // Without saved settings, Top is reset to the default distance in every
                        // case.
                        _view.Top = ConfigurabelWindowSettingsAutomatic.DefaultWindowDistanceFromTop;
                    }
                };
            }
            else
            {
                // The plain view gets MinWidth only for a positive minWidth. It gets window
                // settings only for a non-blank title, so an untitled window keeps none.
                _view = new AsyncMainView(_viewModel);

                if (minWidth > 0)
                    _view.MinWidth = minWidth;

                if (!String.IsNullOrWhiteSpace(_vm.Title))
                {
                    var filename = String.Concat(vm.Title.Split(Path.GetInvalidFileNameChars()));
                    ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(_view, filename + ".xml", openForDesigntime: false, initializeViewFromGlobalSettings: true);
                }
            }

            if (!String.IsNullOrWhiteSpace(_vm.Title))
            {
                _view.Title = _vm.Title;
            }

            // The handler receives the vm captured here, which ViewClosed saves settings for and
            // disposes.
            _view.Closed += (sender, e) => ViewClosed(sender, e, vm);

            // The owner is set before Show so the modeless window stays tied to the Revit main
            // window.
            RevitOwnerWindowHandler.SetOwner(_view);
            _view.Show();

            return Autodesk.Revit.UI.Result.Succeeded;
        }
        public void Close()
        {
            _view.Close();
        }
        public Window GetView()
        {
            return this._view;
        }
        /// <summary>
        /// Only the collapsible view writes settings here, using the same file name rule as Start,
        /// so the next Start reads what was saved. IsExpanded is the inverse of IsCollapsed, and
        /// the vm is disposed in either view mode.
        /// </summary>
        private void ViewClosed(object sender, EventArgs e, IMovableMenuViewMainVM vm)
        {
            if (vm != null)
            {
                if (_view is CollapsableAsyncMainView collapsableAsyncMainView)
                {
                    var uiDto = new ConfigurableWindowSettings();
                    uiDto.WindowLocation = new Point(_view.Left, _view.Top);
                    uiDto.IsExpanded = !collapsableAsyncMainView.IsCollapsed();
                    var filename = vm.Title == null ? "" : String.Concat(vm.Title.Split(Path.GetInvalidFileNameChars()));
                    uiDto.Pesisit(filename + ".xml");
                }

                vm.Dispose();
            }
        }
    }

}
