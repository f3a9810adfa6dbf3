using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace EltaTo.Revit.Extentions.VB
{
    /// <summary>
    /// The categories chosen for a quantity analysis and the fields their elements are grouped by,
    /// in grouping order.
    /// </summary>
    public class zaltezaChoosedCategories
    {
        public List<zaltezaChoosedCategoryGroupingField> GroupingFields = new List<zaltezaChoosedCategoryGroupingField>();

        /// <summary>The ids of the categories whose elements are analysed.</summary>
        public List<Autodesk.Revit.DB.ElementId> CategoryIds = new List<Autodesk.Revit.DB.ElementId>();

        public string[] GetGroupingFieldsFieldNames()
        {
            return GroupingFields.Select(field => field.FieldName).ToArray();
        }

        /// <summary>A DataView sort string over the grouping fields, in grouping order.</summary>
        public string GetGroupingFieldsSortString()
        {
            return string.Join(", ", GroupingFields.Select(field => "[" + field.FieldName + "]"));
        }

        /// <summary>
        /// The elements-table filter of a count cell: the grouping values of the cell's row and the
        /// element name its column stands for.
        /// </summary>
        public string GetDataGridCellFilter(DataGridViewCell cell)
        {
            DataGridViewRow row = cell.DataGridView.Rows[cell.RowIndex];
            IEnumerable<string> filters = GroupingFields
                .Select(field => MyDataSet.GetString4RowFilter(field.FieldName, row.Cells[field.FieldName].Value))
                .Concat(new[] { MyDataSet.GetString4RowFilter("Name", cell.DataGridView.Columns[cell.ColumnIndex].Name) });
            return string.Join(" AND ", filters);
        }

        /// <summary>Puts the localized captions on the grouping-field columns of the grid.</summary>
        public void SetMultilanguage(DataGridView dataGridView)
        {
            foreach (zaltezaChoosedCategoryGroupingField field in GroupingFields)
            {
                string fieldName = field.FieldName;
                if (dataGridView.Columns.Contains(fieldName))
                    dataGridView.Columns[fieldName].HeaderText = Translate(ref fieldName);
            }
        }

        /// <summary>The localized caption of a field; the field name where none is known.</summary>
        public static string Translate(ref string fieldName)
        {
            return Ac.Mui.Localization.GetString(fieldName, fieldName);
        }
    }
}
