/*
 * Checks CutByDetailsOnBeamCollector.SearchForStructuralConnectorsOnBeam on BeamFixture. A detail
 * reaches the beam by host, by super component, or by a void or solid cut registered through
 * InstanceVoidCutUtils or SolidSolidCutUtils. The collector appends one CutInfo per cut to
 * InitialCutouts and records elements through DetailsOnBeam, DetailsOnStart and DetailsOnEnd. The
 * command text decides the cut type, whatever its case, as "Position Layout Mark" shows.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.Enums;
using EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;
using Xunit;

namespace Program.Tests.GeometryParsers
{
    public class CutByDetailsOnBeamCollectorTests
    {
        /// <summary>
        /// collectNails defaults to true, so only the test that passes false leaves nails out.
        /// </summary>
        private static void Collect(BeamFixture beam, bool collectNails = true) =>
            new CutByDetailsOnBeamCollector().SearchForStructuralConnectorsOnBeam(beam, collectNails);

        [Fact]
        public void DetailsOnABeamBecomeItsInitialCuts()
        {
            var beam = new BeamFixture();
            var nail1 = beam.Detail("nail", host: beam.E);
            // The two nails merge into one NailingLine cut that lists both as generating elements.
            var nail2 = beam.Detail("nail", host: beam.E);
            var mark = beam.Detail("Position Layout Mark", host: beam.E);
            // This drill reaches the beam by super component rather than by host.
            var drill = beam.Detail("drill", superComponent: beam.E);
            var nestedParent = beam.Detail("nested", host: beam.E);
            // The hosted "nested" parent gets no cut of its own. Its "lap" child yields the
            // Parametrized cut and is that cut's cutting element.
            var nestedChild = beam.Detail("lap", superComponent: nestedParent);
            // A drill with no link to the beam is ignored.
            beam.Detail("drill");

            Collect(beam);

            // The cut order differs from the stored-detail order below, which puts drill before
            // mark. Both orders are asserted.
            Assert.Equal(
                new List<CutType> { CutType.NailingLine, CutType.DrillByDetail, CutType.PositionLayoutMark, CutType.Parametrized },
                beam.InitialCutouts.Select(c => c.Type).ToList());
            Assert.Equal(new Element[] { nail1, nail2 }, beam.InitialCutouts[0].GeneratingElements);
            Assert.Same(nestedChild, beam.InitialCutouts[3].CuttingElement);
            Assert.Equal(new Element[] { nail1, nail2, drill, mark, nestedChild }, beam.DetailsStored);
        }

        [Fact]
        public void AnElementFoundBySeveralRoutesIsRecordedOnceAndNailsOnlyWhenAskedFor()
        {
            var beam = new BeamFixture();
            beam.Detail("nail", host: beam.E);
            var housing = beam.Detail("housing", host: beam.E);
            // The housing reaches the beam by host, by a void cut and by a solid cut, yet gives
            // one cut and one stored element.
            InstanceVoidCutUtils.AddInstanceVoidCut(beam.Doc, beam.E, housing);
            SolidSolidCutUtils.AddCutBetweenSolids(beam.Doc, beam.E, housing);

            // With collectNails false the hosted nail gives neither a cut nor a stored detail.
            Collect(beam, collectNails: false);

            Assert.Equal(CutType.HousingByDetail, Assert.Single(beam.InitialCutouts).Type);
            Assert.Equal(new Element[] { housing }, beam.DetailsStored);
        }

        [Fact]
        public void ADovetailRectangleDetailIsATenonAtTheNearerEndOrAMortiseAcrossTheBeam()
        {
            var beam = new BeamFixture();
            var other = new FamilyInstance(beam.Doc);
            // These three are hosted by another element and reach the beam only through void cuts.
            // The one at x = 0.2 facing -X becomes a tenon on the left and is a start detail.
            var atStart = beam.Detail("dovetail rectangle mortise", host: other, x: 0.2, facing: XYZ.BasisX.Negate());
            // At x = 9 facing +X, this one becomes a tenon on the right and is an end detail.
            var atEnd = beam.Detail("dovetail rectangle mortise", host: other, x: 9, facing: XYZ.BasisX);
            // Facing +Y across the beam, this one becomes a mortise with no end position.
            var across = beam.Detail("dovetail rectangle mortise", host: other, x: 5, facing: XYZ.BasisY);
            foreach (var d in new[] { atStart, atEnd, across })
                InstanceVoidCutUtils.AddInstanceVoidCut(beam.Doc, beam.E, d);
            var hostedInside = beam.Detail("dovetail rectangle mortise", host: beam.E, x: 5, facing: XYZ.BasisY);
            // At x = 20 this detail lies beyond the beam's 0 to 10 span and adds no cut, which
            // leaves four.
            beam.Detail("dovetail rectangle mortise", host: beam.E, x: 20, facing: XYZ.BasisY);

            Collect(beam);

            Assert.Equal(
                new[] { (CutType.DovetailRectangleTenon, CutPosition.Left), (CutType.DovetailRectangleTenon, CutPosition.Right), (CutType.DovetailRectangleMortise, CutPosition.None), (CutType.DovetailRectangleMortise, CutPosition.None) },
                beam.InitialCutouts.Select(c => (c.Type, c.Position)));
            Assert.Equal(new Element[] { atStart }, beam.DetailsOnStart());
            Assert.Equal(new Element[] { atEnd }, beam.DetailsOnEnd());
            Assert.Same(hostedInside, beam.InitialCutouts[3].CuttingElement);
        }

        [Fact]
        public void ARoundedTenonNestedInTheBeamShapesItsEndAndIsSkippedWithoutALocationCurve()
        {
            var beam = new BeamFixture();
            var other = new FamilyInstance(beam.Doc);
            // Nested by super component at x = 9.9, near the end at 10, this becomes a
            // RoundedTenon on the right and an end detail.
            var tenon = beam.Detail("rounded tenon", superComponent: beam.E, x: 9.9);
            // Hosted elsewhere but cutting the beam through a void, this becomes a
            // RoundedTenonMortise.
            var mortise = beam.Detail("rounded tenon", host: other);
            InstanceVoidCutUtils.AddInstanceVoidCut(beam.Doc, beam.E, mortise);

            Collect(beam);

            Assert.Equal(
                new[] { (CutType.RoundedTenon, CutPosition.Right), (CutType.RoundedTenonMortise, CutPosition.None) },
                beam.InitialCutouts.Select(c => (c.Type, c.Position)));
            Assert.Equal(new Element[] { tenon }, beam.DetailsOnEnd());

            // With no location curve nothing is cut. DetailsStored becomes empty rather than null,
            // so DetailsOnBeam was still called.
            var noCurve = new BeamFixture() { LC_by_Solids = null };
            noCurve.Detail("rounded tenon", superComponent: noCurve.E);
            Collect(noCurve);
            Assert.Empty(noCurve.InitialCutouts);
            Assert.Empty(noCurve.DetailsStored);
        }

        [Fact]
        public void ASlotCountsOnlyForAStructuralFramingDetail()
        {
            var beam = new BeamFixture();
            var framingSlot = beam.Detail("slot", host: beam.E);
            framingSlot.Category = new Category(BuiltInCategory.OST_StructuralFraming, "Structural Framing", CategoryType.Model);
            // This slot keeps the category Detail leaves unset, so it gives no cut.
            beam.Detail("slot", host: beam.E);

            Collect(beam);

            Assert.Same(framingSlot, Assert.Single(beam.InitialCutouts).CuttingElement);
            Assert.Equal(CutType.SlotByStructuralFramingDetail, beam.InitialCutouts[0].Type);
        }

        [Fact]
        public void ABeamThatIsNotAFamilyInstanceGetsNothing()
        {
            // With a Wall as the beam nothing is collected. DetailsStored stays null, so
            // DetailsOnBeam was never called.
            var beam = new BeamFixture(beamIsFamilyInstance: false);
            beam.Detail("drill", host: beam.E);

            Collect(beam);

            Assert.Empty(beam.InitialCutouts);
            Assert.Null(beam.DetailsStored);
        }
    }
}
