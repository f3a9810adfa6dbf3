using System.Collections.Generic;
using System.Windows.Controls;

namespace EltaTo.Wpf.Extensions.Base
{
    /// <summary>
    /// Base of dialog view models that also keeps the validation errors the view reports and its
    /// busy state.
    /// </summary>
    public abstract class ViewModelBaseWithUIValidation : ViewModelBase
    {
        /// <summary>
        /// Validation errors currently shown in the view.
        /// </summary>
        protected readonly List<ValidationError> _uiErrors = new List<ValidationError>();

        private UiState _uiStatus = UiState.Normall;

        public UiState UiStatus
        {
            get => _uiStatus;
            set => SetProperty(ref _uiStatus, value);
        }
    }
}
