/*
 * Keeps a window's location, size and expanded flag as XML in application data and restores them
 * onto a WPF window. Get loads a stored copy or returns null, Pesisit saves the current values,
 * and ApplySettings sets size and position; each swallows its own errors.
 */
using EltaTo.Utilities;
using System.Windows;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View.SmartDetailsErrorLogItem
{
    public class ConfigurableWindowSettings
    {

        public ConfigurableWindowSettings()
        {
        }

        public Point WindowLocation { get; set; }
        public Size WindowSize { get; set; }
        /// <summary>
        /// Stored and loaded with the rest, but ApplySettings does not use it.
        /// </summary>
        public bool IsExpanded { get; set; }

        public void ApplySettings(Window window)
        {
            try
            {
                // Nothing is applied unless a non-empty size was stored, so the position is never
                // restored without a size.
                if (WindowSize != null && !WindowSize.IsEmpty)
                {
                    window.Width = WindowSize.Width;
                    window.Height = WindowSize.Height;

                    // The stored location is used only while the window would still overlap the
                    // virtual screen: with width 800, X of -700 is kept, but X of -900 centers the
                    // window.
                    if (WindowLocation.X > -WindowSize.Width &&
                        WindowLocation.Y > -WindowSize.Height &&
                        WindowLocation.X < SystemParameters.VirtualScreenWidth &&
                        WindowLocation.Y < SystemParameters.VirtualScreenHeight )
                    {
                        window.WindowStartupLocation = WindowStartupLocation.Manual;
                        window.Left = WindowLocation.X;
                        window.Top = WindowLocation.Y;
                    }
                    else
                    {
                        window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

                    }
                }
            }
            catch
            {
            }
        }

        public static ConfigurableWindowSettings Get(string fileName)
        {
            try
            {
                return EltaTo.Utilities.AppDomainUtils.ApplicationData.DeserializeXml(typeof(ConfigurableWindowSettings), fileName) as ConfigurableWindowSettings;
            }
            catch
            {
            }
            // Any read or deserialize failure also lands here, so callers must handle null.
            return null;
        }

        public void Pesisit(string fileName)
        {
            try
            {
                EltaTo.Utilities.AppDomainUtils.ApplicationData.SerializeXml(this, fileName);
            }
            catch
            {
            }
        }

    }
}
