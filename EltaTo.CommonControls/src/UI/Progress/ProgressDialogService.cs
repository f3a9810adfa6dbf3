/*
 * Works as a progress model with no view of its own. Every public call updates its fields and then
 * raises Report with a ProgressReportType and an optional value, which a listening dialog turns
 * into UI changes. All Show overloads end in ShowCore, which marks the service shown, sets the
 * parent UI state to Busy and raises Show; Hide reverses this with Normall. Cancellation is only a
 * flag: Cancel sets it and WasTerminatedByUser reads it, so running work must poll it, and Reset
 * clears it.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.CommonControls.UI.Progress
{
    /// <summary>
    /// Keeps the state of a progress dialog (shown, title, status, comment, value out of maximum,
    /// cancelled) and reports every operation through Report, so the view listening there can draw
    /// it. While shown, the parent's UI state is Busy.
    /// </summary>
    public class ProgressDialogService : IProgressReportService
    {
        private IUiState _parentUiState;
        private bool _shown;
        private bool _terminatedByUser;

        /// <summary>
        /// A settable delegate property rather than an event, so assigning it replaces every
        /// listener. With no listener, calls only update the state.
        /// </summary>
        public EventHandler<ProgressReportingArgs> Report { get; set; }

        public string Title { get; private set; } = string.Empty;
        public string Status { get; private set; } = string.Empty;
        public string Comment { get; private set; } = string.Empty;
        public int Maximum { get; private set; }
        public int Value { get; private set; }

        public IProgressReportService SetParentsUiState(IUiState iUiState)
        {
            _parentUiState = iUiState;
            return this;
        }

        public bool IsShown() => _shown;

        public void BringToFront()
        {
            // Only raises Show again; the shown flag and the parent UI state stay as they are.
            if (_shown)
                Raise(ProgressReportType.Show);
        }

        public bool WasTerminatedByUser() => _terminatedByUser;

        public void Show(string title = "", string comment = "")
        {
            SetTitle(title);
            SetComment(comment);
            ShowCore();
        }

        /// <summary>
        /// The window handle is ignored; this overload behaves exactly like Show(reset).
        /// </summary>
        public void Show(bool reset, IWin32Window parentWindowHandl) => Show(reset);

        public void Show(bool reset)
        {
            // Reset raises no report, so listeners are not told that the title, status, comment
            // and values were cleared.
            if (reset)
                Reset();
            ShowCore();
        }

        public void Show(string title, bool reset, IWin32Window parentWindowHandl) => Show(title, reset);

        public void Show(string title, bool reset)
        {
            if (reset)
                Reset();
            // The title is set after Reset, which would otherwise wipe it.
            SetTitle(title);
            ShowCore();
        }

        private void ShowCore()
        {
            _shown = true;
            if (_parentUiState != null)
                _parentUiState.UiStatus = UiState.Busy;
            Raise(ProgressReportType.Show);
        }

        public void Hide() => Hide(false);

        public void Hide(bool destroy)
        {
            _shown = false;
            if (_parentUiState != null)
                _parentUiState.UiStatus = UiState.Normall;
            // The destroy flag is sent as the report's value.
            Raise(ProgressReportType.Hide, destroy);
        }

        public void ProgressMarque() => Raise(ProgressReportType.SetMarque);

        public void ShowCancelButton()
        {
            Raise(ProgressReportType.ShowCancelButton);
        }

        public void HideCancelButton()
        {
            Raise(ProgressReportType.HideCancelButton);
        }

        public void SetTitle(string title)
        {
            Title = title ?? string.Empty;
            Raise(ProgressReportType.SetTitle, Title);
        }

        public void SetStatus(string status)
        {
            Status = status ?? string.Empty;
            Raise(ProgressReportType.SetStatus, Status);
        }

        public void SetComment(string comment)
        {
            Comment = comment ?? string.Empty;
            Raise(ProgressReportType.SetComment, Comment);
        }

        public void ProgressInit(int maximum)
        {
            Maximum = maximum;
            Value = 0;
            Raise(ProgressReportType.InitMaxValue, maximum);
        }

        public void ProgressValue(int value)
        {
            // The value is clamped into the range 0 to Maximum. With Maximum 10, ProgressValue(12)
            // stores 10 and ProgressValue(-3) stores 0. Before ProgressInit, Maximum is 0, so
            // every value becomes 0.
            Value = Math.Max(0, Math.Min(value, Maximum));
            Raise(ProgressReportType.IncreaseValue, Value);
        }

        /// <summary>
        /// Stops at Maximum because ProgressValue clamps; calls past the end keep reporting
        /// Maximum.
        /// </summary>
        public void ProgressNext() => ProgressValue(Value + 1);

        public void SetPercentage(int current, int total)
        {
            // A total of 0 reports 0 instead of dividing by zero. For 1 of 3 the percentage is
            // 33.333…, formatted as "33.3%"; the invariant culture always uses a dot as the
            // decimal point.
            var percentage = total == 0 ? 0 : current * 100.0 / total;
            SetPercentage(percentage.ToString("0.#", CultureInfo.InvariantCulture) + "%");
        }

        public void SetPercentage(string progress) => Raise(ProgressReportType.SetPercentageValue, progress);

        /// <summary>
        /// What the dialog's Cancel button calls; the running work sees it through
        /// WasTerminatedByUser.
        /// </summary>
        public void Cancel()
        {
            _terminatedByUser = true;
        }

        public void Reset()
        {
            _terminatedByUser = false;
            Title = Status = Comment = string.Empty;
            Maximum = Value = 0;
        }

        public void Dispose()
        {
            // Hides with destroy set to true, and only when shown; disposing a hidden service
            // raises nothing.
            if (_shown)
                Hide(true);
        }

        private void Raise(ProgressReportType type, object value = null)
        {
            Report?.Invoke(this, new ProgressReportingArgs(type, value));
        }
    }
}
