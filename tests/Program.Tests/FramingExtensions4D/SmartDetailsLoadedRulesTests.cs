/*
 * Checks what loading a configuration does to each of its rules in place: a direction the
 * connection type does not allow is replaced by the first allowed one, an allowed direction stays,
 * and unset layout values get defaults. Rule builds a rule of one kind, with one connection type,
 * one searched category and a forced direction.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    /// <summary>
    /// The rules of a smart details configuration made to fit their connections as the insert window
    /// loads the configuration.
    /// </summary>
    public class SmartDetailsLoadedRulesTests
    {
        private static SDRule Rule(ConnectionType type, ConnectionDirection direction, BuiltInCategory searched, SmartDetailsTreeNodeType kind)
        {
            // The forced direction need not suit the connection type; that is how the tests start
            // from a disallowed direction such as Top on a horizontal rule.
            var rule = new SDRule { Identity = new SDRuleIdentity { RuleType = kind } };
            rule.ConnTypeSettings.ConnectionType = type;
            rule.ConnTypeSettings.Categories = new List<BuiltInCategory> { searched };
            rule.ConnTypeSettings.OverrideConnectionDirection(direction);
            return rule;
        }

        [Fact]
        public void A_loaded_rule_takes_the_first_direction_and_layout_its_connection_allows_and_keeps_those_it_allows()
        {
            // A horizontal side rule starting with Top, which its connection refuses, and with a
            // fixed spacing layout.
            var sideRule = Rule(ConnectionType.Horizontal, ConnectionDirection.Top, BuiltInCategory.OST_Walls, SmartDetailsTreeNodeType.HorizontalLineSideRules);
            sideRule.XAxis.LayoutRule = LayoutRule.FixedSpacing;
            // Top on a start and end faces rule is replaced by StartAndEnd.
            var faceRule = Rule(ConnectionType.StartAndEndFaces, ConnectionDirection.Top, BuiltInCategory.OST_Walls, SmartDetailsTreeNodeType.PointSideRules);
            // Bottom suits a vertical rule, so it must survive loading, as must the preset
            // distance of 2.5.
            var belowRule = Rule(ConnectionType.Vertical, ConnectionDirection.Bottom, BuiltInCategory.OST_Floors, SmartDetailsTreeNodeType.PointSideRules);
            belowRule.XAxis.FixedMaximalDistance = 2.5;
            var configuration = new SmartDetailsConfiguration { Rules = new List<SDRule> { sideRule, faceRule, belowRule } };

            // Changes the listed rule objects themselves, so the asserts read the same instances
            // that were built above.
            configuration.SetDefaultValues();

            Assert.Equal(ConnectionDirection.Left, sideRule.ConnTypeSettings.ConnectionDirection);
            // The list of offered directions is cut down to the chosen one as well.
            Assert.Equal(ConnectionDirection.Left, Assert.Single(sideRule.ConnTypeSettings.ConnectionDirections.Directions));
            // A line rule is never laid out by a fixed spacing.
            Assert.Equal(LayoutRule.fixednumberAndfixeddistance, sideRule.XAxis.LayoutRule);
            Assert.Equal(ConnectionDirection.StartAndEnd, faceRule.ConnTypeSettings.ConnectionDirection);
            Assert.Equal(ConnectionDirection.Bottom, belowRule.ConnTypeSettings.ConnectionDirection);
            // An unset maximal distance becomes one foot; a set one stays.
            Assert.Equal(1.0, sideRule.XAxis.FixedMaximalDistance);
            Assert.Equal(2.5, belowRule.XAxis.FixedMaximalDistance);
        }
    }
}
