/*
 * Checks the beam-connection collectors against beams parsed by
 * BeamParserOnlyBoundigPlanesProvider, and checks MarkingInfoCollectorByHostedDetailItem. Member
 * gives a family instance a location line plus "b" and "h" length parameters and parses it. Any
 * result is added to _parsed, the shared pool every collector searches. A member that fails to
 * parse comes back null and stays out of the pool.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.IntersectingBeamsCollectors;
using EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.MarkingInfoCollectors;
using Xunit;

namespace Program.Tests.GeometryParsers
{
    public class BeamConnectionsTests
    {
        private readonly Document _doc = new Document();
        private readonly List<BoundingPlanesParsedBeam> _parsed = new List<BoundingPlanesParsedBeam>();

        /// <summary>
        /// The width "b" is always 0.5. The height "h" defaults to 0.5 and can be overridden to
        /// test a member that does not parse.
        /// </summary>
        private BoundingPlanesParsedBeam Member(XYZ start, XYZ end, double h = 0.5)
        {
            var fi = new FamilyInstance(_doc) { Location = new LocationCurve(Line.CreateBound(start, end)) };
            fi.AddParameter(new InternalDefinition("b", SpecTypeId.Length), StorageType.Double).Set(0.5);
            fi.AddParameter(new InternalDefinition("h", SpecTypeId.Length), StorageType.Double).Set(h);
            var parsed = new BeamParserOnlyBoundigPlanesProvider().Parse(fi);
            if (parsed != null)
                _parsed.Add(parsed);
            return parsed;
        }

        [Fact]
        public void MembersEndingAtAPlateAreConnectedAndMembersThroughItIntersect()
        {
            var plate = Member(XYZ.Zero, new XYZ(10, 0, 0));
            // The stud starts at x = 4, 0.25 above the plate's axis, which is half the plate's 0.5
            // height, and rises from there.
            var stud = Member(new XYZ(4, 0, 0.25), new XYZ(4, 0, 8));
            // The brace runs from z = -1 to z = 1, so it passes through the plate instead of
            // ending on it.
            var brace = Member(new XYZ(6, 0, -1), new XYZ(7, 0, 1));
            // This member crosses the plate across Y at z = 0.4. Only the V2 collector counts it.
            var acrossAbove = Member(new XYZ(9, -2, 0.4), new XYZ(9, 2, 0.4));
            // This member stands 3 away from the plate in Y and meets nothing.
            Member(new XYZ(2, 3, 0), new XYZ(2, 3, 8));
            // A height of 0 makes Parse return null, so Member adds nothing to the pool.
            Assert.Null(Member(XYZ.Zero, XYZ.BasisY, h: 0));

            Assert.Equal(new[] { stud }, new ConnectedParsedBeamsCollectorByLocationCurveAndBoundingPlanes().Collect(plate, _parsed));
            Assert.Equal(new[] { brace }, new IntersectingBeamsCollectorByBoundingPlanesV1().Collect(plate, _parsed));
            Assert.Equal(new[] { brace, acrossAbove }, new IntersectingBeamsCollectorByBoundingPlanesV2().Collect(plate, _parsed));
            // The stud's far end (4, 0, 8) is measured along the plate from its start, giving 4;
            // the z offset does not count.
            Assert.Equal(4, plate.DistanceFromStart(stud.LC.GetEndPoint(1)), 6);
        }

        [Fact]
        public void ARafterIsConnectedToTheRidgeOnlyWhereItEndsAtTheRidgesAxis()
        {
            var ridge = Member(new XYZ(0, 0, 10), new XYZ(10, 0, 10));
            // The rafter ends at (5, 0, 10), which is on the ridge's axis.
            var rafter = Member(new XYZ(5, -6, 6), new XYZ(5, 0, 10));
            // This member stops at y = -3, short of the ridge.
            Member(new XYZ(2, -6, 6), new XYZ(2, -3, 8));
            // This member ends at x = 12, beyond the ridge's end at x = 10.
            Member(new XYZ(12, -6, 6), new XYZ(12, 0, 10));

            Assert.Equal(new[] { rafter }, new ConnectedParsedBeamsCollectorByLocationLineIntersectionsAtEnds().Collect(ridge, _parsed));
        }

        [Fact]
        public void OnlyPositionLayoutMarksOnTheBeamAreItsMarkingInfo()
        {
            var beam = new BeamFixture();
            // Only this mark counts. The nail has a different command, and the second mark has no
            // host.
            var mark = beam.Detail("position layout mark", host: beam.E);
            beam.Detail("nail", host: beam.E);
            beam.Detail("position layout mark");

            Assert.Equal(new[] { mark }, new MarkingInfoCollectorByHostedDetailItem().Collect((FamilyInstance)beam.E));
        }
    }
}
