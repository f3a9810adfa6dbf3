using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using EltaTo.ElementExtentions;

namespace EltaTo.Revit.Extentions.BIDGUI.Utils
{
    /// <summary>
    /// Reads the elements behind the rows of a bid data grid. Each row of the table built by
    /// TableBuilder carries its ElementInfoCS in the hidden column "ZALTEZAElementHid".
    /// </summary>
    public static class BidDataUtils
    {
        public const string ElementColumnName = "ZALTEZAElementHid";

        /// <summary>
        /// Elements of every row, in row order; rows without an element are skipped.
        /// </summary>
        public static List<Element> GetGridViewRowsElements(this DataGridView dataGridView, string elementColumnName = ElementColumnName)
        {
            if (dataGridView == null)
            {
                return new List<Element>();
            }
            return GetRowsElements(dataGridView.Rows.Cast<DataGridViewRow>(), elementColumnName);
        }

        /// <summary>
        /// ElementInfoCS of every row, in row order; rows without one are skipped.
        /// </summary>
        public static List<ElementInfoCS> GetGridViewRowsElementInfos(this DataGridView dataGridView)
        {
            List<ElementInfoCS> result = new List<ElementInfoCS>();
            if (dataGridView == null || !dataGridView.Columns.Contains(ElementColumnName))
            {
                return result;
            }
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if (row.Cells[ElementColumnName].Value is ElementInfoCS elementInfo)
                {
                    result.Add(elementInfo);
                }
            }
            return result;
        }

        /// <summary>
        /// Elements of the rows that hold a selected cell, each row once, in the order the cells
        /// were selected.
        /// </summary>
        public static List<Element> GetSelectedElements(this DataGridView dataGridView)
        {
            if (dataGridView == null)
            {
                return new List<Element>();
            }
            IEnumerable<DataGridViewRow> rows = dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(cell => cell.OwningRow).Distinct();
            return GetRowsElements(rows, ElementColumnName);
        }

        private static List<Element> GetRowsElements(IEnumerable<DataGridViewRow> rows, string elementColumnName)
        {
            List<Element> result = new List<Element>();
            foreach (DataGridViewRow row in rows)
            {
                if (row == null || row.DataGridView == null || !row.DataGridView.Columns.Contains(elementColumnName))
                {
                    continue;
                }
                object value = row.Cells[elementColumnName].Value;
                Element element = value is ElementInfoCS elementInfo ? elementInfo.Element : value as Element;
                if (element != null)
                {
                    result.Add(element);
                }
            }
            return result;
        }
    }
}
