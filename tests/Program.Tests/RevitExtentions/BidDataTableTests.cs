/*
 * Tests check how TableBuilder turns selected elements into a DataTable. Each element becomes a
 * row with its type, family, document, mark and chosen parameter values, plus two hidden columns:
 * one holds the element info object itself and one holds its parameter list. Build resets its out
 * lists to null and passes them by ref, and the assertions show the builder fills the full and
 * common parameter lists and the hidden column names. Later tests add a parameter to an existing
 * table, remove rows by element id, and match elements against a saved row filter.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementExtentions;
using EltaTo.ElementExtentions.StorageClasses;
using EltaTo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance;
using EltaTo.Revit.Extentions.BIDGUI.BidDataTableBuilder;
using Xunit;

namespace Program.Tests.RevitExtentions
{
    public class BidDataTableTests
    {
        /// <summary>
        /// The document title is what the Document column shows for every row.
        /// </summary>
        private readonly Document _doc = new Document { Title = "Office" };
        private readonly FamilySymbol _type;

        public BidDataTableTests()
        {
            // Every door uses this one type, so the type's Fire Rating of EI30 reaches all doors,
            // which is why it counts as common to the selection.
            _type = new FamilySymbol(_doc) { Name = "D 900", FamilyName = "Single Door" };
            _type.AddParameter(new InternalDefinition("Fire Rating", SpecTypeId.String.Text), StorageType.String).Set("EI30");
        }

        /// <summary>
        /// A door built without a finish has no Finish parameter at all, not an empty one, so that
        /// parameter is shared by only some doors.
        /// </summary>
        private FamilyInstance Door(string mark, string finish = null)
        {
            var door = new FamilyInstance(_doc) { Symbol = _type };
            door.get_Parameter(BuiltInParameter.ALL_MODEL_MARK).Set(mark);
            if (finish != null)
                door.AddParameter(new InternalDefinition("Finish", SpecTypeId.String.Text), StorageType.String).Set(finish);
            return door;
        }

        private DataTable Build(List<ElementInfoCS> infos, List<ParameterInfo> initial,
            out List<ParameterInfo> all, out List<ParameterInfo> common, out List<string> hidden)
        {
            // The out lists must be assigned before they can be passed on by ref, and the builder
            // replaces these nulls with the lists the tests inspect.
            all = null;
            common = null;
            hidden = null;
            return new TableBuilder(false).BuildTableBySelectedParametersWithAllParametersExtraction(infos, initial,
                ref all, ref common, new DocumentContainer { Doc = _doc }, ref hidden, false);
        }

        [Fact]
        public void ElementsBecomeRowsWithTheirGroupingValuesParametersAndHiddenInfo()
        {
            // Only the first door gets Finish "Oak", so Finish belongs to one of the two elements.
            var doors = new[] { Door("D-01", "Oak"), Door("D-02") };
            var infos = doors.Select(d => new ElementInfoCS(d, true)).ToList();

            // Instance is false here, and the row value EI30 is read from the door's type rather
            // than from the door.
            var fireRating = new ParameterInfo("Fire Rating", StorageType.String, null) { Instance = false };
            var table = Build(infos, new List<ParameterInfo> { ParameterInfo.GetMarkParameterInfo(), fireRating },
                out var all, out var common, out var hidden);

            // Exactly two hidden column names come back, in this order.
            Assert.Equal(new[] { "ZALTEZAElementHid", "ParameterInfoList" }, hidden);
            Assert.Equal(2, table.Rows.Count);
            var first = table.Rows[0];
            Assert.Equal(("D 900", "Single Door", "Office", "D-01", "EI30"),
                ((string)first["Type"], (string)first["Family"], (string)first["Document"], (string)first["Mark"],
                 (string)first["Fire Rating"]));
            // The hidden column holds the very ElementInfoCS object that went in, checked by
            // reference and not by value.
            Assert.Same(infos[1], table.Rows[1]["ZALTEZAElementHid"]);
            // Convert.ToInt64 keeps the check independent of the numeric type the Id column
            // stores.
            Assert.Equal(doors[1].Id.Value, System.Convert.ToInt64(table.Rows[1]["Id"]));
            // A parameter that only one element has is offered, but is not common to the selection.
            Assert.Contains(all, p => p.Name == "Finish");
            Assert.DoesNotContain(common, p => p.Name == "Finish");
            Assert.Contains(common, p => p.Name == "Fire Rating");
        }

        [Fact]
        public void AParameterSelectedLaterIsAddedToTheRowsAndRemovedElementsLoseTheirRows()
        {
            var doors = new[] { Door("D-01", "Oak"), Door("D-02", "Ash") };
            var table = Build(doors.Select(d => new ElementInfoCS(d, false)).ToList(), new List<ParameterInfo>(),
                out _, out _, out _);
            // The Finish column already exists even though no parameter was selected, but its
            // cells stay DBNull until Finish is chosen.
            Assert.True(table.Rows[0].IsNull("Finish"));

            // AddMissingValues fills the new parameter's value into every existing row and also
            // appends it to each row's hidden parameter list.
            TableBuilder.AddMissingValues(new List<ParameterInfo> { new ParameterInfo("Finish", StorageType.String, null) }, ref table);
            Assert.Equal(new[] { "Oak", "Ash" }, table.Rows.Cast<DataRow>().Select(r => (string)r["Finish"]));
            Assert.Contains((List<ParameterInfo>)table.Rows[1]["ParameterInfoList"], p => p.Name == "Finish");

            // Rows are removed by matching the element id value, so only D-02's row remains.
            TableBuilder.RemoveItemsFromDataTable(ref table, new List<long> { doors[0].Id.Value });
            Assert.Equal("D-02", (string)table.Rows.Cast<DataRow>().Single()["Mark"]);
        }

        [Fact]
        public void ASavedRowFilterLetsThroughOnlyElementsWithAllItsValues()
        {
            // A saved filter passes an element only when all three key values match it, and D-03
            // differs only in its mark.
            var filter = new SortFilterSerialization
            {
                RowFilter = new List<KeyValue> { new KeyValue("Family", "Single Door"), new KeyValue("Fire Rating", "EI30"), new KeyValue("Mark", "D-02") },
            };

            Assert.True(filter.CheckElement(new ElementInfoCS(Door("D-02"), false)));
            Assert.False(filter.CheckElement(new ElementInfoCS(Door("D-03"), false)));
        }
    }
}
