using System.Windows;
using System.Windows.Media;

namespace EltaTo.Wpf.Styles
{
    /// <summary>
    /// Hands out the resources of the light theme; a key the theme lacks comes from the common
    /// resources.
    /// </summary>
    public static class Theme
    {
        private static readonly AvailableThemeResources Resources = new AvailableThemeResources();

        /// <summary>
        /// A colour comes back as a frozen SolidColorBrush, a thickness as Thickness; an unknown
        /// key gives null.
        /// </summary>
        public static object GetResource(ThemeResourceKey key)
        {
            IThemeResources theme;
            Resources.ThemesResources.TryGetValue(ThemeType.Light, out theme);
            foreach (IThemeResources resources in new[] { theme, Resources.CommonResources })
            {
                if (resources == null)
                {
                    continue;
                }
                if (resources.Brushes.TryGetValue(key, out string color))
                {
                    var brush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(color));
                    brush.Freeze();
                    return brush;
                }
                if (resources.Thicknesses.TryGetValue(key, out string thickness))
                {
                    return (Thickness)new ThicknessConverter().ConvertFromInvariantString(thickness);
                }
            }
            return null;
        }
    }
}
