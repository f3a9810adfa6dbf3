/*
 * Tests measuring elements into Measurement objects and building dimensions from them. A
 * Measurement projects each added point onto its order direction and keeps one reference per
 * distinct position. A MeasurementCollection merges measurements along one order line into a
 * total. ElementMeasureBuilderByConfiguration sorts elements into the rule's view tabs and gathers
 * their measurements, joining them when a tab says so.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Common.Model;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using EltaTo.Revit.FramingDimensioning.DataAccess.Repositories;
using Xunit;

namespace Program.Tests.FramingDimensioningBusinessLogic
{
    public class ElementMeasuringTests
    {
        private readonly Document _doc = new Document();
        private readonly UIDocument _uiDoc;

        public ElementMeasuringTests()
        {
            // The measurers work in the active view, so one is set on the document.
            _doc.ActiveView = new View(_doc);
            _uiDoc = new UIDocument(_doc);
        }

        private FamilyInstance Beam(double x1, double y1, double x2, double y2) => new FamilyInstance(_doc)
        {
            Category = _doc.Settings.Categories.get_Item(BuiltInCategory.OST_StructuralFraming),
            Location = new LocationCurve(Line.CreateBound(new XYZ(x1, y1, 0), new XYZ(x2, y2, 0))),
        };

        private static MeasureConfiguration FramingConfiguration(bool join)
        {
            // Both tabs exist, but only the horizontal details measure; join decides whether
            // separate beams merge into one measurement.
            var rule = new MeasureRule(new[] { ElementViewType.Horizontal, ElementViewType.Vertical }) { Category = (long)BuiltInCategory.OST_StructuralFraming };
            rule.MeasureDetails[0].HorizontalDetails.Measure = true;
            rule.MeasureDetails[0].HorizontalDetails.JoinMeasurements = join;
            return new MeasureConfiguration { Rules = { rule } };
        }

        [Theory]
        [InlineData(false, new[] { 2, 2 })]
        [InlineData(true, new[] { 4 })]
        public void MeasurementsOfElementsAreGatheredAndGroupedAsTheConfigurationSays(bool join, int[] segments)
        {
            var elements = new[] { Beam(0, 0, 4, 0), Beam(6, 2, 9, 2), Beam(20, 0, 20, 5) }
                .Select(e => new ElementOrLinkedElement(e, _doc));
            var measurer = new ElementMeasurerGeneric(_uiDoc);

            var info = new ElementMeasureBuilderByConfiguration(FramingConfiguration(join)).Build(elements, measurer);

            // The vertical beam lies in the vertical tab, whose details measure nothing.
            var measurements = info.MeasureInfos.Single(i => i.ElementPositionInView == ElementViewType.Horizontal).Measurements;
            Assert.Equal(segments, measurements.Select(m => m.TotalSegements));
            Assert.All(measurements, m => Assert.True(measurer.IsHorizontal(m.OrderDirection)));
            Assert.Empty(info.MeasureInfos.Single(i => i.ElementPositionInView == ElementViewType.Vertical).Measurements);
        }

        [Fact]
        public void SingleElementMeasurerDimensionsAnElementWithTheRuleType()
        {
            var type = new DimensionType(_doc) { Name = "Linear" };
            // The rule names the type by its id as text, which the DimensionTypesRepository
            // resolves to the Linear type.
            var rule = new ElementMeasureRule { DimensionType = new DisplayModel(type.Id.ToString(), "Linear") };
            var measurer = new SingleElementMeasurerGeneric(new DocumentContainer { Doc = _doc, UiDoc = _uiDoc }, rule,
                new DimensionTypesRepository(new EltaTo.Common.ValueProviders.Implementations.QuickProvider<Document>(_doc)), null);

            // The beam from (1,1) to (5,3) spans 4 in x and 2 in y, the two spans expected below.
            var dimensions = measurer.Measure(Beam(1, 1, 5, 3)).ToList();

            // Along the view's right direction and along its up direction.
            Assert.Equal(2, dimensions.Count);
            Assert.All(dimensions, d => Assert.Same(type, d.DimensionType));
            Assert.Equal(new[] { 4.0, 2.0 }, dimensions.Select(d => Span(d)));
            Assert.Null(measurer.Measure(null));
        }

        /// <summary>
        /// Projects each reference's global point onto the dimension line's direction and returns
        /// the distance between the outermost two, rounded to six decimals to hide floating point
        /// noise.
        /// </summary>
        private static double Span(Dimension dimension)
        {
            var line = (Line)dimension.Curve;
            var positions = dimension.References.Cast<Reference>().Select(r => r.GlobalPoint.DotProduct(line.Direction)).ToList();
            return Math.Round(positions.Max() - positions.Min(), 6);
        }

        [Fact]
        public void PointsAreProjectedOnTheOrderLineAndADuplicateKeepsTheFirstReference()
        {
            // With order direction x, the points (0,0), (5,3), (0,7), (3,1) and (-2,1) project to
            // 0, 5, 0, 3 and -2. Since (0,7) repeats position 0, four positions remain, from -2 to
            // 5, a length of 7.
            var measurement = new Measurement(XYZ.BasisX, XYZ.BasisY);
            var first = new Reference(new Element(_doc));
            var duplicate = new Reference(new Element(_doc));

            measurement.Add(new XYZ(0, 0, 0), first);
            measurement.Add(new XYZ(5, 3, 0), new Reference(new Element(_doc)));
            // The repeat keeps the first reference at position 0 and files the later one under its
            // element id in DuplicateReferences.
            measurement.Add(new XYZ(0, 7, 0), duplicate);
            measurement.Add(new XYZ(3, 1, 0), new Reference(new Element(_doc)));
            measurement.Add(new XYZ(-2, 1, 0), new Reference(new Element(_doc)));

            Assert.Equal(4, measurement.TotalSegements);
            Assert.Same(first, measurement[XYZ.Zero]);
            Assert.True(measurement.DuplicateReferences.ContainsKey(duplicate.ElementId.ToString()));
            Assert.True(measurement.FirstMeasure.IsAlmostEqualTo(new XYZ(-2, 0, 0)));
            Assert.True(measurement.LastMeasure.IsAlmostEqualTo(new XYZ(5, 0, 0)));
            Assert.Equal(7, measurement.MeasureLength, 9);
            Assert.Throws<ArgumentNullException>(() => measurement.Add(XYZ.Zero, null));

            // Thinning leaves only the references nearest the start and the end, two here, and
            // clears the duplicate list.
            measurement.RemoveSegmentsOnlyMeasureTwoReferencesClosestToStartEnd();
            Assert.Equal(2, measurement.TotalSegements);
            Assert.Equal(2, measurement.References.Size);
            Assert.Empty(measurement.DuplicateReferences);
        }

        [Fact]
        public void SubsetAndBoundAreStrict()
        {
            Measurement M(params double[] xs)
            {
                var m = new Measurement(XYZ.BasisX, XYZ.BasisY);
                foreach (var x in xs)
                    m.Add(new XYZ(x, 0, 0), new Reference(new Element(_doc)));
                return m;
            }

            // IsSubSetOf is strict: a proper subset passes and an equal set fails. IsBound passes
            // for 0 and 4, the other's outer ends, but not for 0 and 2, whose ends lie inside it.
            Assert.True(M(0, 2).IsSubSetOf(M(0, 2, 4)));
            Assert.False(M(0, 2, 4).IsSubSetOf(M(0, 2, 4)));
            Assert.True(M(0, 4).IsBound(M(0, 2, 4)));
            Assert.False(M(0, 2).IsBound(M(0, 2, 4)));
        }

        [Fact]
        public void CollectionKeepsTheOutermostEndsAndRefusesAnotherOrder()
        {
            Measurement M(XYZ order, double a, double b)
            {
                var m = new Measurement(order, XYZ.BasisY);
                m.Add(new XYZ(a, 0, 0), new Reference(new Element(_doc)));
                m.Add(new XYZ(b, 0, 0), new Reference(new Element(_doc)));
                return m;
            }

            var collection = new MeasurementCollection();
            collection.Add(M(XYZ.BasisX, 0, 3));
            // The reversed measurement runs along -x from 8 to 5. It still lies on the same order
            // line, so the collection accepts it.
            var reversed = M(-XYZ.BasisX, 8, 5);
            collection.Add(reversed);
            collection.Add(M(XYZ.BasisX, 2, 4));

            // The total keeps only the outermost ends, 0 and 8, so it has two positions. The third
            // measurement, from 2 to 4, widens nothing, and the last reference comes from the
            // reversed measurement.
            var total = collection.GetTotalMeasurement();
            Assert.Equal(2, total.TotalSegements);
            Assert.True(collection.FirstMeasure.IsAlmostEqualTo(XYZ.Zero));
            Assert.True(collection.LastMeasure.IsAlmostEqualTo(new XYZ(8, 0, 0)));
            Assert.Same(reversed[new XYZ(8, 0, 0)], collection.LastMeasureReference);
            // An order direction along y is refused with ArgumentException, and an empty
            // collection has no total.
            Assert.Throws<ArgumentException>(() => collection.Add(M(XYZ.BasisY, 0, 1)));
            Assert.Throws<ArgumentNullException>(() => collection.Add(null));
            Assert.Null(new MeasurementCollection().GetTotalMeasurement());
        }
    }
}
