/*
 * Wraps a WPF Color in a SolidColorBrush, creating a new brush object on every call.
 */
using System.Windows.Media;

namespace EltaTo.Wpf.Styles.Utilities
{
    public static class ColorUtils
    {
        public static SolidColorBrush SolidColorBrushFromColor(Color color)
        {
            return new SolidColorBrush(color);
        }
    }
}
