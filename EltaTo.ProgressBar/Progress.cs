namespace EltaTo.ProgressBar
{
    /// <summary>
    /// The progress window shared by the commands of one process. No window is drawn here:
    /// showing and hiding it only keep whether it is up, and its Cancel button does nothing.
    /// </summary>
    public static class Progress
    {
        /// <summary>
        /// Whether the window is up: callers hide it around their own dialogs and show it again.
        /// </summary>
        public static bool IsShown { get; private set; }

        public static void HideCancelButton()
        {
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
            IsShown = true;
        }
    }
}
