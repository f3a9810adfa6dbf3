using System;
using System.Data;
using System.Linq;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.Extentions.VB
{
    /// <summary>
    /// The quantity analysis: the model's elements of the chosen categories ("Elements" table: a
    /// row per element with its "Name" and its grouping-field values) and their counts
    /// ("ElementCounts" table: a row per combination of grouping values, the grouping fields as
    /// first columns, then one Int32 column per element name).
    /// </summary>
    public class AnalyzeQuantities
    {
        public DataSet _dsData = new DataSet();
        public UIApplication _uiApp;
        public string _transactionGroupName;
        public zaltezaChoosedCategories categoriesAndGroups;

        /// <summary>
        /// Counts the elements by grouping values and name into the "ElementCounts" table. A name
        /// with no element in a group leaves its cell empty (DBNull).
        /// </summary>
        public void CountElements()
        {
            DataTable elements = _dsData.Tables["Elements"];
            string[] groupingFields = categoriesAndGroups.GetGroupingFieldsFieldNames();

            var counts = new DataTable("ElementCounts");
            foreach (string field in groupingFields)
                counts.Columns.Add(field, elements.Columns[field].DataType);

            var names = elements.Rows.Cast<DataRow>().Select(row => Convert.ToString(row["Name"])).Distinct().OrderBy(name => name, StringComparer.CurrentCulture);
            foreach (string name in names)
                counts.Columns.Add(name, typeof(int));

            var groups = elements.Rows.Cast<DataRow>().GroupBy(
                row => string.Join("\u0001", groupingFields.Select(field => row[field] is DBNull ? "\u0000" : Convert.ToString(row[field]))));
            foreach (var group in groups)
            {
                DataRow countRow = counts.NewRow();
                foreach (string field in groupingFields)
                    countRow[field] = group.First()[field];
                foreach (var byName in group.GroupBy(row => Convert.ToString(row["Name"])))
                    countRow[byName.Key] = byName.Count();
                counts.Rows.Add(countRow);
            }

            if (_dsData.Tables.Contains("ElementCounts"))
                _dsData.Tables.Remove("ElementCounts");
            _dsData.Tables.Add(counts);
        }
    }
}
