/*
 * Tests joining the dimension lines of one measurement rule across its tabs, which happens in two
 * stages. First, RuleInterTabJoinDimensionLines marks each joining tab's MeasurementInfo with the
 * rule id and a priority string. Then JoinSameRuleDifferentTabs, or its respective-sides variant,
 * reads those marks from a SystemMeasurementInfo and merges the other tabs' lines into the
 * priority tab. The tests share one document, view, measurer and manager. Each test either runs
 * both stages in order or sets the marks by hand to drive the second stage alone.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.Combination.JoinBetweenTabs;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.Manager;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using EltaTo.WorkshopDrawings.TextNote;
using Xunit;

namespace Program.Tests.FramingDimensioningBusinessLogic
{
    public class JoinBetweenTabsTests
    {
        private readonly Document _doc = new Document();
        private readonly ElementMeasurerGeneric _measurer;
        private readonly MeasurementManager _manager;

        public JoinBetweenTabsTests()
        {
            // The view must be assigned before the manager is created, because the manager
            // receives _doc.ActiveView; otherwise it would get whatever the new document held.
            _doc.ActiveView = new View(_doc);
            _measurer = new ElementMeasurerGeneric(new UIDocument(_doc));
            _manager = new MeasurementManager(_doc.ActiveView, new MeasureConfigurationSettings());
        }

        /// <summary>
        /// Builds one measurement along X, set off along Y. It has one point per given x at height
        /// y, each with its own element reference, so Horizontal(0, 0, 4) holds two points.
        /// </summary>
        private Measurement Horizontal(double y, params double[] xs)
        {
            var m = new Measurement(XYZ.BasisX, XYZ.BasisY);
            foreach (var x in xs)
                m.Add(new XYZ(x, y, 0), new Reference(new Element(_doc)));
            return m;
        }

        /// <summary>
        /// The rule's tabs are Horizontal, Vertical and Section, in that order. Each flag sets the
        /// join option of the tab at the same position, so at most three flags can be given and
        /// omitted ones keep their default.
        /// </summary>
        private static MeasureRule Rule(params bool[] joinTabs)
        {
            var rule = new MeasureRule(new[] { ElementViewType.Horizontal, ElementViewType.Vertical, ElementViewType.Section });
            for (int i = 0; i < joinTabs.Length; i++)
                rule.MeasureDetails[i].JoinDimensionsBetweenMeasureDetailsTabs = joinTabs[i];
            return rule;
        }

        /// <summary>
        /// The array is copied into a new list, and that list is what a merge later shrinks or
        /// extends.
        /// </summary>
        private static MeasurementInfo Info(ElementViewType tab, params Measurement[] measurements) =>
            new MeasurementInfo { ElementPositionInView = tab, Measurements = measurements.ToList() };

        [Fact]
        public void DimensionLinesOfTheSameRuleAreJoinedBetweenTabs()
        {
            // Horizontal and Section join; Vertical does not.
            var rule = Rule(true, false, true);
            var priority = Info(ElementViewType.Horizontal, Horizontal(0, 0, 4));
            var other = Info(ElementViewType.Section, Horizontal(3, 6, 9));
            // The marked list returned by the first stage becomes the input of the second stage.
            var system = new SystemMeasurementInfo { MeasureInfos = new RuleInterTabJoinDimensionLines(rule).JoinBetweenRuleTabs(new List<MeasurementInfo> { priority, other }) };

            // The test expects the Horizontal tab to get "0" and the Section tab "5". The second
            // stage takes the "0" tab as the one that receives the others, and both marks carry
            // the rule's id.
            Assert.Equal("0", priority.JoinBetweenSameRuleTabsInfo.Priority);
            Assert.Equal("5", other.JoinBetweenSameRuleTabsInfo.Priority);
            Assert.Equal(rule.ID.ToString(), other.JoinBetweenSameRuleTabsInfo.RuleUid);

            new JoinSameRuleDifferentTabs(_measurer, _manager).Join(system);

            // After the join only the priority info is left, and it is flagged. Its one
            // measurement now holds both lines, and the test expects 4 where each line alone gave
            // 2.
            Assert.Same(priority, system.MeasureInfos.Single());
            Assert.True(priority.JoinMeasuresBetweenSameRuleDifferentTabs);
            Assert.Equal(4, priority.Measurements.Single().TotalSegements);
        }

        [Fact]
        public void ATabThatDoesNotJoinKeepsItsDimensionLinesUnmarked()
        {
            var notJoining = Info(ElementViewType.Vertical, Horizontal(1, 0, 2));

            // Vertical is the non-joining tab here, so only the outer two infos can be marked and
            // this one keeps a null mark.
            new RuleInterTabJoinDimensionLines(Rule(true, false, true)).JoinBetweenRuleTabs(new List<MeasurementInfo> { Info(ElementViewType.Horizontal), notJoining, Info(ElementViewType.Section) });

            Assert.Null(notJoining.JoinBetweenSameRuleTabsInfo);
        }

        [Fact]
        public void TabsAreMarkedOnlyWhenTwoOfThemJoin()
        {
            var infos = new List<MeasurementInfo> { Info(ElementViewType.Horizontal), Info(ElementViewType.Vertical) };

            // With only one tab joining there is nothing to pair. The input list comes back as the
            // same instance and no info is marked.
            var result = new RuleInterTabJoinDimensionLines(Rule(true, false, false)).JoinBetweenRuleTabs(infos);

            Assert.Same(infos, result);
            Assert.All(infos, i => Assert.Null(i.JoinBetweenSameRuleTabsInfo));
        }

        [Fact]
        public void WithoutAPriorityTabOrWithAnotherRuleNothingIsMerged()
        {
            // These marks are set by hand. Rule "a" has two tabs but both are "5", so it has no
            // priority tab. Rule "b" has a "0" tab with no partner.
            var first = Info(ElementViewType.Vertical, Horizontal(0, 0, 4));
            var second = Info(ElementViewType.Section, Horizontal(2, 5, 6));
            first.JoinBetweenSameRuleTabsInfo = new JoinMeasurementsBetweenSameRuleTabsInfo("a", "5");
            second.JoinBetweenSameRuleTabsInfo = new JoinMeasurementsBetweenSameRuleTabsInfo("a", "5");
            var lonePriority = Info(ElementViewType.Horizontal, Horizontal(1, 1, 2));
            lonePriority.JoinBetweenSameRuleTabsInfo = new JoinMeasurementsBetweenSameRuleTabsInfo("b", "0");
            var system = new SystemMeasurementInfo { MeasureInfos = { first, second, lonePriority } };

            new JoinSameRuleDifferentTabs(_measurer, _manager).Join(system);

            // Nothing merges: all three infos stay, the lone priority tab is not flagged, and
            // first still has its own 2.
            Assert.Equal(3, system.MeasureInfos.Count);
            Assert.False(lonePriority.JoinMeasuresBetweenSameRuleDifferentTabs);
            Assert.Equal(2, first.Measurements.Single().TotalSegements);
        }

        [Fact]
        public void OnRespectiveSidesOnlyLinesOfOneSideAreJoined()
        {
            // All three lines lie at y = 0, so only their vertical direction decides which side
            // each belongs to.
            var bottom = Horizontal(0, 0, 4);
            var top = Horizontal(0, 6, 9);
            var alsoTop = Horizontal(0, 10, 12);
            bottom.MeasurementSettingsFromDimensionConfig.VerticalDirection = VerticalDirection.Bottom;
            top.MeasurementSettingsFromDimensionConfig.VerticalDirection = VerticalDirection.Top;
            alsoTop.MeasurementSettingsFromDimensionConfig.VerticalDirection = VerticalDirection.Top;
            var priority = Info(ElementViewType.Horizontal, bottom, top);
            var other = Info(ElementViewType.Section, alsoTop);
            priority.JoinBetweenSameRuleTabsInfo = new JoinMeasurementsBetweenSameRuleTabsInfo("r", "0");
            other.JoinBetweenSameRuleTabsInfo = new JoinMeasurementsBetweenSameRuleTabsInfo("r", "5");

            // Only same-side lines merge. The Section tab's top line goes into the priority tab's
            // top line, which grows from 2 to 4, while the bottom line keeps 2. Each line's
            // simplified position follows its direction.
            new JoinSameRuleDifferentTabsOnRespectiveSides(_measurer, _manager).Join(new SystemMeasurementInfo { MeasureInfos = { priority, other } });

            Assert.Equal(new[] { PositionType.SideBottom, PositionType.SideTop }, priority.Measurements.Select(m => m.SimplifiedDimensionPositionOnSide).ToArray());
            Assert.Equal(new[] { 2, 4 }, priority.Measurements.Select(m => m.TotalSegements));
        }
    }
}
