/*
 * Checks which direction the rule made by the L-butt-joint factory gives for a detail, and which
 * connections that rule keeps. The fixture builds a 10 ft beam along X as the host and a second
 * beam that starts at the host's end (10,0,0) and runs along +Y. Direction builds the factory for
 * the host, creates the rule from an SDRule and calls its direction provider with the host line,
 * the meeting line, the end point and the host. The cases cover both-side, end, one-side and
 * height rules, the opposite-side flag, and a column host.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using EltaTo.Revit.InsertExtensions.Intersections.Factories;
using EltaTo.Revit.InsertExtensions.Model.DataObjects;
using Xunit;
using static Program.Tests.InsertExtensions.FramingModel;
using Location = EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace Program.Tests.InsertExtensions
{
    /// <summary>
    /// The side a detail takes where a beam meets the host at its end (L butt joint): the
    /// direction comes from the connection and the rule.
    /// </summary>
    public class DirectionTests
    {
        private readonly Document _doc = new Document();
        private readonly Element _host;
        private readonly Line _other;

        public DirectionTests()
        {
            _host = Beam(_doc, XYZ.Zero, new XYZ(10, 0, 0));
            // The meeting beam starts exactly at the host's end point and runs along +Y, so +Y is
            // the direction a both-side rule is expected to return there.
            _other = LineOf(Beam(_doc, new XYZ(10, 0, 0), new XYZ(10, 8, 0)));
        }

        private static SDRule Rule(SmartDetailsTreeNodeType type, Location location)
        {
            var rule = new SDRule();
            rule.Identity.RuleType = type;
            rule.XAxis.Location = location;
            return rule;
        }

        /// <summary>
        /// A new factory and rule are built on every call, so a setting changed on the SDRule
        /// between calls, as in the first test, takes effect.
        /// </summary>
        private XYZ Direction(SDRule rule, XYZ endPoint) =>
            new LButtJoinsPlaceDetailsOnSingleSideRuleFactory(Host(_host)).Create(rule)
                .GetDirectionProvider()(LineOf(_host), _other, endPoint, Host(_host));

        [Fact]
        public void ASideRuleOnBothSidesFacesAlongTheMeetingBeam()
        {
            SDRule rule = Rule(SmartDetailsTreeNodeType.PointSideRules, Location.LeftAndRight);

            // Without the opposite-side flag the direction follows the meeting beam (+Y); setting
            // the flag on the same rule flips it to -Y.
            Assert.True(Direction(rule, new XYZ(10, 0, 0)).IsAlmostEqualTo(XYZ.BasisY));
            rule.ConnTypeSettings.PlaceDetailOnOppositeSideWhenLButt = true;
            Assert.True(Direction(rule, new XYZ(10, 0, 0)).IsAlmostEqualTo(-XYZ.BasisY));
        }

        [Fact]
        public void AnEndRuleFacesOutOfTheEndThatIsMet()
        {
            SDRule rule = Rule(SmartDetailsTreeNodeType.PointEndRules, Location.StartAndEnd);

            // The same end rule gives +X at the host's end (10,0,0) and -X at its start, so the
            // direction points out of whichever end the point is at.
            Assert.True(Direction(rule, new XYZ(10, 0, 0)).IsAlmostEqualTo(XYZ.BasisX));
            Assert.True(Direction(rule, XYZ.Zero).IsAlmostEqualTo(-XYZ.BasisX));
        }

        [Fact]
        public void ARuleOnOneSideOrOfHeightTakesNoDirectionFromTheConnection()
        {
            // A one-side (Left) rule and a height rule both get null, even at the point where the
            // beams meet.
            Assert.Null(Direction(Rule(SmartDetailsTreeNodeType.PointSideRules, Location.Left), new XYZ(10, 0, 0)));
            Assert.Null(Direction(Rule(SmartDetailsTreeNodeType.PointHeightRules, Location.LeftAndRight), new XYZ(10, 0, 0)));
        }

        [Fact]
        public void ARuleOnOneSideDropsTheSideOfTheConnectionsAndBothSidesKeepIt()
        {
            // One list serves both Apply calls below, and the second assert reads the same first
            // element.
            var joins = new List<ConnectionData> { new ConnectionData { ConnectionDirection = Location.Right } };
            var factory = new LButtJoinsPlaceDetailsOnSingleSideRuleFactory(Host(_host));

            // A LeftAndRight rule leaves the connection's Right direction as it is, while a Left
            // rule sets it to null.
            Assert.Equal(Location.Right, factory.Create(Rule(SmartDetailsTreeNodeType.PointSideRules, Location.LeftAndRight)).Apply(joins)[0].ConnectionDirection);
            Assert.Null(factory.Create(Rule(SmartDetailsTreeNodeType.PointSideRules, Location.Left)).Apply(joins)[0].ConnectionDirection);
        }

        [Fact]
        public void AColumnTakesTheColumnRuleThatFacesAlongItsOwnLine()
        {
            // The column runs up from the origin to Z=10, so its location line points along +Z.
            Element column = Beam(_doc, XYZ.Zero, new XYZ(0, 0, 10), BuiltInCategory.OST_StructuralColumns);
            var rule = new LButtJoinsPlaceDetailsOnSingleSideRuleFactory(Host(column)).Create(Rule(SmartDetailsTreeNodeType.PointSideRules, Location.TopAndBottom));
            Line line = LineOf(column);

            // Given a column host, the factory returns the column variant of the rule.
            Assert.IsType<LButtJoinsPlaceDetailsOnSingleSideColumnRule>(rule);
            // At the column's top end the direction is +Z, along the column's own line, not along
            // the meeting beam.
            Assert.True(rule.GetDirectionProvider()(line, _other, new XYZ(0, 0, 10), Host(column)).IsAlmostEqualTo(XYZ.BasisZ));
        }
    }
}
