using System.Collections.Generic;

namespace EltaTo.Wpf.Extensions.Base
{
    /// <summary>
    /// Base of dialog view models that also keeps the validation errors the view reports and its
    /// busy state.
    /// </summary>
    public abstract class ViewModelBaseWithUIValidation : ViewModelBase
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
    }
}
