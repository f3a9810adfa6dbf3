namespace EltaTo.Revit.Extentions.Utilities
{
    /// <summary>
    /// The progress shown while a long command runs: a status line, a comment, a counter or a
    /// percentage. Nothing is reported while it is hidden; callers ask IsShown first.
    /// </summary>
    public static class ProgressUtilities
    {
        private static bool _shown;

        public static string Status { get; private set; } = "";

        public static string Comment { get; private set; } = "";

        public static string Percentage { get; private set; } = "";

        public static int Counter { get; private set; }

        public static int CounterMax { get; private set; }

        /// <summary>Whether the counter runs without a known end (marquee).</summary>
        public static bool Marquee { get; private set; }

        public static bool IsShown()
        {
            return _shown;
        }

        public static void Show(string status)
        {
            _shown = true;
            Status = status ?? "";
            Comment = "";
            Percentage = "";
            Counter = 0;
            CounterMax = 0;
            Marquee = false;
        }

        /// <summary>Hides the progress; with force it is hidden even when nothing was shown.</summary>
        public static void Hide(bool force = false)
        {
            if (_shown || force)
            {
                _shown = false;
                Status = "";
                Comment = "";
                Percentage = "";
                Counter = 0;
                CounterMax = 0;
                Marquee = false;
            }
        }

        public static void SetStatus(string status)
        {
            if (_shown)
                Status = status ?? "";
        }

        public static void SetComment(string comment, bool refresh)
        {
            if (_shown)
                Comment = comment ?? "";
        }

        public static void SetPercentage(string percentage)
        {
            if (_shown)
                Percentage = percentage ?? "";
        }

        public static void SetPercentage(int progress, int progressMax)
        {
            if (_shown)
                Percentage = progressMax > 0 ? $"{progress * 100 / progressMax} %" : "";
        }

        public static void InitCounter(int max, bool refresh)
        {
            if (_shown)
            {
                Counter = 0;
                CounterMax = max;
                Marquee = false;
            }
        }

        public static void IncrementProgressCounter(bool refresh)
        {
            if (_shown)
                Counter++;
        }

        public static void ProgressMargue()
        {
            if (_shown)
                Marquee = true;
        }
    }
}
