/*
 * A Revit dialog that turns the visible contents of a WinForms grid into text notes. The
 * constructor fills a check list from the grid's visible columns. Clicking OK runs DrawTable,
 * which creates every note inside one transaction named after the dialog caption. The form then
 * closes with DialogResult.OK.
 */
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.UnitUtilities;

namespace EltaTo.Revit.Extentions.DrawDataTable
{
    /// <summary>
    /// Lets the user choose which of a grid's visible columns go into the table, then draws the
    /// table as text notes in the active view: the headers in the first line, one line per
    /// visible row below, each column 40 mm right of the one before and each line 8 mm lower.
    /// </summary>
    public class TableDataFormatForm : System.Windows.Forms.Form
    {
        private readonly DataGridView _dataGridView;
        private readonly UIApplication _uiApp;
        private readonly CheckedListBox _columns = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };

        public TableDataFormatForm(DataGridView dataGridView, UIApplication uiApp, string caption)
        {
            _dataGridView = dataGridView;
            _uiApp = uiApp;
            Text = caption ?? string.Empty;
            ShowIcon = false;
            Size = new Size(300, 400);

            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                // Hidden grid columns are never offered. Visible ones start checked, so pressing
                // OK without changes draws them all.
                if (column.Visible)
                    _columns.Items.Add(column.Name, true);
            }

            var ok = new Button { Text = "OK", Dock = DockStyle.Bottom };
            ok.Click += (sender, e) =>
            {
                DrawTable();
                DialogResult = DialogResult.OK;
                Close();
            };
            Controls.Add(_columns);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        private void DrawTable()
        {
            Document document = _uiApp.ActiveUIDocument.Document;
            Autodesk.Revit.DB.View view = _uiApp.ActiveUIDocument.ActiveView;
            // Uses the first text note type the collector returns. If the document has none, the
            // invalid ID is passed on.
            ElementId textTypeId = new FilteredElementCollector(document).OfClass(typeof(TextNoteType)).FirstElement()?.Id ?? ElementId.InvalidElementId;
            double columnWidth = 40.0.DUT_MILLIMETERS_ToApi();
            double lineHeight = 8.0.DUT_MILLIMETERS_ToApi();

            using (var transaction = new Transaction(document, Text))
            {
                transaction.Start();
                int columnIndex = 0;
                // Columns are placed in list order, and columnIndex counts only checked ones, so
                // unchecked columns leave no gap. For example, the third checked column sits at 80
                // mm.
                foreach (string columnName in _columns.CheckedItems)
                {
                    double x = columnIndex * columnWidth;
                    // Header notes lie on y = 0, starting at the model origin. Row notes go
                    // downward into negative y.
                    TextNote.Create(document, view.Id, new XYZ(x, 0, 0), _dataGridView.Columns[columnName].HeaderText, textTypeId);
                    // The line counter counts only drawn rows, so hidden rows and the new-row
                    // placeholder leave no gap. With rows visible, hidden, visible, the notes land
                    // at -8 mm and -16 mm.
                    int line = 1;
                    foreach (DataGridViewRow row in _dataGridView.Rows)
                    {
                        if (!row.Visible || row.IsNewRow)
                            continue;
                        // Convert.ToString turns a null cell value into an empty string.
                        TextNote.Create(document, view.Id, new XYZ(x, -line * lineHeight, 0), System.Convert.ToString(row.Cells[columnName].Value), textTypeId);
                        line++;
                    }

                    columnIndex++;
                }

                transaction.Commit();
            }
        }
    }
}
