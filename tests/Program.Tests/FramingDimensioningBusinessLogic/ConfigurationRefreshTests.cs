/*
 * Checks how MeasureConfigurationRefreshDimensionTypesHelper relinks the dimension and text note
 * types stored in a configuration to the types present in a document, writing the results back
 * into the rules and settings. A stored type is matched by id first, then by name, and otherwise
 * set to the first type of its kind. When the document has no types at all, the stored type
 * becomes null.
 */
using Autodesk.Revit.DB;
using EltaTo.Common.Model;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Services.Configuration;
using Xunit;

namespace Program.Tests.FramingDimensioningBusinessLogic
{
    public class ConfigurationRefreshTests
    {
        [Fact]
        public void StoredTypesAreRelinkedByIdThenByNameThenToTheFirstType()
        {
            var doc = new Document();
            var linear = new DimensionType(doc) { Name = "Linear" };
            var bold = new DimensionType(doc) { Name = "Bold" };
            var note = new TextNoteType(doc) { Name = "2.5 mm" };
            var rule = new MeasureRule(new[] { ElementViewType.Horizontal });
            // The id matches the Bold type but the stored name is stale, so the refresh must
            // restore the name "Bold".
            rule.CommonDetails.DimensionType = new DisplayModel(bold.Id.ToString(), "Renamed");
            // The id 999 matches no type. The name "Bold" still finds one; "Gone" on the next line
            // finds none and falls to the first type, Linear.
            rule.MeasureDetails[0].HorizontalDetails.DimensionType = new DisplayModel("999", "Bold");
            rule.MeasureDetails[0].VerticalDetails.DimensionType = new DisplayModel("999", "Gone");
            rule.GeneralTextNoteSettings.TextNoteSettings.TextNoteType = new DisplayModel("999", "Gone");
            var configuration = new MeasureConfiguration { Rules = { rule } };

            new MeasureConfigurationRefreshDimensionTypesHelper(doc).Refresh(configuration, null);

            Assert.Equal("Bold", rule.CommonDetails.DimensionType.Name);
            Assert.Equal(bold.Id.ToString(), rule.MeasureDetails[0].HorizontalDetails.DimensionType.Id);
            Assert.Equal(linear.Id.ToString(), rule.MeasureDetails[0].VerticalDetails.DimensionType.Id);
            Assert.Equal(note.Id.ToString(), rule.GeneralTextNoteSettings.TextNoteSettings.TextNoteType.Id);
            // The test never sets the total vertical dimension type, yet the refresh still links
            // it to the first type.
            Assert.Equal(linear.Id.ToString(), configuration.Settings.TotalMeasureDetails.VerticalDimensionType.Id);
        }

        [Fact]
        public void WithoutTypesInTheDocumentStoredTypesBecomeNullAndALaterRefreshFailsSilently()
        {
            var rule = new MeasureRule(new[] { ElementViewType.Horizontal });
            rule.MeasureDetails[0].HorizontalDetails.DimensionType = new DisplayModel("5", "Kept");
            var configuration = new MeasureConfiguration { Rules = { rule } };
            var helper = new MeasureConfigurationRefreshDimensionTypesHelper(new Document());

            helper.Refresh(configuration, null);
            Assert.Null(rule.MeasureDetails[0].HorizontalDetails.DimensionType);

            // The null total type now throws at its id on the first lookup; the error is swallowed.
            helper.Refresh(configuration, null);
            Assert.Null(configuration.Settings.TotalMeasureDetails.VerticalDimensionType);
        }
    }
}
