/*
 * Builds an AsyncMainViewModel for either kind of Revit application object by wrapping it in an
 * AsyncExecutor and pairing that executor with task actions from the menu view model given at
 * construction. Both Provide overloads go through one shared helper, so the language setup and the
 * null check apply to each.
 */
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Revit.FramingDimensioning.Common.Executors;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using System.Windows;
using Autodesk.Revit.UI;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Common.ValueProviders.Implementations;
using Ac.Mui;

namespace EltaTo.Revit.FramingDimensioning.Plugin.Providers
{
    public class AsyncMainViewModelProvider : IValueProvider<UIApplication, AsyncMainViewModel>, IValueProvider<UIControlledApplication, AsyncMainViewModel>
    {
        private IMovableMenuViewMainVM _vm;

        public AsyncMainViewModelProvider(IMovableMenuViewMainVM vm)
        {
            _vm = vm;
        }

        public AsyncMainViewModel Provide(UIControlledApplication uiContrApp)
        {
            var executor = new AsyncExecutor(uiContrApp);
            return ProvideViewModel(executor);
        }

        public AsyncMainViewModel Provide(UIApplication uiApp)
        {
            var executor = new AsyncExecutor(uiApp);
            return ProvideViewModel(executor);
        }

        private AsyncMainViewModel ProvideViewModel(IExecutor executor)
        {
            // The UI language is set before the null check, so it changes even when no view model
            // is returned.
            Localization.Language = ConfigAppDomain.GetDesiredLanguage(CurrentPackage.InstalledPackage.Language);

            // With no menu view model there are no task actions to build, so callers get null.
            if (_vm == null)
                return null;

            var taskActionsProvider = new TaskActionsProvider(_vm.CreateTaskActions());
            return new AsyncMainViewModel(executor, taskActionsProvider);
        }
    }
}
