namespace EltaTo.ProgressBar
{
    /// <summary>
    /// The progress window shared by the commands of one process. No window is drawn here: it
    /// keeps whether it is up, its caption, status and comment lines, its steps and whether the
    /// user stopped the work with its Cancel button.
    /// </summary>
    public static class Progress
    {
        /// <summary>
        /// Whether the window is up: callers hide it around their own dialogs and show it again.
        /// </summary>
        public static bool IsShown { get; private set; }

        /// <summary>
        /// Set when the user stopped the work; the steps of a long command stop at the next check.
        /// A new progress clears it.
        /// </summary>
        public static bool WasTerminatedByUser { get; set; }

        public static bool IsCancelButtonShown { get; private set; }

        public static string Caption { get; private set; } = string.Empty;

        public static string Status { get; private set; } = string.Empty;

        public static string Comment { get; private set; } = string.Empty;

        public static int StepCount { get; private set; }

        public static int CurrentStep { get; private set; }

        public static void HideCancelButton()
        {
            IsCancelButtonShown = false;
        }

        public static void ShowCancelButton()
        {
            IsCancelButtonShown = true;
        }

        public static void Hide()
        {
            IsShown = false;
        }

        /// <summary>
        /// Hides the window; closing ends the progress, while a plain hide (false) is shown again
        /// by the caller. No window is kept here, so both only hide.
        /// </summary>
        public static void Hide(bool close)
        {
            Hide();
        }

        public static void Show()
        {
            Show(true);
        }

        /// <summary>
        /// Shows the window. A new progress (startNew) clears the user's stop and the lines of
        /// the one before; a window shown again after a dialog keeps them.
        /// </summary>
        public static void Show(bool startNew, bool showCancelButton = true)
        {
            if (startNew)
            {
                WasTerminatedByUser = false;
                Status = string.Empty;
                Comment = string.Empty;
                StepCount = 0;
                CurrentStep = 0;
            }

            IsCancelButtonShown = showCancelButton;
            IsShown = true;
        }

        public static void Show(string caption, bool startNew = true, bool showCancelButton = true)
        {
            Show(startNew, showCancelButton);
            Caption = caption ?? string.Empty;
        }

        public static void SetStatus(string status)
        {
            Status = status ?? string.Empty;
        }

        public static void SetComment(string comment)
        {
            Comment = comment ?? string.Empty;
        }

        /// <summary>
        /// Starts counting the given number of steps.
        /// </summary>
        public static void ProgressInit(int stepCount)
        {
            StepCount = stepCount;
            CurrentStep = 0;
        }

        public static void ProgressNext()
        {
            if (CurrentStep < StepCount)
            {
                CurrentStep++;
            }
        }
    }
}
