namespace EltaTo.ProgressBar
{
    /// <summary>
    /// The progress window shared by the commands of one process. No window is drawn here, so
    /// hiding or showing it or its Cancel button does nothing.
    /// </summary>
    public static class Progress
    {
        public static void HideCancelButton()
        {
        }

        public static void Hide()
        {
        }

        public static void Show()
        {
        }
    }
}
