/*
 * Shows Revit elements in an editable grid and writes the edits back into the model. The
 * constructor only builds the controls; the ShowDialog overload must then be called, which fills
 * the grid from the elements, restores the saved window bounds and opens the dialog modally.
 * OnCellValueChanged records every edit of an editable cell in _changedValues. OnFormClosing saves
 * the bounds on any close, but writes the recorded values into the model only when the dialog ends
 * with OK. While the dialog is open, the grid can also be written to a CSV file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.ElementExtentions;
using EltaTo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance;
using EltaTo.Utilities.AppDomainUtils;
using Form = System.Windows.Forms.Form;

namespace EltaTo.Revit.Extentions.UValue
{
    /// <summary>
    /// Lists elements (or types) with the information columns the user chose and the parameters
    /// that can be written, and writes the values changed in the list into the elements when the
    /// dialog closes with OK. Elements of linked documents are shown but not changed. The window's
    /// place and size are kept in the settings file the form is made with.
    /// </summary>
    public class ModifyForm : Form
    {
        /// <summary>
        /// Name of the hidden first column whose cells hold each row's ElementInfoCS object;
        /// WriteChangedValues reads it back to reach the element. Info columns are named with an
        /// "info_" prefix and parameter columns by the bare parameter name, so an info field and a
        /// parameter with the same name never share a column name.
        /// </summary>
        private const string ElementColumn = "ElementInfo";

        private readonly string _settingsFileName;
        private readonly DataGridView _grid;
        private readonly Button _buttonExportToExcel;
        /// <summary>
        /// Last text typed into each edited cell, keyed by the cell, so editing one cell twice
        /// keeps only the final text; it is cleared whenever the grid is refilled or the values are
        /// written.
        /// </summary>
        private readonly Dictionary<DataGridViewCell, string> _changedValues = new Dictionary<DataGridViewCell, string>();
        /// <summary>
        /// Replaced by the ShowDialog overload, so the lists given to the constructor only matter
        /// until then.
        /// </summary>
        private List<ElementInfoCS> _elements;
        private HashSet<ElementInfoCS> _selectedElements;

        public ModifyForm(UIApplication uiApp, List<Document> documents, List<ElementInfoCS> elements,
            HashSet<ElementInfoCS> selectedElements, string settingsFileName)
        {
            _elements = elements;
            _selectedElements = selectedElements;
            _settingsFileName = settingsFileName;

            _grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect
            };
            // Subscribed before the grid is filled, so FillGrid's own value assignments raise this
            // event too; that is why FillGrid clears the record afterwards.
            _grid.CellValueChanged += OnCellValueChanged;

            _buttonExportToExcel = new Button { Text = "Export to Excel", AutoSize = true };
            _buttonExportToExcel.Click += (sender, args) => ExportToCsv();
            var buttonOk = new Button { Text = "OK", DialogResult = DialogResult.OK, AutoSize = true };
            var buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, AutoSize = true };
            // Right-to-left flow puts the first added control at the right edge: Cancel at the far
            // right, then OK, then the export button.
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(buttonCancel);
            buttons.Controls.Add(buttonOk);
            buttons.Controls.Add(_buttonExportToExcel);

            // The grid is added before the bottom panel so that docking lays out the panel first
            // and the filling grid takes only the space above it.
            Controls.Add(_grid);
            Controls.Add(buttons);
            // Enter and Esc press OK and Cancel; both buttons carry a DialogResult, so clicking
            // either closes the modal dialog and raises FormClosing.
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            StartPosition = FormStartPosition.CenterScreen;
            Size = new Size(900, 600);
            FormClosing += OnFormClosing;
        }

        /// <summary>
        /// Hides the export button; no call in this class shows it again.
        /// </summary>
        public void HideExportoExcelButton()
        {
            _buttonExportToExcel.Visible = false;
        }

        /// <summary>
        /// Shows the elements of the category, the selected ones highlighted, with the columns
        /// the controller keeps chosen (all it offers when nothing is chosen yet) and, after them,
        /// the parameters that can be written: those every element has, or with
        /// commonParametersOnly off those any element has.
        /// </summary>
        public DialogResult ShowDialog(UIApplication uiApp, List<Document> documents, List<ElementInfoCS> elements,
            HashSet<ElementInfoCS> selectedElements, ElementInfoController columnsController, BuiltInCategory category,
            bool commonParametersOnly)
        {
            _elements = elements;
            _selectedElements = selectedElements;
            // The category's label becomes the window title and also the name of every transaction
            // WriteChangedValues opens.
            Text = LabelUtils.GetLabelFor(category);

            FillGrid(GetInfoColumns(columnsController), GetParameterColumns(elements, commonParametersOnly));
            // Bounds are applied after the grid is built and before the window appears, so a saved
            // size and place win over the centred default.
            LoadBounds();
            return ShowDialog();
        }

        /// <summary>
        /// Family and Type always come first. The fields selected in the controller follow; when
        /// none are selected, every field of its filter follows; when neither exists, nothing more
        /// is added. A name already in the list is skipped, so selected fields {Type, Mark} give
        /// Family, Type, Mark.
        /// </summary>
        private static List<string> GetInfoColumns(ElementInfoController columnsController)
        {
            var columns = new List<string> { "Family", "Type" };
            columnsController.GetFilter(out var filter, out var filterSelected);
            var chosen = filterSelected?.Fields != null && filterSelected.Fields.Count > 0
                ? filterSelected.Fields
                : filter?.Fields?.Select(f => f.Name).ToList() ?? new List<string>();
            columns.AddRange(chosen.Where(name => !columns.Contains(name)));
            return columns;
        }

        /// <summary>
        /// Elements without a Revit element are ignored, so they neither add names nor empty an
        /// intersection. Example: A with {Mark, Comments} and B with {Mark, Width} give {Mark} for
        /// common parameters and {Comments, Mark, Width} otherwise; no elements give no columns.
        /// </summary>
        private static List<string> GetParameterColumns(List<ElementInfoCS> elements, bool commonParametersOnly)
        {
            var perElement = elements
                .Where(info => info.Element != null)
                .Select(info => WritableParameters(info.Element).Select(p => p.Definition.Name).ToList())
                .ToList();
            if (perElement.Count == 0)
            {
                return new List<string>();
            }

            IEnumerable<string> names = perElement[0];
            foreach (var list in perElement.Skip(1))
            {
                names = commonParametersOnly ? names.Intersect(list) : names.Union(list);
            }

            // Distinct also covers the single-element case, whose own list can repeat a name, so
            // each name gets one column; sorting fixes the column order.
            return names.Distinct().OrderBy(n => n).ToList();
        }

        private static IEnumerable<Parameter> WritableParameters(Element element)
        {
            // Only parameters that can be set and that hold a value other than an element id are
            // offered as columns.
            return element.Parameters.Cast<Parameter>()
                .Where(p => !p.IsReadOnly && p.StorageType != StorageType.None && p.StorageType != StorageType.ElementId);
        }

        private void FillGrid(List<string> infoColumns, List<string> parameterColumns)
        {
            // Everything is reset, so the grid can be filled again for another set of elements.
            _grid.Columns.Clear();
            _grid.Rows.Clear();
            _changedValues.Clear();
            _grid.Columns.Add(new DataGridViewTextBoxColumn { Name = ElementColumn, Visible = false });
            foreach (var name in infoColumns)
            {
                _grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "info_" + name, HeaderText = name, ReadOnly = true });
            }

            foreach (var name in parameterColumns)
            {
                _grid.Columns.Add(new DataGridViewTextBoxColumn { Name = name, HeaderText = name });
            }

            foreach (var info in _elements)
            {
                // Rows.Add returns the new row's index.
                var row = _grid.Rows[_grid.Rows.Add()];
                row.Cells[ElementColumn].Value = info;
                foreach (var name in infoColumns)
                {
                    row.Cells["info_" + name].Value = ElementInfoCS.GetValueString(info, name);
                }

                foreach (var name in parameterColumns)
                {
                    // In union mode an element may lack a column's parameter; its cell then stays
                    // empty and read-only. LookupParameter finds the parameter by name, the same
                    // way WriteChangedValues does.
                    var parameter = info.Element?.LookupParameter(name);
                    var cell = row.Cells[name];
                    cell.Value = parameter == null ? null : ParameterText(parameter);
                    // A cell is editable only when the element is writable and has that parameter,
                    // and the parameter itself is writable.
                    cell.ReadOnly = info.ReadOnly || parameter == null || parameter.IsReadOnly;
                }

                row.Selected = _selectedElements != null && _selectedElements.Contains(info);
            }

            // Setting the values above raised OnCellValueChanged while the parameter cells were
            // still editable, which recorded every filled cell as changed. Clearing drops those
            // entries, so only the user's edits get written.
            _changedValues.Clear();
        }

        /// <summary>
        /// String parameters show their raw text and the others their formatted value with units.
        /// WriteChangedValues writes back with Set and SetValueString the same way, so the text
        /// shown is the form in which it is read back.
        /// </summary>
        private static string ParameterText(Parameter parameter)
        {
            return parameter.StorageType == StorageType.String ? parameter.AsString() : parameter.AsValueString();
        }

        /// <summary>
        /// Header cells (index -1) are ignored, and read-only cells are never recorded.
        /// </summary>
        private void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }

            var cell = _grid.Rows[e.RowIndex].Cells[e.ColumnIndex];
            if (!cell.ReadOnly)
            {
                // A cleared cell is recorded as an empty string.
                _changedValues[cell] = cell.Value?.ToString() ?? "";
            }
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // Bounds are saved on every close, Cancel included, and before any values are written.
            SaveBounds();
            // DialogResult is OK only when the OK button closed the dialog; closing the window
            // with its close box ends it as Cancel.
            if (DialogResult == DialogResult.OK)
            {
                WriteChangedValues();
            }
        }

        /// <summary>
        /// Writes the changed cells into the elements' parameters, one transaction a document; a
        /// value the parameter does not take is left out.
        /// </summary>
        private void WriteChangedValues()
        {
            // Each change finds its element through the hidden column of its row and is grouped by
            // that element's document, so edits in two documents give two transactions, each named
            // after the window title.
            foreach (var byDocument in _changedValues.GroupBy(c => ((ElementInfoCS)_grid.Rows[c.Key.RowIndex].Cells[ElementColumn].Value).Element.Document))
            {
                using (var transaction = new Transaction(byDocument.Key, Text))
                {
                    transaction.Start();
                    foreach (var change in byDocument)
                    {
                        var info = (ElementInfoCS)_grid.Rows[change.Key.RowIndex].Cells[ElementColumn].Value;
                        // A parameter column's name is the parameter name, so the element's
                        // parameter is found again by that name.
                        var parameter = info.Element.LookupParameter(_grid.Columns[change.Key.ColumnIndex].Name);
                        if (parameter == null || parameter.IsReadOnly)
                        {
                            continue;
                        }

                        if (parameter.StorageType == StorageType.String)
                        {
                            parameter.Set(change.Value);
                        }
                        else
                        {
                            parameter.SetValueString(change.Value);
                        }
                    }

                    // The transaction is committed even when every change for that document was
                    // skipped.
                    transaction.Commit();
                }
            }

            // Emptied so that a later pass cannot write the same values again.
            _changedValues.Clear();
        }

        /// <summary>
        /// Writes the list as shown, a line a row with the values separated by semicolons, to a
        /// file the user picks.
        /// </summary>
        private void ExportToCsv()
        {
            using (var dialog = new SaveFileDialog { Filter = "CSV (*.csv)|*.csv" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                // Only visible columns are written, which leaves out the hidden element column;
                // the header texts form the first line, and an empty cell becomes an empty field.
                var columns = _grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).ToList();
                var lines = new List<string> { string.Join(";", columns.Select(c => c.HeaderText)) };
                lines.AddRange(_grid.Rows.Cast<DataGridViewRow>()
                    .Select(r => string.Join(";", columns.Select(c => r.Cells[c.Index].Value?.ToString() ?? ""))));
                System.IO.File.WriteAllLines(dialog.FileName, lines);
            }
        }

        /// <summary>
        /// Applies the rectangle stored in the settings file. A rectangle without positive width
        /// and height is ignored, and any exception while reading keeps the window centred.
        /// </summary>
        private void LoadBounds()
        {
            try
            {
                if (ApplicationData.DeserializeXml(typeof(Rectangle), _settingsFileName) is Rectangle bounds
                    && bounds.Width > 0 && bounds.Height > 0)
                {
                    // Manual is needed; otherwise the form would centre itself and ignore the
                    // location in Bounds.
                    StartPosition = FormStartPosition.Manual;
                    Bounds = bounds;
                }
            }
            catch (Exception)
            {
                StartPosition = FormStartPosition.CenterScreen;
            }
        }

        /// <summary>
        /// Stores the current bounds; a failure to write is swallowed, so closing and writing the
        /// values still go on.
        /// </summary>
        private void SaveBounds()
        {
            try
            {
                ApplicationData.SerializeXml(Bounds, _settingsFileName);
            }
            catch (Exception)
            {
                // The window opens centred next time.
            }
        }
    }
}
