using System.Windows;
using EltaTo.Utilities.AppDomainUtils;

namespace EltaTo.Common.UI
{
    public static class ConfigurabelWindowSettingsAutomatic
    {
        /// <summary>
        /// Where a window with no saved place opens: its distance from the screen's left and top
        /// edges.
        /// </summary>
        public const double DefaultWindowDistanceFromLeft = 50;

        public const double DefaultWindowDistanceFromTop = 50;

        /// <summary>
        /// Keeps the window's size and place in the settings file: they are restored from it when
        /// initializeViewFromGlobalSettings is set (as it is by default), and written back when the
        /// window closes.
        /// </summary>
        public static void BindWindowSettingsToFile(this Window window, string fileName, bool openForDesigntime = false, bool initializeViewFromGlobalSettings = true)
        {
            if (initializeViewFromGlobalSettings &&
                ApplicationData.DeserializeXml(typeof(WindowSettings), fileName, true) is WindowSettings settings &&
                settings.Width > 0 && settings.Height > 0)
            {
                window.WindowStartupLocation = WindowStartupLocation.Manual;
                window.Left = settings.Left;
                window.Top = settings.Top;
                window.Width = settings.Width;
                window.Height = settings.Height;
            }

            window.Closing += (sender, args) =>
            {
                try
                {
                    ApplicationData.SerializeXml(new WindowSettings
                    {
                        Left = window.Left,
                        Top = window.Top,
                        Width = window.ActualWidth,
                        Height = window.ActualHeight
                    }, fileName);
                }
                catch
                {
                }
            };
        }
    }
}
