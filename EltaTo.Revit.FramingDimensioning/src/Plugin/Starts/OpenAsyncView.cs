/*
 * Opens the async main window once per instance. Start builds the view model through
 * AsyncMainViewModelProvider and shows a modeless window owned by Revit. It returns Cancelled
 * while a window is open or after the menu view model has been released, and closing the window
 * disposes that view model.
 */
using System;
using System.Windows;
using Autodesk.Revit.UI;
using EltaTo.Common.UI;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using EltaTo.Revit.FramingExtensions4D.UI;
using EltaTo.Revit.FramingDimensioning.Plugin.Providers;

namespace EltaTo.Revit.FramingDimensioning.Plugin.Starts
{
    public class OpenAsyncView : ICommandStart
    {
        private AsyncMainView _view;
        private AsyncMainViewModel _viewModel;
        private IMovableMenuViewMainVM _vm;

        public OpenAsyncView(IMovableMenuViewMainVM vm)
        {
            if (vm is SmartDimensionsAsyncMainViewVM && _vm != null && !SmartDimensionsAsyncMainViewVM.Disposed)
                return;

            _vm = vm;
        }

        public Result Start(UIApplication uiApp)
        {
            IValueProvider<UIApplication, AsyncMainViewModel> asyncModelProvider = new AsyncMainViewModelProvider(_vm);

            // The guard runs after the provider is made but before Provide, so a missing vm or an
            // open window changes nothing.
            if (_view != null || _vm == null)
                return Result.Cancelled;

            // Provide also sets the UI language; it cannot return null here because _vm is
            // non-null past the guard.
            _viewModel = asyncModelProvider.Provide(uiApp);
            _view = new AsyncMainView(_viewModel);

            if (!String.IsNullOrWhiteSpace(_vm.Title))
            {
                _view.Title = _vm.Title;
            }

            _view.Closed += ViewClosed;

            var modelessWindowDocumentChangingHelper = new ModlessWindowDocumentChangingHelper(_view, uiApp);
            RevitOwnerWindowHandler.SetOwner(_view);
            _view.Show();

            return Result.Succeeded;
        }

        private void ViewClosed(object sender, EventArgs e)
        {
            // Clearing _view and releasing _vm on close makes a later Start on this instance return Cancelled.
            _view.Closed -= ViewClosed;
            _view = null;
            if (_vm != null)
            {
                _vm.Dispose();
                _vm = null;
            }
        }
    }
}
