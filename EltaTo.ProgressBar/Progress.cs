namespace EltaTo.ProgressBar
{
    /// <summary>
    /// The progress window shared by the commands of one process.
    /// </summary>
    public static class Progress
    {
        /// <summary>
        /// Whether the window offers a Cancel button to the user.
        /// </summary>
        private static bool cancelButtonVisible = true;

        public static void HideCancelButton()
        {
            cancelButtonVisible = false;
        }
    }
}
