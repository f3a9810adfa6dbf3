/*
 * Checks two lookups behind the configuration window: which documents a project is made of, and
 * which measure rules may filter by the parameters of other categories.
 */
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using Xunit;

namespace Program.Tests.FramingExtensions4D
{
    public class ConfigurationWindowTests
    {
        [Fact]
        public void AProjectsDocumentsAreItselfAndEachLoadedLinkOnce()
        {
            var doc = new Document { PathName = "house.rvt" };
            var linked = new Document { PathName = "garage.rvt" };
            new RevitLinkInstance(doc) { LinkedDocument = linked };
            // This is a separate document object with the same path as the first link. The
            // expected result leaves it out, so documents are kept once per path.
            new RevitLinkInstance(doc) { LinkedDocument = new Document { PathName = "garage.rvt" } };
            // This link has no loaded document and adds nothing to the result.
            new RevitLinkInstance(doc);

            Assert.Equal(new[] { doc, linked }, DocumentUtils.GetAllDocuments(doc));
        }

        [Fact]
        public void OnlyPointAndLineRulesOfDimensionsFilterByTheParametersOfOtherCategories()
        {
            // Groups 1, 3 and 6 allow multi-category filters. Group 4, set to the structural
            // columns category, does not.
            Assert.True(new MeasureRule { GroupId = 1 }.IsMultiCategoryFiltersAvailable());
            Assert.True(new MeasureRule { GroupId = 3 }.IsMultiCategoryFiltersAvailable());
            Assert.True(new MeasureRule { GroupId = 6 }.IsMultiCategoryFiltersAvailable());
            Assert.False(new MeasureRule { GroupId = 4, Category = (long)BuiltInCategory.OST_StructuralColumns }.IsMultiCategoryFiltersAvailable());
        }
    }
}
