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
        /// Messages of the validation errors currently shown in the view, by property path.
        /// </summary>
        protected readonly Dictionary<string, string> _uiErrors = new Dictionary<string, string>();

        protected Dictionary<string, string> UiErrors => _uiErrors;

        private UiState _uiStatus = UiState.Normall;

        public UiState UiStatus
        {
            get => _uiStatus;
            set => SetProperty(ref _uiStatus, value);
        }

        private bool _hasErrors;

        /// <summary>
        /// The view shows at least one validation error.
        /// </summary>
        public bool HasErrors
        {
            get => _hasErrors;
            set => SetProperty(ref _hasErrors, value);
        }

        /// <summary>
        /// Records the error shown for the property, replacing an earlier one.
        /// </summary>
        public virtual void AddUIValidationError(string propertyPath, string errorContent)
        {
            _uiErrors[propertyPath] = errorContent;
        }

        public virtual void RemoveUIValidationError(string propertyPath)
        {
            _uiErrors.Remove(propertyPath);
        }
    }
}
