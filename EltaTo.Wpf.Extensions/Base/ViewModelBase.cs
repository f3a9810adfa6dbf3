using System;
using System.Windows;

namespace EltaTo.Wpf.Extensions.Base
{
    /// <summary>
    /// Base of dialog view models: keeps the result the dialog was left with and asks the view to
    /// close.
    /// </summary>
    public abstract class ViewModelBase : BindableBase
    {
        /// <summary>
        /// Cancel until a command sets another result.
        /// </summary>
        public ViewModelResult VmResult { get; set; } = ViewModelResult.Cancel;

        // Kept as object so that the view model itself loads where no WPF window type is at hand.
        private object _parentUIWindow;

        /// <summary>
        /// The window that shows this view model, once it has loaded.
        /// </summary>
        public Window ParentUIWindow
        {
            get => (Window)_parentUIWindow;
            set => _parentUIWindow = value;
        }

        /// <summary>
        /// Raised when the view should close; the argument is the dialog result.
        /// </summary>
        public event Action<bool> Close;

        /// <summary>
        /// Called by the view once it has loaded.
        /// </summary>
        public virtual void ViewLoaded()
        {
        }

        /// <summary>
        /// Asked by the view before it closes on its own; a view model that must keep the view open
        /// answers false.
        /// </summary>
        public virtual bool CanClose(object parameter)
        {
            return true;
        }

        public void CloseView(bool result)
        {
            Close?.Invoke(result);
        }
    }
}
