using System.Windows.Forms;
using Autodesk.Revit.UI;
using EltaTo.Revit.Extentions.DrawDataTable;

namespace EltaTo.Revit.Extentions.BidInterface
{
    /// <summary>
    /// A grid's data drawn into the model as a table, through the form that lets the user choose
    /// its columns.
    /// </summary>
    public static class BidInterface
    {
        /// <summary>Opens the table form beside the calling form.</summary>
        public static void DrawTable(DataGridView dataGridView, UIApplication uiApp, string caption)
        {
            new TableDataFormatForm(dataGridView, uiApp, caption).Show();
        }

        /// <summary>Opens the table form and waits until it is closed.</summary>
        public static void DrawTableModal(DataGridView dataGridView, UIApplication uiApp, string caption)
        {
            using (var form = new TableDataFormatForm(dataGridView, uiApp, caption))
            {
                form.ShowDialog();
            }
        }
    }
}
