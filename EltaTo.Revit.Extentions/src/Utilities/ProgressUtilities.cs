namespace EltaTo.Revit.Extentions.Utilities
{
    /// <summary>
    /// The progress shown while a long command runs: a status line, a comment, a counter or a
    /// percentage. Callers ask IsShown first. No progress window is drawn here, so the texts and the
    /// counter are taken and not kept.
    /// </summary>
    public static class ProgressUtilities
    {
        private static bool _shown;

        public static bool IsShown()
        {
            return _shown;
        }

        public static void Show(string status)
        {
            _shown = true;
        }

        /// <summary>
        /// Shows the progress under a caption; the flags say whether it can be cancelled and
        /// whether it runs without a counter.
        /// </summary>
        public static void ShowProgress(string caption, bool cancellable, bool marquee)
        {
            Show(caption);
        }

        /// <summary>Hides the progress; with force it is hidden even when nothing was shown.</summary>
        public static void Hide(bool force = false)
        {
            _shown = false;
        }

        public static void SetStatus(string status)
        {
        }

        public static void SetComment(string comment, bool refresh = false)
        {
        }

        public static void SetPercentage(string percentage)
        {
        }

        public static void SetPercentage(int progress, int progressMax)
        {
        }

        public static void InitCounter(int max, bool refresh)
        {
        }

        public static void IncrementProgressCounter(bool refresh)
        {
        }

        public static void ProgressMargue()
        {
        }
    }
}
