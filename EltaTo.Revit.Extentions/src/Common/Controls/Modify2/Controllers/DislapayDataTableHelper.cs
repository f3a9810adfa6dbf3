/*
 * Declares a contract that derives a temporary table from a source table, grouping fields and
 * visible columns and shows it in a grid. An internal contract exposes invisible grouping fields.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace EltaTo.Revit.Extentions.Common.Controls.Modify2.Controllers
{
    public interface IDislapayDataTable
    {
        DataTable GetTmpTable(DataTable dataTable, List<string> groupFields, List<string> visibleColumns);
        void ShowTmpTable(DataTable t, bool RefreshDataNeeded, DataGridView dataGridView, List<string> _groupFields, DataTable _dataTable, ParameterDataManager ParameterData, System.EventHandler DataSourceChanged, Dictionary<string, int> _columnsWidths);
    }

    internal interface ITreeViewInvisbleGroupingFields
    {
        List<string> InvisibleGroupingFields { get; set; }
    }

}
