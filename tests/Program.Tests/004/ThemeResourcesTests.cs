using System.Linq;
using System.Text.RegularExpressions;
using EltaTo.Wpf.Styles;
using Xunit;

namespace Program.Tests._004
{
    public class ThemeResourcesTests
    {
        [Fact]
        public void LightAndDarkDefineTheSameColoursAndCommonHoldsTheMargins()
        {
            IThemeResources light = new LightTheme();
            IThemeResources dark = new DarkTheme();
            IThemeResources common = new CommonTheme();

            Assert.Equal(light.Brushes.Keys.OrderBy(k => k), dark.Brushes.Keys.OrderBy(k => k));
            Assert.NotEqual(light.Brushes[ThemeResourceKey.ListBoxBackground], dark.Brushes[ThemeResourceKey.ListBoxBackground]);
            Assert.Contains(ThemeResourceKey.ThicknessParentMargins, common.Thicknesses.Keys);
            Assert.Empty(common.Brushes.Keys.Intersect(light.Brushes.Keys));
        }

        [Fact]
        public void EveryKeyHasOneValueInReadableForm()
        {
            IThemeResources[] themes = { new CommonTheme(), new LightTheme(), new DarkTheme() };
            var colours = themes.SelectMany(t => t.Brushes.Values).ToList();
            var thicknesses = themes.SelectMany(t => t.Thicknesses.Values).ToList();

            Assert.All(colours, c => Assert.Matches(new Regex("^#[0-9A-F]{8}$"), c));
            Assert.All(thicknesses, t => Assert.Matches(new Regex(@"^\d+$|^\d+(,\d+){3}$"), t));
            var light = new LightTheme();
            var common = new CommonTheme();
            // Each key is served either by the theme or by the common set, never left out.
            foreach (ThemeResourceKey key in System.Enum.GetValues(typeof(ThemeResourceKey)))
            {
                Assert.True(light.Brushes.ContainsKey(key) ^ common.Thicknesses.ContainsKey(key), key.ToString());
            }
        }
    }
}
