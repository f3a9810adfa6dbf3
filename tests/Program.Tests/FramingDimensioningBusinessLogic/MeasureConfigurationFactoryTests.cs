/*
 * Tests the rule sets built by the configuration factories and the upkeep MeasureConfiguration
 * does on its rules. The default and point-based factories must give rules with the same category,
 * group and point-based flag, in the same order. The grids-and-levels factory makes one rule per
 * enabled kind. A static helper picks the category used for parameters, blank display names are
 * numbered per key, and the text-note and tag migration is guarded by the configuration's version.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Common.Model;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Factories;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using Xunit;

namespace Program.Tests.FramingDimensioningBusinessLogic
{
    public class MeasureConfigurationFactoryTests
    {
        [Fact]
        public void EachFactoryCreatesTheDefaultRuleSet()
        {
            var configuration = new DefaultMeasureConfigurationFactory().Create("Default");
            var onlyPointBased = new OnlyPointBasedRulesMeasureConfigurationFactory().Create("Points");

            Assert.Equal("Default", configuration.Name);
            Assert.Equal(25, configuration.Rules.Count);
            Assert.Equal(configuration.Rules.Select(r => (r.Category, r.GroupId, r.IsPointBased)),
                         onlyPointBased.Rules.Select(r => (r.Category, r.GroupId, r.IsPointBased)));
            // One tab per available view; the three framing rules are numbered in their shared key.
            var framing = configuration.Rules.Where(r => r.Category == (long)BuiltInCategory.OST_StructuralFraming).ToList();
            Assert.Equal(new[] { "Dimension 1", "Dimension 2", "Dimension 3" }, framing.Select(r => r.DisplayName));
            // Each framing rule has one tab per standard view, in the order
            // GetStandardAvailableViews returns them.
            Assert.Equal(DefaultMeasureConfigurationFactory.GetStandardAvailableViews(), framing[0].MeasureDetails.Select(d => d.ViewType).ToArray());
            // The single rebar rule has, in addition, a parallel-section tab.
            Assert.Contains(ElementViewType.ParallelSection, configuration.Rules.OfType<RebarMeasureRule>().Single().MeasureDetails.Select(d => d.ViewType));
            // By default no tab of any rule measures its horizontal details.
            Assert.All(configuration.Rules.SelectMany(r => r.MeasureDetails), d => Assert.False(d.HorizontalDetails.Measure));
        }

        [Theory]
        [InlineData(true, true, 2)]
        [InlineData(true, false, 1)]
        [InlineData(false, false, 0)]
        public void GridsAndLevelsConfigurationMeasuresFromTheLocationLine(bool grids, bool levels, int count)
        {
            // Each enabled kind adds one rule: grids and levels give 2, grids alone 1, neither 0.
            var configuration = new DefaultMeasureConfigurationFactory().CreateGridsAndLevelsConfiguration("Grids", grids, levels);

            Assert.Equal(count, configuration.Rules.Count);
            // Every such rule is in group 5. Its first tab measures both directions, and both the
            // diagonal total and the near vertical details are taken from the location line.
            Assert.All(configuration.Rules, rule =>
            {
                Assert.Equal(5, rule.GroupId);
                Assert.True(rule.MeasureDetails[0].HorizontalDetails.Measure);
                Assert.True(rule.MeasureDetails[0].VerticalDetails.Measure);
                Assert.Equal(MeasureSide.LocationLine, rule.MeasureDetails[0].TotalDiagonalDetails.MeasurementsSide);
                Assert.Equal(MeasureSide.LocationLine, rule.MeasureNearDetails.VerticalDetails.MeasurementsSide);
            });
        }

        [Theory]
        [InlineData(6, -1L, (long)BuiltInCategory.OST_StructuralFraming)]
        [InlineData(2, (long)BuiltInCategory.OST_Walls, -2009030L)]
        [InlineData(4, -1L, (long)BuiltInCategory.OST_StructuralColumns)]
        [InlineData(0, -1L, -2009030L)]
        [InlineData(0, (long)BuiltInCategory.OST_Walls, (long)BuiltInCategory.OST_Walls)]
        public void CategoryForParametersFollowsTheOrderOfTheChecks(int groupId, long category, long expected)
        {
            // The rows show that group 2 gives -2009030 even when the category is walls. With
            // group 0, a valid category is kept and -1 falls back to -2009030. Groups 6 and 4 map
            // -1 to framing and columns.
            var rule = new MeasureRule(new ElementViewType[0]) { GroupId = groupId, Category = category };

            Assert.Equal(expected, DefaultMeasureConfigurationFactory.GetCategoryForParametersWhenCategoryInvalid(rule));
        }

        [Fact]
        public void BlankTabNamesAreNumberedPerCategoryAndGroupAndNamedOnesKept()
        {
            var configuration = new MeasureConfiguration
            {
                Rules = new List<MeasureRule>
                {
                    new MeasureRule { Category = 1, GroupId = 2, DisplayName = "Mine" },
                    new MeasureRule { Category = 1, GroupId = 2 },
                    new MeasureRule { Category = 12 },
                    // "1" + "20" and "12" + "0" join to the same key, so they share one numbering.
                    new MeasureRule { Category = 1, GroupId = 20 },
                }
            };

            // "Mine" is kept and takes no number, so the unnamed 1/2 rule is "Dimension 1". In the
            // shared key, Category 12 comes first and gets 1, and the 1/20 rule gets 2.
            Assert.Equal(new[] { "Mine", "Dimension 1", "Dimension 1", "Dimension 2" }, configuration.Rules.Select(r => r.DisplayName));
        }

        [Fact]
        public void TextNoteAndTagMigrationRunsOnce()
        {
            // The rule is set up in the old form: no general text-note settings, no horizontal
            // text, and the tag held only on the tab.
            var rule = new MeasureRule(new[] { ElementViewType.Section });
            rule.GeneralTextNoteSettings = null;
            rule.MeasureDetails[0].HorizontalDetails.TextNoteText = null;
            rule.MeasureDetails[0].TagType = new DisplayModel("7", "Tag");
            var configuration = new MeasureConfiguration { Rules = { rule } };

            configuration.MigrateCreateTextNotesTagsFromOldToNew();

            // One run sets the version to 1, creates the text-note settings and horizontal text,
            // and copies the tab's tag id "7" into the vertical details.
            Assert.Equal(1, configuration.Version);
            Assert.NotNull(rule.GeneralTextNoteSettings.TextNoteSettings);
            Assert.NotNull(rule.MeasureDetails[0].HorizontalDetails.TextNoteText);
            Assert.Equal("7", rule.MeasureDetails[0].VerticalDetails.TagType.Id);

            // With the version already at 1, a second run leaves the nulled settings untouched.
            rule.GeneralTextNoteSettings = null;
            configuration.MigrateCreateTextNotesTagsFromOldToNew();
            Assert.Null(rule.GeneralTextNoteSettings);
        }
    }
}
