/*
 * Implements IThemeResources for the light theme as fixed data: the same nine brush keys as
 * DarkTheme, each with its own colour string, and no thicknesses.
 */
using System.Collections.Generic;

namespace EltaTo.Wpf.Styles
{
    /// <summary>
    /// Colours of the light theme.
    /// </summary>
    public class LightTheme : IThemeResources
    {
        /// <summary>
        /// Colours are #AARRGGBB strings with an opaque FF alpha; a key left out here would simply
        /// be absent from this theme's Brushes map.
        /// </summary>
        public IReadOnlyDictionary<ThemeResourceKey, string> Brushes { get; } = new Dictionary<ThemeResourceKey, string>
        {
            [ThemeResourceKey.BackgroundBlack1] = "#FF3C3C3C",
            [ThemeResourceKey.HeaderColorEmpty] = "#FFD3D3D3",
            [ThemeResourceKey.HeaderColorReady] = "#FF8FD19E",
            [ThemeResourceKey.HeaderColorSet] = "#FF7FB2E5",
            [ThemeResourceKey.HeaderColorNewItem] = "#FFF5C77E",
            [ThemeResourceKey.ListBoxBackground] = "#FFFFFFFF",
            [ThemeResourceKey.ListBoxBackgroundValid] = "#FFDFF0D8",
            [ThemeResourceKey.ListBoxBackgroundInValid] = "#FFF2DEDE",
            [ThemeResourceKey.WarningDisabled] = "#FFA0A0A0"
        };

        public IReadOnlyDictionary<ThemeResourceKey, string> Thicknesses { get; } = new Dictionary<ThemeResourceKey, string>();
    }
}
