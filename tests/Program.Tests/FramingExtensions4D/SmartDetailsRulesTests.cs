/*
 * Checks which connection directions a rule may take, given its connection type, the categories it
 * searches and, for join rules, the category of the host. Also checks which layout starting points
 * each rule kind offers. JoinRule builds a rule with a connection type and any number of searched
 * categories, including none for a face rule. Side and face rules are checked through the overload
 * that takes no host category.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    public class SmartDetailsRulesTests
    {
        private static SDRule JoinRule(ConnectionType type, params BuiltInCategory[] searched)
        {
            var rule = new SDRule();
            rule.ConnTypeSettings.ConnectionType = type;
            rule.ConnTypeSettings.Categories = new List<BuiltInCategory>(searched);
            return rule;
        }

        [Fact]
        public void WallJoinRuleMatchesTheJoinsOfAWallHostOnly()
        {
            var rule = JoinRule(ConnectionType.WallJoins, BuiltInCategory.OST_Walls);

            // The joins of a wall host include both L joins and free ends.
            Assert.True(ConnectionEnumUtils.IsConnectionRuleAllowed(ConnectionDirection.LConnection, rule, BuiltInCategory.OST_Walls));
            Assert.True(ConnectionEnumUtils.IsConnectionRuleAllowed(ConnectionDirection.FreeEndPoint, rule, BuiltInCategory.OST_Walls));
            // The start and end variants are chosen by the finder, not by the rule.
            Assert.False(ConnectionEnumUtils.IsConnectionRuleAllowed(ConnectionDirection.LConnectionStart, rule, BuiltInCategory.OST_Walls));
            // A floor host has no wall joins, and a join rule offers no plain side.
            Assert.False(ConnectionEnumUtils.IsConnectionRuleAllowed(ConnectionDirection.LConnection, rule, BuiltInCategory.OST_Floors));
            Assert.False(ConnectionEnumUtils.IsConnectionRuleAllowed(ConnectionDirection.Left, rule, BuiltInCategory.OST_Walls));
        }

        [Fact]
        public void FramingJoinRulesRefuseFreeEndsAndStJoins()
        {
            var beams = JoinRule(ConnectionType.StrFramingJoins, BuiltInCategory.OST_StructuralFraming);
            // Framing joins take T connections but neither free ends nor ST connections.
            Assert.True(ConnectionEnumUtils.IsConnectionRuleAllowed(ConnectionDirection.TConnection, beams, BuiltInCategory.OST_StructuralFraming));
            Assert.False(ConnectionEnumUtils.IsConnectionRuleAllowed(ConnectionDirection.FreeEndPoint, beams, BuiltInCategory.OST_StructuralFraming));
            Assert.False(ConnectionEnumUtils.IsConnectionRuleAllowed(ConnectionDirection.STConnection, beams, BuiltInCategory.OST_StructuralFraming));

            // A column joins to framing and is treated as framing: no free ends either.
            var column = JoinRule(ConnectionType.StrColumnToStrFramingJoins, BuiltInCategory.OST_StructuralFraming);
            // The host here is a column while the rule searches framing; L joins are allowed and
            // end connections are not.
            Assert.True(ConnectionEnumUtils.IsConnectionRuleAllowed(ConnectionDirection.LConnection, column, BuiltInCategory.OST_StructuralColumns));
            Assert.False(ConnectionEnumUtils.IsConnectionRuleAllowed(ConnectionDirection.EndConnection, column, BuiltInCategory.OST_StructuralColumns));
        }

        [Fact]
        public void SideRulesMatchTheirOwnSidesOnly()
        {
            var horizontal = JoinRule(ConnectionType.Horizontal, BuiltInCategory.OST_Walls);
            // A horizontal rule takes the left and right pair but not the top.
            Assert.True(ConnectionEnumUtils.IsConnectionRuleAllowed(ConnectionDirection.LeftAndRight, horizontal));
            Assert.False(ConnectionEnumUtils.IsConnectionRuleAllowed(ConnectionDirection.Top, horizontal));

            var vertical = JoinRule(ConnectionType.Vertical, BuiltInCategory.OST_Floors);
            // A vertical rule searching floors takes the bottom but not a left side.
            Assert.True(ConnectionEnumUtils.IsConnectionRuleAllowed(ConnectionDirection.Bottom, vertical));
            Assert.False(ConnectionEnumUtils.IsConnectionRuleAllowed(ConnectionDirection.Left, vertical));

            // Searching only framing, a side rule takes one side at a time.
            var beamsBelow = JoinRule(ConnectionType.Vertical, BuiltInCategory.OST_StructuralFraming);
            // The connection type is the same as in the floor rule above; only the searched
            // category differs.
            Assert.False(ConnectionEnumUtils.IsConnectionRuleAllowed(ConnectionDirection.TopAndBottom, beamsBelow));

            // A face rule built with no searched categories.
            var faces = JoinRule(ConnectionType.TopAndBottomFaces);
            // Top and bottom faces are taken only as a pair; a single top is refused.
            Assert.True(ConnectionEnumUtils.IsConnectionRuleAllowed(ConnectionDirection.TopAndBottom, faces));
            Assert.False(ConnectionEnumUtils.IsConnectionRuleAllowed(ConnectionDirection.Top, faces));
        }

        [Fact]
        public void LayoutStartsOfferedFollowTheRuleKind()
        {
            // Only the rule kind is set; the connection settings keep their defaults.
            var pointRule = new SDRule { Identity = new SDRuleIdentity { RuleType = SmartDetailsTreeNodeType.PointSideRules } };
            var lineRule = new SDRule { Identity = new SDRuleIdentity { RuleType = SmartDetailsTreeNodeType.LineEndRules } };

            // A line rule may start at the line's start; starting by gravity point is offered to
            // point rules only.
            Assert.True(LayoutDirectionEnumUtils.IsLayoutDirectionAllowed(LayoutDirection.Start, lineRule));
            Assert.True(LayoutDirectionEnumUtils.IsLayoutDirectionAllowed(LayoutDirection.ByGravityPoint, pointRule));
            Assert.False(LayoutDirectionEnumUtils.IsLayoutDirectionAllowed(LayoutDirection.ByGravityPoint, lineRule));

            // The real intersection is offered across the host only, to point rules of a virtual intersection.
            pointRule.ConnTypeSettings.ConnectionType = ConnectionType.Horizontal;
            // Passing false allows the real intersection, while the call with the default argument
            // refuses it.
            Assert.True(LayoutDirectionEnumUtils.IsLayoutDirectionAllowed(LayoutDirection.RealIntersection, pointRule, false));
            Assert.False(LayoutDirectionEnumUtils.IsLayoutDirectionAllowed(LayoutDirection.RealIntersection, pointRule));

            // A floor perimeter rule on a side can center on the connection.
            pointRule.ConnTypeSettings.ConnectionType = ConnectionType.FloorPerimeter;
            // Only the point rule's connection type was changed to floor perimeter; the line rule
            // keeps its default type and is refused.
            Assert.True(LayoutDirectionEnumUtils.IsLayoutDirectionAllowed(LayoutDirection.ConnectionCenter, pointRule));
            Assert.False(LayoutDirectionEnumUtils.IsLayoutDirectionAllowed(LayoutDirection.ConnectionCenter, lineRule));
        }
    }
}
