/*
 * Implements IThemeResources for the dark theme as fixed data: nine ThemeResourceKey entries map
 * to colour strings in Brushes, and Thicknesses stays empty.
 */
using System.Collections.Generic;

namespace EltaTo.Wpf.Styles
{
    /// <summary>
    /// Colours of the dark theme.
    /// </summary>
    public class DarkTheme : IThemeResources
    {
        /// <summary>
        /// Each string is #AARRGGBB text; every alpha here is FF, so all these colours are fully
        /// opaque, and LightTheme fills the same nine keys.
        /// </summary>
        public IReadOnlyDictionary<ThemeResourceKey, string> Brushes { get; } = new Dictionary<ThemeResourceKey, string>
        {
            [ThemeResourceKey.BackgroundBlack1] = "#FF1E1E1E",
            [ThemeResourceKey.HeaderColorEmpty] = "#FF555555",
            [ThemeResourceKey.HeaderColorReady] = "#FF2E7D32",
            [ThemeResourceKey.HeaderColorSet] = "#FF1565C0",
            [ThemeResourceKey.HeaderColorNewItem] = "#FFB26A00",
            [ThemeResourceKey.ListBoxBackground] = "#FF2D2D30",
            [ThemeResourceKey.ListBoxBackgroundValid] = "#FF27442A",
            [ThemeResourceKey.ListBoxBackgroundInValid] = "#FF4A2525",
            [ThemeResourceKey.WarningDisabled] = "#FF6E6E6E"
        };

        /// <summary>
        /// Left empty: the shown thickness values live only in CommonTheme.
        /// </summary>
        public IReadOnlyDictionary<ThemeResourceKey, string> Thicknesses { get; } = new Dictionary<ThemeResourceKey, string>();
    }
}
