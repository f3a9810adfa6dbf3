using System.Windows.Controls;

namespace EltaTo.Wpf.Styles.CustomTemplates.DataGrids
{
    /// <summary>
    /// The data grid of the windows, in their common style.
    /// </summary>
    public class BaseDataGrid : DataGrid
    {
    }
}
