/*
 * Checks InsertExtensions' connection checkers and finders on beams built by FramingModel's Beam,
 * Host and LineOf. HasConnection works on the lines of joined beams. HasConnectionUnjoined also
 * takes the other element. The X-joint merger and ConnectionFinderByRule take an SDRule whose
 * XAxis.Location picks which side's connections are kept.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Revit.InsertExtensions.Intersections;
using EltaTo.Revit.InsertExtensions.Intersections.ConnectionCheckers;
using EltaTo.Revit.InsertExtensions.Intersections.Factories;
using EltaTo.Revit.InsertExtensions.Model.DataObjects;
using EltaTo.Revit.InsertExtensions.Model.Base;
using Xunit;
using static Program.Tests.InsertExtensions.FramingModel;
using Location = EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace Program.Tests.InsertExtensions
{
    /// <summary>
    /// Where two elements meet: the checkers wired as the connection finder wires them.
    /// </summary>
    public class ConnectionTests
    {
        private readonly Document _doc = new Document();
        private readonly Element _main;
        private readonly IConnectionChecker _l;
        private readonly IConnectionChecker _t;

        /// <summary>
        /// xUnit builds a fresh instance, and so a fresh document, for each test. The main beam
        /// runs from 0 to 10 along X. One EndConnectionChecker is shared by the L-butt and L
        /// checkers, and the T checker wraps the L checker. All of them are bound to the main
        /// beam's ElementHost.
        /// </summary>
        public ConnectionTests()
        {
            _main = Beam(_doc, XYZ.Zero, new XYZ(10, 0, 0));
            ElementHost host = Host(_main);
            var end = new EndConnectionChecker();
            var lButt = new LButtConnectionChecker(end, host);
            _l = new LConnectionChecker(lButt, end, host);
            _t = new TConnectionChecker(_l);
        }

        [Fact]
        public void JoinedBeamsMeetInAnLAtAnEndAndInATAlongTheSpan()
        {
            // corner starts at the main beam's end (10,0,0), making an L and not a T. midSpan
            // starts at x = 5, making a T and not an L.
            Line corner = LineOf(Beam(_doc, new XYZ(10, 0, 0), new XYZ(10, 8, 0)));
            Line midSpan = LineOf(Beam(_doc, new XYZ(5, 0, 0), new XYZ(5, 6, 0)));
            Line main = LineOf(_main);

            Assert.True(_l.HasConnection(main, corner));
            Assert.False(_t.HasConnection(main, corner));
            Assert.True(_t.HasConnection(main, midSpan));
            Assert.False(_l.HasConnection(main, midSpan));
        }

        [Fact]
        public void ParallelBeamsInLineMakeNoLOrT()
        {
            // next starts at the main beam's end but runs parallel in line with it, so neither
            // checker reports a connection.
            Line next = LineOf(Beam(_doc, new XYZ(10, 0, 0), new XYZ(20, 0, 0)));

            Assert.False(_t.HasConnection(LineOf(_main), next));
            Assert.False(_l.HasConnection(LineOf(_main), next));
        }

        [Fact]
        public void UnjoinedBeamButtingIntoTheSideOfAnotherAtItsEndIsAnL()
        {
            // This main beam stops at 9.75, 0.25 short of crossing at x = 10. apart sits 2.25 away
            // and is not connected.
            Element main = Beam(_doc, XYZ.Zero, new XYZ(9.75, 0, 0));
            Element crossing = Beam(_doc, new XYZ(10, 0, 0), new XYZ(10, 8, 0));
            Element apart = Beam(_doc, new XYZ(12, 0, 0), new XYZ(12, 8, 0));

            Assert.True(_l.HasConnectionUnjoined(LineOf(main), LineOf(crossing), crossing));
            Assert.False(_l.HasConnectionUnjoined(LineOf(main), LineOf(apart), apart));
        }

        [Fact]
        public void AnElementNotAlongALineIsNeverConnected()
        {
            // An element placed by a point has no line, so both checkers return false even when
            // given matching lines.
            var point = new FamilyInstance(_doc) { Location = new LocationPoint(XYZ.Zero) };

            Assert.False(_l.HasConnectionUnjoined(LineOf(_main), LineOf(_main), point));
            Assert.False(_t.HasConnectionUnjoined(LineOf(_main), LineOf(_main), point));
        }

        [Fact]
        public void AnXJointKeepsTheConnectionOnTheRulesSideWhereTwoMeetAndDropsALoneOne()
        {
            // left and right meet at the same point (5,0,0). alone at (8,0,0) has no partner and
            // is dropped either way.
            var left = new ConnectionData { Point = new XYZ(5, 0, 0), ConnectionDirection = Location.Left };
            var right = new ConnectionData { Point = new XYZ(5, 0, 0), ConnectionDirection = Location.Right };
            var alone = new ConnectionData { Point = new XYZ(8, 0, 0), ConnectionDirection = Location.Right };
            var joins = new List<ConnectionData> { right, left, alone };
            var rule = new SDRule();
            var merger = new XTypeConnectionMergeConnectionsManager(Host(_main), rule);

            rule.XAxis.Location = Location.Left;
            Assert.Equal(new[] { left }, merger.MergeXJoins(joins, rule.ConnTypeSettings));
            rule.XAxis.Location = Location.LeftAndRight;
            // With LeftAndRight both connections of the pair are kept, in input order.
            Assert.Equal(new[] { right, left }, merger.MergeXJoins(joins, rule.ConnTypeSettings));
        }
    
        [Fact]
        public void TheRuleFindsTheElementMetAlongTheSpanOnItsSideAndNothingOutOfReach()
        {
            // Both the main beam at y = 20 and the crossing member at x = 5 are generic models,
            // the only category the rule lists. The structural framing member at x = 3 is absent
            // from the result.
            Element main = Beam(_doc, new XYZ(0, 20, 0), new XYZ(10, 20, 0), BuiltInCategory.OST_GenericModel);
            Element crossing = Beam(_doc, new XYZ(5, 20, 0), new XYZ(5, 26, 0), BuiltInCategory.OST_GenericModel);
            Beam(_doc, new XYZ(3, 18, 0), new XYZ(3, 19.9, 0), BuiltInCategory.OST_StructuralFraming);
            var rule = new SDRule();
            rule.Identity.RuleType = SmartDetailsTreeNodeType.PointSideRules;
            rule.XAxis.Location = Location.LeftAndRight;
            rule.ConnTypeSettings.Categories = new List<BuiltInCategory> { BuiltInCategory.OST_GenericModel };
            // The finder's four delegates are stubs: one returns null, one does nothing and two
            // pass their input through. Only the rule's own search decides the result.
            ConnectionFinderByRule Finder(Element host) => new ConnectionFinderByRule(
                Host(host), rule, (l1, l2, p, h) => null, (ends, sides, normals) => { }, (ends, s) => ends, (joins, s) => joins);

            ConnectionData join = Assert.Single(Finder(main).GetConnectedElements(ConnectionDirection.T));
            Assert.Equal(crossing.Id.Value, join.ConnectToElementId);
            Assert.True(join.Point.IsAlmostEqualTo(new XYZ(5, 20, 0)));
            // The single T connection sits where crossing starts, at (5,20,0), and is reported on
            // the left.
            Assert.Equal(Location.Left, join.ConnectionDirection);

            // A beam at y = 40 lies 14 beyond crossing's end at y = 26 and finds nothing.
            Element far = Beam(_doc, new XYZ(0, 40, 0), new XYZ(10, 40, 0), BuiltInCategory.OST_GenericModel);
            Assert.Empty(Finder(far).GetConnectedElements(ConnectionDirection.T));
        }
    }
}
