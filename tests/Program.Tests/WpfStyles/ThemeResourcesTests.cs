using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using EltaTo.Wpf.Styles;
using Xunit;

namespace Program.Tests.WpfStyles
{
    public class ThemeResourcesTests
    {
        /// <summary>
        /// The available theme resources are internal to the styles assembly; the program reads them
        /// through Theme, whose brushes and thicknesses Mono cannot build.
        /// </summary>
        private static T Read<T>(object available, string property) =>
            (T)available.GetType().GetProperty(property).GetValue(available);

        [Fact]
        public void LightAndDarkThemesDefineTheSameColoursAndTheCommonResourcesServeEveryOtherKey()
        {
            object available = Activator.CreateInstance(typeof(LightTheme).Assembly.GetType("EltaTo.Wpf.Styles.AvailableThemeResources"));
            var themes = Read<Dictionary<ThemeType, IThemeResources>>(available, "ThemesResources");
            var common = Read<IThemeResources>(available, "CommonResources");
            IThemeResources light = themes[ThemeType.Light];
            IThemeResources dark = themes[ThemeType.Dark];

            Assert.Equal(new List<ThemeType> { ThemeType.Light, ThemeType.Dark }, themes.Keys.ToList());
            Assert.Equal(light.Brushes.Keys.OrderBy(k => k), dark.Brushes.Keys.OrderBy(k => k));
            Assert.NotEqual(light.Brushes[ThemeResourceKey.ListBoxBackground], dark.Brushes[ThemeResourceKey.ListBoxBackground]);
            // Each key is served either by the theme or by the common set, never left out.
            foreach (ThemeResourceKey key in Enum.GetValues(typeof(ThemeResourceKey)))
            {
                Assert.True(light.Brushes.ContainsKey(key) ^ common.Thicknesses.ContainsKey(key), key.ToString());
            }
            Assert.All(themes.Values.Append(common).SelectMany(t => t.Brushes.Values), c => Assert.Matches(new Regex("^#[0-9A-F]{8}$"), c));
            Assert.All(common.Thicknesses.Values, t => Assert.Matches(new Regex(@"^\d+$|^\d+(,\d+){3}$"), t));
        }
    }
}
