using System.Windows;

namespace EltaTo.DataAnalytics.GoogleAnalytics
{
    /// <summary>
    /// Reports the use of a window: its opening, and its closing when asked for.
    /// </summary>
    public static class Ga4TrackerHelper
    {
        public static void AttachGATrakcingToWindow(this Window window, bool trackClosing = true)
        {
            var name = window.GetType().Name;
            window.Loaded += (sender, args) => Ga4Helper.SendSuccessEventToGa(name, "Opened");
            if (trackClosing)
            {
                window.Closed += (sender, args) => Ga4Helper.SendSuccessEventToGa(name, "Closed");
            }
        }
    }
}
