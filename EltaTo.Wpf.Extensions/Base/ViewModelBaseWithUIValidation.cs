using System;
using System.Collections.Generic;

namespace EltaTo.Wpf.Extensions.Base
{
    /// <summary>
    /// Base of dialog view models: keeps the validation errors the view reports, its busy state, and
    /// asks the view to close with a result.
    /// </summary>
    public abstract class ViewModelBaseWithUIValidation : BindableBase
    {
        /// <summary>
        /// Messages of the validation errors currently shown in the view.
        /// </summary>
        protected readonly List<string> _uiErrors = new List<string>();

        private UiState _uiStatus = UiState.Normall;

        public UiState UiStatus
        {
            get => _uiStatus;
            set => SetProperty(ref _uiStatus, value);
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

        protected void CloseView(bool result)
        {
            Close?.Invoke(result);
        }
    }
}
