using System.Windows;

namespace EltaTo.Wpf.Styles.AttachedProperties
{
    /// <summary>
    /// Which caption buttons the window styles show on a window.
    /// </summary>
    public static class WindowButtonProperties
    {
        public static readonly DependencyProperty MaximizeVisibleProperty = DependencyProperty.RegisterAttached(
            "MaximizeVisible", typeof(Visibility), typeof(WindowButtonProperties), new PropertyMetadata(Visibility.Visible));

        public static void SetMaximizeVisible(Window window, Visibility value)
        {
            window.SetValue(MaximizeVisibleProperty, value);
        }
    }
}
