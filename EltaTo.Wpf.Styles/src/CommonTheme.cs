/*
 * Implements IThemeResources with only the theme-independent thickness strings, keyed by
 * ThemeResourceKey, and an empty Brushes map.
 */
using System.Collections.Generic;

namespace EltaTo.Wpf.Styles
{
    /// <summary>
    /// Resources shared by every theme: sizes and margins, no colours.
    /// </summary>
    public class CommonTheme : IThemeResources
    {
        public IReadOnlyDictionary<ThemeResourceKey, string> Brushes { get; } = new Dictionary<ThemeResourceKey, string>();

        /// <summary>
        /// Read as a WPF Thickness, "5" sets all four sides, while four numbers go left, top,
        /// right, bottom, so "0,0,10,0" is 10 on the right only.
        /// </summary>
        public IReadOnlyDictionary<ThemeResourceKey, string> Thicknesses { get; } = new Dictionary<ThemeResourceKey, string>
        {
            [ThemeResourceKey.ThemeMargin] = "5",
            [ThemeResourceKey.ThicknessParentMargins] = "5,5,5,5",
            [ThemeResourceKey.MainWindow_YesButtonMargin] = "0,0,10,0"
        };
    }
}
