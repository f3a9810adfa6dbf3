/*
 * Checks the storage schemas that keep layout and panel data. Layout curve data saved on an
 * element reads back, and the paneling and framing schemas keep separate data on one element.
 * Reads with no data or no element give null or false, host records are kept one per host, and a
 * created panel record can be saved, read and deleted.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.SplitExtentions.Models;
using EltaTo.SplitExtentions.Persistance.Schemas;
using Xunit;

namespace Program.Tests.SplitExtentions
{
    public class LayoutCurvePersistanceTests
    {
        [Fact]
        public void Layout_data_saved_on_an_element_reads_back()
        {
            var schema = LayoutCurvePersistanceSchema.CreatePanelingLayoutCurveDataSchema();
            var element = SplitModel.NewLine(new Document());

            schema.SaveInfo(element, new LayoutCurve { HostGuid = "roof-1", UID = "line-1" });
            var read = schema.GetLayoutCurveInfoFromElement(element);

            // Once data is saved, HasHostInfo is true and both strings read back unchanged.
            Assert.True(schema.HasHostInfo(element));
            Assert.Equal("roof-1", read.HostGuid);
            Assert.Equal("line-1", read.UID);
        }

        [Fact]
        public void Paneling_and_framing_data_live_side_by_side_and_delete_apart()
        {
            var paneling = LayoutCurvePersistanceSchema.CreatePanelingLayoutCurveDataSchema();
            var framing = LayoutCurvePersistanceSchema.CreateFramigLayoutCurveDataSchema();
            var element = SplitModel.NewLine(new Document());

            // Saving paneling data a second time replaces the earlier paneling value, and deleting
            // the framing data leaves the paneling data in place.
            paneling.SaveInfo(element, new LayoutCurve { HostGuid = "panels" });
            framing.SaveInfo(element, new LayoutCurve { HostGuid = "frames" });
            paneling.SaveInfo(element, new LayoutCurve { HostGuid = "panels-2" });
            framing.DeleteAllFrom(element);

            Assert.Equal("panels-2", paneling.GetLayoutCurveInfoFromElement(element).HostGuid);
            Assert.Null(framing.GetLayoutCurveInfoFromElement(element));
            Assert.False(framing.HasHostInfo(element));
        }

        [Fact]
        public void Element_without_data_no_element_or_a_schema_not_built_in_the_session_reads_nothing()
        {
            var schema = LayoutCurvePersistanceSchema.CreatePanelingLayoutCurveDataSchema();
            // GetOrCreateSchema registers the paneling schema. The unsaved schema, with a new
            // Guid, is never created, so GetSchema returns null for it.
            schema.GetOrCreateSchema();
            var unsaved = new LayoutCurvePersistanceSchema { SchemaGuid = Guid.NewGuid(), SchemaName = "Unsaved", FieldName = "Info" };

            Assert.Null(schema.GetLayoutCurveInfoFromElement(SplitModel.NewLine(new Document())));
            // A null element reads as no data, without throwing.
            Assert.Null(schema.GetLayoutCurveInfoFromElement(null));
            Assert.False(schema.HasHostInfo(null));
            Assert.Null(unsaved.GetSchema());
            Assert.False(unsaved.HasHostInfo(SplitModel.NewLine(new Document())));
        }

        [Fact]
        public void Saving_a_host_record_replaces_the_older_one_of_that_host()
        {
            var schema = HostInfoPersistanceSchema.CreateRoofSplitHostDataSchema();
            var doc = new Document();

            schema.Save(doc, new HostInfo { HostGuid = "roof-1" });
            schema.Save(doc, new HostInfo { HostGuid = "roof-2" });
            // Saving roof-1 again replaces its first record, leaving two records in two
            // DataStorage elements, one per host.
            schema.Save(doc, new HostInfo { HostGuid = "roof-1" });

            Assert.Equal(new[] { "roof-1", "roof-2" }, schema.GetAll(doc).Select(x => x.HostGuid).OrderBy(x => x));
            Assert.Equal(2, new FilteredElementCollector(doc).OfClass(typeof(DataStorage)).Count());
        }

        [Fact]
        public void Created_panel_record_reads_back_and_is_gone_after_delete()
        {
            var element = SplitModel.NewLine(new Document());

            // A default SidePanel is enough for the record to exist.
            CreatedPanelPersistanceSchema.SaveInfo(element, new SidePanel());
            Assert.True(CreatedPanelPersistanceSchema.HasHostInfo(element));
            Assert.NotNull(CreatedPanelPersistanceSchema.GetInfoFromElement(element));

            // After the delete, reading gives null.
            CreatedPanelPersistanceSchema.DeleteAllFrom(element);
            Assert.Null(CreatedPanelPersistanceSchema.GetInfoFromElement(element));
        }
    }
}
