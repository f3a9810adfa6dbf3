/*
 * Contract for a view model that lists configurations of type T and holds the current one. It
 * loads the list asynchronously, offers OK and Close commands with CanClose and CloseView, and
 * raises a Close event carrying a bool. WorkMode picks disabled, select with OK or Cancel, or
 * select and persist.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels
{
    public interface IConfigurationSelectionViewModel<T>
    {
        WorkMode Mode { get; set; }
        event Action<bool> Close;
        List<T> AvailableConfigurations { get; set; }
        T CurrentConfig { get; set; }
        RelayCommandWithRS OkCommand { get; }
        RelayCommandWithRS CloseCommand { get; }


        void ViewLoaded();
        Task LoadConfigurations();
        bool CanClose(object parameter);
        void CloseView(bool result);
    }
    public enum WorkMode
    {
        Disabled,
        SelectOkCancel,
        SelectAndPersist
    }
}
