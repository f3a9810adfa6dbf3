/*
 * Checks how layout curves left by a split are found. A category-limited provider supplies
 * candidate elements, and schema filters keep those whose stored data names the wanted host and a
 * UID other than their own. Each test builds its own document through SplitModel.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.SplitExtentions.Models;
using EltaTo.SplitExtentions.Persistance.Schemas;
using EltaTo.SplitExtentions.Providers;
using Xunit;

namespace Program.Tests.SplitExtentions
{
    public class LayoutCurvesProviderTests
    {
        private readonly LayoutCurvePersistanceSchema _schema = LayoutCurvePersistanceSchema.CreatePanelingLayoutCurveDataSchema();

        [Fact]
        public void Copied_layout_curves_of_the_host_are_found_and_point_to_their_element()
        {
            var doc = new Document();
            var original = SplitModel.NewLine(doc, _schema, "roof-1", null);
            // The copy stores the original's UniqueId, while the original stores its own. Only
            // this copy, hosted on roof-1, is expected back.
            var copy = SplitModel.NewLine(doc, _schema, "roof-1", original.UniqueId);
            SplitModel.NewLine(doc, _schema, "roof-2", original.UniqueId);
            SplitModel.NewLine(doc);

            var elementsProvider = new LayoutCurvesProviderFactory("roof-1").Construct(_schema);
            var curves = new LayoutCurvesProvider(_schema, elementsProvider).Provide(doc);

            var curve = Assert.Single(curves);
            Assert.Same(copy, curve.ModelCurve);
            // The result's UID is the copy's own UniqueId, not the UID stored in its data.
            Assert.Equal(copy.UniqueId, curve.UID);
        }

        [Fact]
        public void Curve_driven_elements_of_the_categories_are_provided()
        {
            var doc = new Document();
            var line = SplitModel.NewLine(doc);
            var generic = SplitModel.NewLine(doc, BuiltInCategory.OST_GenericModel);
            SplitModel.NewLine(doc, BuiltInCategory.OST_Walls);
            // This element has the Lines category but is a bare Element with no curve location, so
            // it is expected to be skipped.
            new Element(doc) { Category = Category.GetCategory(doc, BuiltInCategory.OST_Lines) };

            var elements = new CurveDrivenElementsProvider(new List<long> { (long)BuiltInCategory.OST_Lines, (long)BuiltInCategory.OST_GenericModel }).Provide(doc);
            // A null list drops the category limit, so the two lines and the wall make 3.
            var any = new CurveDrivenElementsProvider(null).Provide(doc);

            Assert.Equal(new[] { line, generic }, elements);
            Assert.Equal(3, any.Count);
        }

        [Fact]
        public void Host_filter_without_host_takes_any_layout_data()
        {
            var doc = new Document();
            var withData = SplitModel.NewLine(doc, _schema, "roof-9", null);
            var without = SplitModel.NewLine(doc);

            // A blank host accepts layout data of any host.
            Assert.True(new LayotCurveInfoFilter(_schema, " ").Belongs(withData));
            Assert.False(new LayotCurveInfoFilter(_schema, "roof-1").Belongs(withData));
            Assert.False(new LayotCurveInfoFilter(_schema).Belongs(without));
        }

        [Theory]
        [InlineData("", "other")]
        [InlineData("roof-1", "SELF")]
        public void Uid_filter_refuses_data_without_host_or_of_the_element_itself(string hostGuid, string uid)
        {
            var doc = new Document();
            var element = SplitModel.NewLine(doc);
            element.UniqueId = "self";
            // One case has no host. The other stores a UID equal to "self" except for case, which
            // still counts as the element itself.
            _schema.SaveInfo(element, new LayoutCurve { HostGuid = hostGuid, UID = uid });

            Assert.False(new LayotCurveInfoFilterUidNotEqual(_schema).Belongs(element));
        }

        [Fact]
        public void Provider_gives_no_curves_when_its_elements_fail()
        {
            // The inner exception must not escape, and an empty list comes back instead.
            var curves = new LayoutCurvesProvider(_schema, new FailingProvider()).Provide(new Document());

            Assert.Empty(curves);
        }

        private class FailingProvider : EltaTo.Common.ValueProviders.Interfaces.IValueProvider<Document, List<Element>>
        {
            public List<Element> Provide(Document item) => throw new System.InvalidOperationException();
        }
    }
}
