namespace EltaTo.Utilities
{
    /// <summary>
    /// The progress form that runs in its own thread while a long task works. No progress window is
    /// drawn here, so the status is taken and not kept.
    /// </summary>
    public static class FormProgressThread
    {
        public static void ProgressStatus(string status)
        {
        }

        /// <summary>
        /// Closes the progress form.
        /// </summary>
        public static void Finish()
        {
        }
    }
}
