using System.Collections.Generic;
using System.Windows.Forms;

namespace EltaTo.Revit.Extentions.BIDGUI.Utils
{
    /// <summary>
    /// The scroll position and column widths of a grid, taken before its data is rebuilt and put
    /// back afterwards. Columns are matched by name; positions past the new rows are not restored.
    /// </summary>
    public class DataGridViewState
    {
        private readonly int _firstDisplayedRowIndex;
        private readonly int _horizontalScrollingOffset;
        private readonly Dictionary<string, int> _columnWidths = new Dictionary<string, int>();

        public DataGridViewState(DataGridView dataGridView)
        {
            _firstDisplayedRowIndex = dataGridView.FirstDisplayedScrollingRowIndex;
            _horizontalScrollingOffset = dataGridView.HorizontalScrollingOffset;
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                _columnWidths[column.Name] = column.Width;
            }
        }

        public void RestoreState(DataGridView dataGridView)
        {
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                if (_columnWidths.TryGetValue(column.Name, out int width))
                {
                    column.Width = width;
                }
            }
            if (_firstDisplayedRowIndex >= 0 && _firstDisplayedRowIndex < dataGridView.Rows.Count)
            {
                dataGridView.FirstDisplayedScrollingRowIndex = _firstDisplayedRowIndex;
            }
            dataGridView.HorizontalScrollingOffset = _horizontalScrollingOffset;
        }
    }
}
