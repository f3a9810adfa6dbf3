/*
 * Provides a dialog with two grids in which the user picks parameters from an available list and
 * arranges them in a selected list, which is returned as ParameterInfo objects in their final
 * order. The constructor that takes dictionaries sorts the full set and fills two DataTables,
 * available and selected, which have the same columns. It binds them to dgAvailable and
 * dgSelected. Rows then move between the tables as copies on add, remove or double-click, and Move
 * Up and Move Down reorder the selected table in place. The selectedParameters field is rebuilt
 * from the selected grid only by UpdateSelectedParameters, which runs on OK and on clicking the
 * common-parameters box. Static fields carry the last window position and size from one closing to
 * the next opening of any instance.
 */
using Ac.Mui;
using EltaTo.DataAnalytics.GoogleAnalytics;
using EltaTo.ElementExtentions;
using System.Data;
using System.Drawing;
using System.Windows.Forms;


namespace EltaTo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Derived forms can override the move buttons, the add and remove clicks, cell formatting and
    /// the edit hooks, and can read the protected tables and commonParameters.
    /// </summary>
    public class SelectElementsForm : Form
    {
        /// <summary>
        /// Backing table of dgAvailable; DisplayAvailableList rebuilds it, and add and remove
        /// change it row by row. Its columns match those of selected, which InitRowData and the
        /// move handlers rely on when copying rows by column name.
        /// </summary>
        protected DataTable available;
        /// <summary>
        /// Backing table of dgSelected; its row order is the order UpdateSelectedParameters
        /// returns.
        /// </summary>
        protected DataTable selected;

        /// <summary>
        /// Every parameter keyed by name; a selected row whose name is not a key here is flagged
        /// Gray.
        /// </summary>
        private Dictionary<string, ParameterInfo> allParameters;
        /// <summary>
        /// Subset shown while the common-parameters box is checked; while it is checked,
        /// RemoveParameterFromSelectedParameters returns a row to the available list only if the
        /// row's name is a key here.
        /// </summary>
        protected Dictionary<string, ParameterInfo> commonParameters;
        /// <summary>
        /// Result list, set from the constructor argument and replaced only by
        /// UpdateSelectedParameters; DisplayAvailableList compares names against it to leave out
        /// parameters that are already chosen.
        /// </summary>
        private List<ParameterInfo> selectedParameters;

        /// <summary>
        /// When true, cells in both grids that are not gray are tinted by family, type and shared
        /// status in dgSelected_CellFormatting.
        /// </summary>
        public bool ColorParameterCellsByType { get; set; } = false;

        /// <summary>
        /// Returns the field as it stands: the grid contents as of the last OK or common-box click,
        /// otherwise the list given to the constructor.
        /// </summary>
        public List<ParameterInfo> SelectedParameters
        {
            get { return selectedParameters; }
        }

        /// <summary>
        /// Exposes the box to callers; only cbCommon_Click rebuilds the available list for a new
        /// Checked state, so setting Checked in code does not refresh the list.
        /// </summary>
        public CheckBox CheckBoxCommonParameters
        {
            get { return checkBoxCommonParameters; }
            set { checkBoxCommonParameters = value; }
        }
        /// <summary>
        /// Builds the controls and applies localized texts; the Add and Remove captions are set
        /// again explicitly, and a failed lookup leaves their designer texts.
        /// </summary>
        public SelectElementsForm()
        {
            InitializeComponent();

            if (!DesignMode)
            {
                Localization.SetControlsText(this);

                #region Установка переводов для явно неперводящихся на форме контролов 
                try
                {
                    this.buttonAdd.Text = Localization.GetString("SMMarkConfigurator_ButtonAdd");
                    this.buttonRemove.Text = Localization.GetString("SMMarkConfigurator_ButtonRemove");
                }
                catch { }
                #endregion
            }
        }

        /// <summary>
        /// Static, so all instances share them: FormClosing stores the bounds and SetPosition
        /// applies them on the next Load, with an X of zero read as nothing stored.
        /// </summary>
        private static int locationX;
        private static int locationY;
        private static int height;
        private static int width;


        /// <summary>
        /// Chains to the parameterless constructor so the controls exist before InitDataSources
        /// binds tables to them.
        /// </summary>
        public SelectElementsForm(
          Dictionary<string, ParameterInfo> allParameters,
          Dictionary<string, ParameterInfo> commonParameters,
          List<ParameterInfo> selectedParameters
          ) : this()
        {
            // Rebuilds the dictionary from the pairs ordered by key; if that throws, the caller's
            // dictionary is kept without reordering.
            try
            {
                this.allParameters = allParameters.OrderBy(kv => kv.Key).ToDictionary(k => k.Key, k => k.Value);
            }
            catch
            {
                this.allParameters = allParameters;
            }
            this.commonParameters = commonParameters;
            this.selectedParameters = selectedParameters;

            InitDataSources();
        }

        /// <summary>
        /// Creates both tables, fills selected from selectedParameters in their given order, binds
        /// it and marks gray rows. It then builds the available list and hides the helper columns.
        /// Binding must come before the gray loop because that loop walks grid rows.
        /// DisplayAvailableList must run before any dgAvailable column is touched, since it sets
        /// that grid's DataSource.
        /// </summary>
        private void InitDataSources()
        {
            available = new DataTable();
            selected = new DataTable();

            available.Columns.Add("ParameterInfo", typeof(ParameterInfo));
            available.Columns.Add("Description", typeof(string));
            available.Columns.Add("Name", typeof(string));
            available.Columns.Add("Group", typeof(string));
            available.Columns.Add("Type", typeof(string));

            // Gray flags a selected parameter whose name is not in allParameters; in the available
            // table it is always false.
            available.Columns.Add("Gray", typeof(bool));

            selected.Columns.Add("ParameterInfo", typeof(ParameterInfo));
            selected.Columns.Add("Description", typeof(string));
            selected.Columns.Add("Name", typeof(string));
            selected.Columns.Add("Group", typeof(string));
            selected.Columns.Add("Type", typeof(string));

            selected.Columns.Add("Gray", typeof(bool));

            if (selectedParameters != null)
            {
                foreach (ParameterInfo param in selectedParameters)
                {
                    DataRow selectedRow = selected.NewRow();
                    selectedRow["ParameterInfo"] = param;


                    // Without a translation code, the raw name is shown as the description.
                    if (string.IsNullOrEmpty(param.mlCode))
                    {
                        selectedRow["Description"] = param.Name;
                    }
                    else
                    {
                        selectedRow["Description"] = Localization.GetString(param.mlCode);
                    }

                    selectedRow["Name"] = param.Name;
                    selectedRow["Group"] = ListViewFieldsTranslation.TranslateGroupField(param.Group);

                    // Instance takes precedence over FamilyParam when the Type text is chosen;
                    // only non-instance parameters are split into family and type.
                    if (param.Instance)
                    {
                        selectedRow["Type"] = Localization.GetString("globalCaptionParameterTypeInstace");
                    }
                    else
                    {
                        if (param.FamilyParam)
                        {
                            selectedRow["Type"] = Localization.GetString("globalCaptionParameterTypeFamily");
                        }
                        else
                        {
                            selectedRow["Type"] = Localization.GetString("globalCaptionParameterTypeType");
                        }
                    }

                    selectedRow["Gray"] = false;

                    selected.Rows.Add(selectedRow);
                }
            }

            dgSelected.DataSource = selected;

            // Writes through the bound grid cells into the rows of selected, overriding the false
            // set above. Example: a selected parameter named X with no key X in allParameters gets
            // Gray true and is painted light gray.
            foreach (DataGridViewRow row in dgSelected.Rows)
            {
                string name = (string)row.Cells["Name"].Value;

                if (allParameters.Keys.Contains(name))
                {
                    row.Cells["Gray"].Value = false;
                }
                else
                {
                    row.Cells["Gray"].Value = true;
                }
            }

            DisplayAvailableList();

            // Programmatic sort mode stops header clicks from sorting dgSelected, so the grid
            // keeps the order the user chose, which UpdateSelectedParameters reads back.
            dgSelected.Columns["Name"].SortMode = DataGridViewColumnSortMode.Programmatic;
            dgSelected.Columns["Group"].SortMode = DataGridViewColumnSortMode.Programmatic;
            dgSelected.Columns["Type"].SortMode = DataGridViewColumnSortMode.Programmatic;
            dgSelected.Columns["Gray"].Visible = false;
            dgSelected.Columns["Description"].SortMode = DataGridViewColumnSortMode.Programmatic;

            // Name and the ParameterInfo object stay in the tables for lookups and copying but are
            // hidden in both grids.
            dgSelected.Columns["Name"].Visible = false;
            dgSelected.Columns["ParameterInfo"].Visible = false;
            dgAvailable.Columns["Name"].Visible = false;
            dgAvailable.Columns["ParameterInfo"].Visible = false;

            #region Установка переводов
            SetMultilanguage();
            #endregion
        }

        /// <summary>
        /// Установка переводов для шапок таблиц. Локализации. Multilanguage. Многоязычности. И т д.
        /// </summary>
        private void SetMultilanguage()
        {
            SetColumnMultilanguage("Description", "globalCaptionName");
            SetColumnMultilanguage("Group", "globalCaptionGroup");
            SetColumnMultilanguage("Type", "globalCaptionType");
        }

        /// <summary>
        /// Устанавливает перевод для колонок таблиц.
        /// </summary>
        /// <param name="columnName">Имя колонки.</param>
        /// <param name="mlCode">Код перевода.</param>
        private void SetColumnMultilanguage(string columnName, string mlCode)
        {
            // Any failure in the lookup or the column access leaves the header text unchanged.
            try
            {
                string headerText = Localization.GetString(mlCode);

                this.dgAvailable.Columns[columnName].HeaderText = headerText;
                this.dgSelected.Columns[columnName].HeaderText = headerText;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Rebuilds the available table from commonParameters or allParameters and leaves out any
        /// parameter whose Name matches one in selectedParameters, so callers must refresh that
        /// field first. It then reapplies sorting and moves the current cell to the first row.
        /// </summary>
        private void DisplayAvailableList()
        {
            DataGridViewCell cell = dgAvailable.CurrentCell;

            available.Clear();

            IEnumerable<ParameterInfo> parameters = null;

            if (checkBoxCommonParameters.Checked)
                parameters = commonParameters.Values;
            else
                parameters = allParameters.Values;

            foreach (ParameterInfo param in parameters)
            {
                bool isAvailable = true;

                // Scans the selection once per parameter; a null selection list leaves every
                // parameter available.
                if (selectedParameters != null)
                {
                    foreach (ParameterInfo selectedParameter in selectedParameters)
                    {
                        if (selectedParameter.Name == param.Name)
                        {
                            isAvailable = false;
                            break;
                        }
                    }
                }

                if (isAvailable)
                {
                    //Добавление parameterInfo с разбиением на Row
                    DataRow availableRow = available.NewRow();
                    availableRow["ParameterInfo"] = param;

                    if (string.IsNullOrEmpty(param.mlCode))
                    {
                        availableRow["Description"] = param.Name;
                    }
                    else
                    {
                        availableRow["Description"] = Localization.GetString(param.mlCode);
                    }

                    availableRow["Name"] = param.Name;
                    availableRow["Group"] = ListViewFieldsTranslation.TranslateGroupField(param.Group);

                    if (param.Instance)
                    {
                        availableRow["Type"] = Localization.GetString("globalCaptionParameterTypeInstace");
                    }
                    else
                    {
                        if (param.FamilyParam)
                        {
                            availableRow["Type"] = Localization.GetString("globalCaptionParameterTypeFamily");
                        }
                        else
                        {
                            availableRow["Type"] = Localization.GetString("globalCaptionParameterTypeType");
                        }
                    }

                    availableRow["Gray"] = false;

                    available.Rows.Add(availableRow);
                }
            }


            // Сортировка элементов
            string lastCurrentFilter = string.Empty;
            // Keeps the sort string of the currently bound table, which after the first call is
            // the same available object, so a sort the user applied to the headers survives a
            // rebuild.
            try
            {
                if (dgAvailable.DataSource != null && dgAvailable.DataSource is DataTable)
                {
                    lastCurrentFilter = (dgAvailable.DataSource as DataTable).DefaultView.Sort;
                }
            }
            catch
            {

            }



            dgAvailable.DataSource = available;
            dgAvailable.Columns["Gray"].Visible = false;

            // Sorts by description ascending first; a previously stored sort, when it is not
            // blank, then replaces this one.
            dgAvailable.Sort(dgAvailable.Columns["Description"], System.ComponentModel.ListSortDirection.Ascending);

            try
            {
                if (!string.IsNullOrWhiteSpace(lastCurrentFilter))
                {
                    (dgAvailable.DataSource as DataTable).DefaultView.Sort = lastCurrentFilter;
                }
                // On an empty table Rows[0] throws, and the catch leaves no row selected.
                dgAvailable.ClearSelection();
                dgAvailable.Rows[0].Selected = true;

                dgAvailable.CurrentCell = dgAvailable.Rows[0].Cells["Description"];
            }
            catch
            {
            }
        }

        /// <summary>
        /// Устанавливает ширину колонок в таблице в зависимости от данных в самом широком элементе.
        /// </summary>
        private void SetResizebleColumnsByMaxCellWidth()
        {
            // Measures the available grid's columns by their widest cell and freezes those widths
            // so later data changes do not resize them. It then copies the widths by column index
            // to dgSelected, which has the same column order.
            List<int> columnWidths = new();

            dgAvailable.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;

            dgAvailable.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);

            for (int i = 0; i < available.Columns.Count; i++)
            {
                dgAvailable.AutoResizeColumn(i);
                columnWidths.Add(dgAvailable.Columns[i].Width);
            }

            // Switching to None keeps the measured widths but stops automatic sizing; each
            // column's own mode is cleared too, so the stored width sticks.
            dgAvailable.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            for (int i = 0; i < available.Columns.Count; i++)
            {
                dgAvailable.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                dgAvailable.Columns[i].Width = columnWidths[i];
            }

            dgSelected.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            for (int i = 0; i < selected.Columns.Count; i++)
            {
                // Skips any selected-grid column beyond the number that were measured.
                if (i < columnWidths.Count)
                {
                    dgSelected.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                    dgSelected.Columns[i].Width = columnWidths[i];
                }
            }
        }

        /// <summary>
        /// Copies the value of each column in the new row's table that also exists in the old row's
        /// table; a column that only one table has is left at its default.
        /// </summary>
        protected void InitRowData(ref DataRow newRow, ref DataRow oldRow)
        {
            foreach (DataColumn column in newRow.Table.Columns)
            {
                if (oldRow.Table.Columns.Contains(column.ColumnName))
                {
                    newRow[column.ColumnName] = oldRow[column.ColumnName];
                }
            }
        }
        /// <summary>
        /// False when nothing is selected or any selected row is already at the top, so a block of
        /// rows moves only as a whole. Example: with rows 0 and 3 selected it returns false.
        /// </summary>
        protected virtual bool CanMoveUp()
        {
            if (dgSelected.SelectedRows.Count == 0)
            {
                return false;
            }

            foreach (DataGridViewRow row in dgSelected.SelectedRows)
            {
                if (row.Index == 0)
                {
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// False when nothing is selected or any selected row is the last one in the grid.
        /// </summary>
        protected virtual bool CanMoveDown()
        {
            if (dgSelected.SelectedRows.Count == 0)
            {
                return false;
            }

            foreach (DataGridViewRow row in dgSelected.SelectedRows)
            {
                if (row.Index == dgSelected.RowCount - 1)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Moves each selected row up one place by copying it into a new DataRow, deleting the
        /// original and inserting the copy one index higher. Indices are handled in ascending order
        /// so each row lands above positions not yet moved. Example: with rows 2 and 3 selected,
        /// row 2 goes to 1 and then row 3 goes to 2, leaving rows 1 and 2 selected.
        /// </summary>
        protected virtual void btMoveUp_Click(object sender, EventArgs e)
        {
            if (!CanMoveUp())
                return;

            // firstIndex is the smallest selected index; afterwards it is used to scroll the top
            // of the moved block into view.
            int firstIndex = dgSelected.SelectedRows[0].Index;

            for (int i = 0; i < dgSelected.SelectedRows.Count; i++)
            {
                if (firstIndex > dgSelected.SelectedRows[i].Index)
                {
                    firstIndex = dgSelected.SelectedRows[i].Index;
                }
            }

            List<int> rowIndices = new();

            foreach (DataGridViewRow row in dgSelected.SelectedRows)
            {
                rowIndices.Add(row.Index);
            }

            rowIndices.Sort();

            foreach (int ind in rowIndices)
            {
                // A row already in the table cannot be inserted again, so a copy with the same
                // values is inserted instead; Delete removes a row still in the Added state
                // outright, which keeps later indices aligned.
                DataRow oldRow = selected.Rows[ind];
                DataRow newRow = selected.NewRow();

                foreach (DataColumn column in oldRow.Table.Columns)
                {
                    newRow[column.ColumnName] = oldRow[column.ColumnName];
                }

                oldRow.Delete();

                selected.Rows.InsertAt(newRow, ind - 1);
            }

            dgSelected.ClearSelection();

            foreach (int ind in rowIndices)
            {
                dgSelected.Rows[ind - 1].Selected = true;
            }

            dgSelected.FirstDisplayedScrollingRowIndex = firstIndex - 1;
        }
        /// <summary>
        /// Mirror of btMoveUp_Click, with indices handled from highest to lowest so a row moving
        /// down never lands on one still waiting to move. Example: with rows 4 and 5 of 7 selected,
        /// row 5 goes to 6 and then row 4 goes to 5.
        /// </summary>
        protected virtual void btMoveDown_Click(object sender, EventArgs e)
        {
            if (!CanMoveDown())
                return;

            int firstIndex = dgSelected.SelectedRows[0].Index;

            for (int i = 0; i < dgSelected.SelectedRows.Count; i++)
            {
                if (firstIndex > dgSelected.SelectedRows[i].Index)
                {
                    firstIndex = dgSelected.SelectedRows[i].Index;
                }
            }

            List<int> rowIndices = new();

            foreach (DataGridViewRow row in dgSelected.SelectedRows)
            {
                rowIndices.Add(row.Index);
            }

            rowIndices = rowIndices.OrderByDescending(x => x).ToList();

            foreach (int ind in rowIndices)
            {
                DataRow oldRow = selected.Rows[ind];
                DataRow newRow = selected.NewRow();

                foreach (DataColumn column in oldRow.Table.Columns)
                {
                    newRow[column.ColumnName] = oldRow[column.ColumnName];
                }

                oldRow.Delete();

                selected.Rows.InsertAt(newRow, ind + 1);
            }

            dgSelected.ClearSelection();

            foreach (int ind in rowIndices)
            {
                dgSelected.Rows[ind + 1].Selected = true;
            }

            dgSelected.FirstDisplayedScrollingRowIndex = firstIndex + 1;
        }
        /// <summary>
        /// Enables each move button only when the matching Can method allows it; it is also called
        /// directly after adding rows and on Load, so the buttons match the initial state.
        /// </summary>
        protected void dgSelected_SelectionChanged(object sender, EventArgs e)
        {
            if (CanMoveUp())
                buttonMoveUp.Enabled = true;
            else
                buttonMoveUp.Enabled = false;

            if (CanMoveDown())
                buttonMoveDown.Enabled = true;
            else
                buttonMoveDown.Enabled = false;
        }
        /// <summary>
        /// Runs in this order: button states, then the restored position and size, then column
        /// widths measured from the filled available grid.
        /// </summary>
        private void SelectElementsForm_Load(object sender, EventArgs e)
        {
            dgSelected_SelectionChanged(sender, e);
            SetPosition();
            SetResizebleColumnsByMaxCellWidth();
        }
        /// <summary>
        /// Rebuilds selectedParameters from dgSelected in grid order and skips a row whose Name was
        /// already taken, so the first occurrence of a name wins.
        /// </summary>
        private void UpdateSelectedParameters()
        {
            selectedParameters = new List<ParameterInfo>();
            HashSet<string> selectedKeys = new HashSet<string>();

            foreach (DataGridViewRow row in dgSelected.Rows)
            {
                // DataBoundItem is a DataRowView because the grid is bound to the selected table.
                DataRow dataRow = ((DataRowView)row.DataBoundItem).Row;

                if (!selectedKeys.Contains((string)dataRow["Name"]))
                {
                    selectedParameters.Add(dataRow["ParameterInfo"] as ParameterInfo);
                    selectedKeys.Add((string)dataRow["Name"]);
                }
            }
        }
        /// <summary>
        /// Commits the grid into selectedParameters before closing; Cancel closes without doing so.
        /// </summary>
        private void btOK_Click(object sender, EventArgs e)
        {
            UpdateSelectedParameters();
            DialogResult = DialogResult.OK;
            Close();
        }
        private void btCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        /// <summary>
        /// UpdateSelectedParameters must run first: DisplayAvailableList leaves out names found in
        /// selectedParameters, and rows added or removed since the last refresh exist only in the
        /// grid.
        /// </summary>
        private void cbCommon_Click(object sender, EventArgs e)
        {
            UpdateSelectedParameters();
            DisplayAvailableList();
        }

        /// <summary>
        /// Wired to both grids. Gray rows are painted light gray and get no type coloring.
        /// Otherwise, with ColorParameterCellsByType on, family parameters take the family color
        /// and other non-instance ones the type color, and shared status then overrides either.
        /// Example: a shared instance parameter gets the shared color, and a plain instance one
        /// keeps the default.
        /// </summary>
        protected virtual void dgSelected_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            DataGridView dg = (DataGridView)sender;
            if ((bool)dg.Rows[e.RowIndex].Cells["Gray"].Value == true)
                e.CellStyle.BackColor = Color.LightGray;
            else
            {
                if (ColorParameterCellsByType)
                {
                    try
                    {
                        var parameterInfo = dg.Rows[e.RowIndex].Cells["ParameterInfo"].Value as EltaTo.ElementExtentions.ParameterInfo;

                        if (parameterInfo != null)
                        {
                            if (parameterInfo.FamilyParam)
                            {
                                e.CellStyle.BackColor = GlobalColorValues.Color_FamilyParameter;
                            }
                            else if (!parameterInfo.Instance)
                            {
                                e.CellStyle.BackColor = GlobalColorValues.Color_typeParameter;
                            }
                            if (parameterInfo.IsShared)
                            {
                                e.CellStyle.BackColor = GlobalColorValues.Color_sharedParameter;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Restores the bounds stored by the last closing of any instance; when none are stored,
        /// the form opens at 100,100 with its designer size. A form last closed at X 0 counts as
        /// none stored.
        /// </summary>
        private void SetPosition()
        {
            if (locationX != 0)
            {
                this.Location = new Point(locationX, locationY);
                this.Size = new Size(width, height);
            }
            else
            {
                this.Location = new Point(100, 100);
            }
        }
        /// <summary>
        /// Saves the bounds into the static fields for the next instance.
        /// </summary>
        private void SelectElementsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            locationX = this.Location.X;
            locationY = this.Location.Y;
            height = this.Height;
            width = this.Width;
        }

        /// <summary>
        /// Empty hook for derived forms.
        /// </summary>
        protected virtual void dgSelected_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {

        }
        /// <summary>
        /// Empty hook for derived forms.
        /// </summary>
        protected virtual void dgSelected_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {

        }
        /// <summary>
        /// Moves the selected available rows, then reports the click through Ga4Helper.
        /// </summary>
        protected virtual void btAdd_Click(object sender, EventArgs e)
        {
            AddAvailableParameterToSelectedParameters(sender, e);
            Ga4Helper.SendSuccessEventToGa("SelectParametersAddClick", "None");
        }


        /// <summary>
        /// Moves every currently selected available row, not only the one double-clicked.
        /// </summary>
        private void dgAvailable_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            AddAvailableParameterToSelectedParameters(sender, e);
        }

        /// <summary>
        /// Removes the selected rows, then reports the click through Ga4Helper.
        /// </summary>
        protected virtual void btRemove_Click(object sender, EventArgs e)
        {
            RemoveParameterFromSelectedParameters();
            Ga4Helper.SendSuccessEventToGa("SelectParametersRemoveClick", "None");
        }

        /// <summary>
        /// Removes every currently selected row, not only the one double-clicked.
        /// </summary>
        private void dgSelected_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            RemoveParameterFromSelectedParameters();
        }

        /// <summary>
        /// Copies each selected available row into selected, appending it at the end, and deletes
        /// it from available, walking SelectedRows from the end. Row visibility is held on grid
        /// rows rather than in the table, so the active filter is applied again after the bound
        /// table changes. An exception stops the loop and is swallowed, and rows moved up to that
        /// point stay moved.
        /// </summary>
        private void AddAvailableParameterToSelectedParameters(object sender, EventArgs e)
        {
            try
            {
                for (int i = dgAvailable.SelectedRows.Count - 1; i >= 0; i--)
                {
                    DataRow oldRow = ((DataRowView)dgAvailable.SelectedRows[i].DataBoundItem).Row;
                    DataRow newRow = selected.NewRow();

                    InitRowData(ref newRow, ref oldRow);

                    selected.Rows.Add(newRow);
                    oldRow.Delete();
                }

                dgSelected_SelectionChanged(sender, e);
                dgAvailable.Focus();

                if (_filtered && !string.IsNullOrWhiteSpace(_filterString))
                {
                    FilterAvailableElements(_filterString);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Deletes each selected row from selected. The row goes back into available only when the
        /// box is unchecked or its name is a common parameter. Example: with the box checked, a
        /// non-common parameter removed here disappears from both grids until the box is cleared.
        /// </summary>
        private void RemoveParameterFromSelectedParameters()
        {
            try
            {
                foreach (DataGridViewRow row in dgSelected.SelectedRows)
                {
                    DataRow oldRow = ((DataRowView)row.DataBoundItem).Row;

                    if (!checkBoxCommonParameters.Checked || commonParameters.Keys.Contains((string)oldRow["Name"]))
                    {
                        DataRow newAvailableRow = available.NewRow();
                        InitRowData(ref newAvailableRow, ref oldRow);
                        available.Rows.Add(newAvailableRow);
                    }

                    oldRow.Delete();
                }

                dgAvailable.Focus();

                if (_filtered && !string.IsNullOrWhiteSpace(_filterString))
                {
                    FilterAvailableElements(_filterString);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Pressing Enter in the text box filters by its text.
        /// </summary>
        private void textBoxFilter_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (dgAvailable.Rows != null && e.KeyChar == (char)Keys.Enter)
            {
                FilterAvailableElements();
            }
        }

        private void buttonFilter_Click(object sender, EventArgs e)
        {
            if (dgAvailable.Rows != null)
            {
                FilterAvailableElements();
            }
        }

        /// <summary>
        /// Hold the last lowercased filter text and whether a filter is active; add and remove
        /// apply it again when both are set.
        /// </summary>
        private string _filterString = string.Empty;
        private bool _filtered = false;
        /// <summary>
        /// Shows only the available rows whose description contains the filter text, ignoring case.
        /// With a blank argument the text box is read: blank text shows all rows and clears the
        /// stored filter, otherwise its lowercased text becomes _filterString. A non-blank argument
        /// is not read, and matching uses the stored _filterString, which is what the callers pass.
        /// Example: the text Area keeps Gross Area and hides Volume.
        /// </summary>
        private void FilterAvailableElements(string filter = "")
        {

            try
            {
                // Binding is suspended because a bound DataGridView refuses to hide the row at the
                // currency manager's current position; it is resumed after the loop.
                CurrencyManager cm = (CurrencyManager)this.BindingContext[dgAvailable.DataSource];
                cm.SuspendBinding();
                bool ignore = false;

                if (string.IsNullOrWhiteSpace(filter))
                {
                    if (string.IsNullOrWhiteSpace(textBoxFilter.Text))
                    {
                        ignore = true;
                    }
                    else
                    {
                        _filterString = textBoxFilter.Text.ToLower();
                    }
                }

                foreach (DataGridViewRow row in dgAvailable.Rows)
                {
                    if (ignore)
                    {
                        row.Visible = true;
                        _filtered = false;
                        _filterString = string.Empty;
                        continue;
                    }

                    if (row.Cells["Description"].Value.ToString().ToLower().Contains(_filterString))
                    {
                        row.Visible = true;
                        _filtered = true;
                    }
                    else
                    {
                        row.Visible = false;
                        _filtered = true;
                    }
                }
                cm.ResumeBinding();
            }
            catch { }
        }

        /// <summary>
        /// Never assigned in this class, so Dispose releases only the base form's resources.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private TableLayoutPanel tableLayoutPanel4;
        private Button buttonCancel;
        private TableLayoutPanel tableLayoutPanel1;
        private Button buttonAdd;
        private Button buttonRemove;
        private TableLayoutPanel tableLayoutPanel2;
        private Button buttonMoveUp;
        private Button buttonMoveDown;
        private Label labelAvailableParameters;
        private Label labelSelectedParameters;
        protected CheckBox checkBoxCommonParameters;
        public DataGridView dgAvailable;
        public DataGridView dgSelected;
        protected Button buttonOK;
        private TableLayoutPanel tableLayoutPanel3;
        private GroupBox groupBoxFilterBy;
        private TableLayoutPanel tableLayoutPanelFilter;
        private Button buttonFilter;
        private TextBox textBoxFilter;
        private TableLayoutPanel tableLayoutPanel5;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style setup: the OK, Cancel and move buttons sit in the lower right panel, and
        /// the filter and common box sit in the lower left. Both grids are read-only and select
        /// full rows, and the user cannot add, delete or resize rows. dgAvailable's CellFormatting
        /// uses the same handler as dgSelected.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel4 = new TableLayoutPanel();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.tableLayoutPanel5 = new TableLayoutPanel();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.buttonMoveUp = new Button();
            this.buttonMoveDown = new Button();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.checkBoxCommonParameters = new CheckBox();
            this.groupBoxFilterBy = new GroupBox();
            this.tableLayoutPanelFilter = new TableLayoutPanel();
            this.buttonFilter = new Button();
            this.textBoxFilter = new TextBox();
            this.dgAvailable = new DataGridView();
            this.dgSelected = new DataGridView();
            this.labelAvailableParameters = new Label();
            this.labelSelectedParameters = new Label();
            this.buttonRemove = new Button();
            this.buttonAdd = new Button();
            this.tableLayoutPanel4.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.groupBoxFilterBy.SuspendLayout();
            this.tableLayoutPanelFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgAvailable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgSelected)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.tableLayoutPanel4.AutoSize = true;
            this.tableLayoutPanel4.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel4.ColumnCount = 2;
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel4.Controls.Add(this.buttonOK, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.buttonCancel, 1, 0);
            this.tableLayoutPanel4.Location = new Point(204, 74);
            this.tableLayoutPanel4.Margin = new Padding(4, 5, 4, 5);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 1;
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel4.Size = new Size(256, 40);
            this.tableLayoutPanel4.TabIndex = 4;
            // 
            // buttonOK
            // 
            this.buttonOK.AutoSize = true;
            this.buttonOK.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.buttonOK.Location = new Point(4, 5);
            this.buttonOK.Margin = new Padding(4, 5, 4, 5);
            this.buttonOK.MinimumSize = new Size(120, 0);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(120, 30);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.btOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.buttonCancel.Location = new Point(132, 5);
            this.buttonCancel.Margin = new Padding(4, 5, 4, 5);
            this.buttonCancel.MinimumSize = new Size(120, 0);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(120, 30);
            this.buttonCancel.TabIndex = 0;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.btCancel_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel5, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.dgAvailable, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.dgSelected, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelAvailableParameters, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelSelectedParameters, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttonRemove, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.buttonAdd, 1, 2);
            this.tableLayoutPanel1.Location = new Point(18, 18);
            this.tableLayoutPanel1.Margin = new Padding(4, 5, 4, 5);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.Size = new Size(1040, 765);
            this.tableLayoutPanel1.TabIndex = 5;
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.AutoSize = true;
            this.tableLayoutPanel5.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel5.ColumnCount = 1;
            this.tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel5.Controls.Add(this.tableLayoutPanel2, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.tableLayoutPanel4, 0, 1);
            this.tableLayoutPanel5.Dock = DockStyle.Fill;
            this.tableLayoutPanel5.Location = new Point(576, 646);
            this.tableLayoutPanel5.Margin = new Padding(0);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 2;
            this.tableLayoutPanel5.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel5.Size = new Size(464, 119);
            this.tableLayoutPanel5.TabIndex = 6;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.Anchor = AnchorStyles.Top;
            this.tableLayoutPanel2.AutoSize = true;
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel2.Controls.Add(this.buttonMoveUp, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.buttonMoveDown, 1, 0);
            this.tableLayoutPanel2.Location = new Point(104, 5);
            this.tableLayoutPanel2.Margin = new Padding(4, 5, 4, 5);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel2.Size = new Size(256, 40);
            this.tableLayoutPanel2.TabIndex = 5;
            // 
            // buttonMoveUp
            // 
            this.buttonMoveUp.AutoSize = true;
            this.buttonMoveUp.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.buttonMoveUp.Location = new Point(4, 5);
            this.buttonMoveUp.Margin = new Padding(4, 5, 4, 5);
            this.buttonMoveUp.MinimumSize = new Size(120, 0);
            this.buttonMoveUp.Name = "buttonMoveUp";
            this.buttonMoveUp.Size = new Size(120, 30);
            this.buttonMoveUp.TabIndex = 4;
            this.buttonMoveUp.Text = "Move Up";
            this.buttonMoveUp.UseVisualStyleBackColor = true;
            this.buttonMoveUp.Click += new EventHandler(this.btMoveUp_Click);
            // 
            // buttonMoveDown
            // 
            this.buttonMoveDown.AutoSize = true;
            this.buttonMoveDown.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.buttonMoveDown.Location = new Point(132, 5);
            this.buttonMoveDown.Margin = new Padding(4, 5, 4, 5);
            this.buttonMoveDown.MinimumSize = new Size(120, 0);
            this.buttonMoveDown.Name = "buttonMoveDown";
            this.buttonMoveDown.Size = new Size(120, 30);
            this.buttonMoveDown.TabIndex = 5;
            this.buttonMoveDown.Text = "Move Down";
            this.buttonMoveDown.UseVisualStyleBackColor = true;
            this.buttonMoveDown.Click += new EventHandler(this.btMoveDown_Click);
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.AutoSize = true;
            this.tableLayoutPanel3.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel3.ColumnCount = 1;
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel3.Controls.Add(this.checkBoxCommonParameters, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.groupBoxFilterBy, 0, 0);
            this.tableLayoutPanel3.Dock = DockStyle.Fill;
            this.tableLayoutPanel3.Location = new Point(0, 646);
            this.tableLayoutPanel3.Margin = new Padding(0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 2;
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel3.Size = new Size(463, 119);
            this.tableLayoutPanel3.TabIndex = 11;
            // 
            // checkBoxCommonParameters
            // 
            this.checkBoxCommonParameters.Anchor = AnchorStyles.Left;
            this.checkBoxCommonParameters.AutoSize = true;
            this.checkBoxCommonParameters.Location = new Point(4, 89);
            this.checkBoxCommonParameters.Margin = new Padding(4, 5, 4, 5);
            this.checkBoxCommonParameters.Name = "checkBoxCommonParameters";
            this.checkBoxCommonParameters.Size = new Size(184, 24);
            this.checkBoxCommonParameters.TabIndex = 10;
            this.checkBoxCommonParameters.Text = "Common parameters";
            this.checkBoxCommonParameters.UseVisualStyleBackColor = true;
            this.checkBoxCommonParameters.Click += new EventHandler(this.cbCommon_Click);
            // 
            // groupBoxFilterBy
            // 
            this.groupBoxFilterBy.AutoSize = true;
            this.groupBoxFilterBy.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.groupBoxFilterBy.Controls.Add(this.tableLayoutPanelFilter);
            this.groupBoxFilterBy.Dock = DockStyle.Fill;
            this.groupBoxFilterBy.Location = new Point(4, 5);
            this.groupBoxFilterBy.Margin = new Padding(4, 5, 4, 5);
            this.groupBoxFilterBy.Name = "groupBoxFilterBy";
            this.groupBoxFilterBy.Padding = new Padding(4, 5, 4, 5);
            this.groupBoxFilterBy.Size = new Size(455, 74);
            this.groupBoxFilterBy.TabIndex = 11;
            this.groupBoxFilterBy.TabStop = false;
            this.groupBoxFilterBy.Text = "Filter by :";
            // 
            // tableLayoutPanelFilter
            // 
            this.tableLayoutPanelFilter.AutoSize = true;
            this.tableLayoutPanelFilter.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelFilter.ColumnCount = 2;
            this.tableLayoutPanelFilter.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelFilter.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanelFilter.Controls.Add(this.buttonFilter, 1, 0);
            this.tableLayoutPanelFilter.Controls.Add(this.textBoxFilter, 0, 0);
            this.tableLayoutPanelFilter.Dock = DockStyle.Fill;
            this.tableLayoutPanelFilter.Location = new Point(4, 24);
            this.tableLayoutPanelFilter.Margin = new Padding(4, 5, 4, 5);
            this.tableLayoutPanelFilter.Name = "tableLayoutPanelFilter";
            this.tableLayoutPanelFilter.RowCount = 1;
            this.tableLayoutPanelFilter.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelFilter.Size = new Size(447, 45);
            this.tableLayoutPanelFilter.TabIndex = 0;
            // 
            // buttonFilter
            // 
            this.buttonFilter.Anchor = AnchorStyles.Left;
            this.buttonFilter.AutoSize = true;
            this.buttonFilter.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.buttonFilter.Location = new Point(323, 5);
            this.buttonFilter.Margin = new Padding(4, 5, 4, 5);
            this.buttonFilter.MinimumSize = new Size(120, 35);
            this.buttonFilter.Name = "buttonFilter";
            this.buttonFilter.Size = new Size(120, 35);
            this.buttonFilter.TabIndex = 0;
            this.buttonFilter.Text = "Filter";
            this.buttonFilter.UseVisualStyleBackColor = true;
            this.buttonFilter.Click += new EventHandler(this.buttonFilter_Click);
            // 
            // textBoxFilter
            // 
            this.textBoxFilter.Dock = DockStyle.Fill;
            this.textBoxFilter.Location = new Point(4, 5);
            this.textBoxFilter.Margin = new Padding(4, 5, 4, 5);
            this.textBoxFilter.Name = "textBoxFilter";
            this.textBoxFilter.Size = new Size(311, 26);
            this.textBoxFilter.TabIndex = 1;
            this.textBoxFilter.KeyPress += new KeyPressEventHandler(this.textBoxFilter_KeyPress);
            // 
            // dgAvailable
            // 
            this.dgAvailable.AllowUserToAddRows = false;
            this.dgAvailable.AllowUserToDeleteRows = false;
            this.dgAvailable.AllowUserToResizeRows = false;
            this.dgAvailable.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgAvailable.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgAvailable.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgAvailable.Location = new Point(4, 25);
            this.dgAvailable.Margin = new Padding(4, 5, 4, 5);
            this.dgAvailable.Name = "dgAvailable";
            this.dgAvailable.ReadOnly = true;
            this.dgAvailable.RowHeadersVisible = false;
            this.dgAvailable.RowHeadersWidth = 62;
            this.tableLayoutPanel1.SetRowSpan(this.dgAvailable, 4);
            this.dgAvailable.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgAvailable.Size = new Size(455, 616);
            this.dgAvailable.TabIndex = 6;
            this.dgAvailable.CellDoubleClick += new DataGridViewCellEventHandler(this.dgAvailable_CellDoubleClick);
            this.dgAvailable.CellFormatting += new DataGridViewCellFormattingEventHandler(this.dgSelected_CellFormatting);
            // 
            // dgSelected
            // 
            this.dgSelected.AllowUserToAddRows = false;
            this.dgSelected.AllowUserToDeleteRows = false;
            this.dgSelected.AllowUserToResizeRows = false;
            this.dgSelected.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgSelected.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgSelected.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgSelected.Location = new Point(580, 25);
            this.dgSelected.Margin = new Padding(4, 5, 4, 5);
            this.dgSelected.Name = "dgSelected";
            this.dgSelected.ReadOnly = true;
            this.dgSelected.RowHeadersVisible = false;
            this.dgSelected.RowHeadersWidth = 62;
            this.tableLayoutPanel1.SetRowSpan(this.dgSelected, 4);
            this.dgSelected.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgSelected.Size = new Size(456, 616);
            this.dgSelected.TabIndex = 7;
            this.dgSelected.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.dgSelected_CellBeginEdit);
            this.dgSelected.CellDoubleClick += new DataGridViewCellEventHandler(this.dgSelected_CellDoubleClick);
            this.dgSelected.CellEndEdit += new DataGridViewCellEventHandler(this.dgSelected_CellEndEdit);
            this.dgSelected.CellFormatting += new DataGridViewCellFormattingEventHandler(this.dgSelected_CellFormatting);
            this.dgSelected.SelectionChanged += new EventHandler(this.dgSelected_SelectionChanged);
            // 
            // labelAvailableParameters
            // 
            this.labelAvailableParameters.AutoSize = true;
            this.labelAvailableParameters.Location = new Point(4, 0);
            this.labelAvailableParameters.Margin = new Padding(4, 0, 4, 0);
            this.labelAvailableParameters.Name = "labelAvailableParameters";
            this.labelAvailableParameters.Size = new Size(157, 20);
            this.labelAvailableParameters.TabIndex = 8;
            this.labelAvailableParameters.Text = "Available parameters";
            // 
            // labelSelectedParameters
            // 
            this.labelSelectedParameters.AutoSize = true;
            this.labelSelectedParameters.Location = new Point(580, 0);
            this.labelSelectedParameters.Margin = new Padding(4, 0, 4, 0);
            this.labelSelectedParameters.Name = "labelSelectedParameters";
            this.labelSelectedParameters.Size = new Size(158, 20);
            this.labelSelectedParameters.TabIndex = 9;
            this.labelSelectedParameters.Text = "Selected Parameters";
            // 
            // buttonRemove
            // 
            this.buttonRemove.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.buttonRemove.AutoSize = true;
            this.buttonRemove.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.buttonRemove.Location = new Point(467, 338);
            this.buttonRemove.Margin = new Padding(4, 5, 4, 5);
            this.buttonRemove.MinimumSize = new Size(105, 0);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new Size(105, 30);
            this.buttonRemove.TabIndex = 3;
            this.buttonRemove.Text = "Remove";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new EventHandler(this.btRemove_Click);
            // 
            // buttonAdd
            // 
            this.buttonAdd.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.buttonAdd.AutoSize = true;
            this.buttonAdd.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.buttonAdd.Location = new Point(467, 298);
            this.buttonAdd.Margin = new Padding(4, 5, 4, 5);
            this.buttonAdd.MinimumSize = new Size(105, 0);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new Size(105, 30);
            this.buttonAdd.TabIndex = 2;
            this.buttonAdd.Text = "Add";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new EventHandler(this.btAdd_Click);
            // 
            // SelectElementsForm
            // 
            this.AutoScaleDimensions = new SizeF(9F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1076, 786);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new Padding(4, 5, 4, 5);
            this.Name = "SelectElementsForm";
            this.ShowIcon = false;
            this.Text = "Select Parameters";
            this.FormClosing += new FormClosingEventHandler(this.SelectElementsForm_FormClosing);
            this.Load += new EventHandler(this.SelectElementsForm_Load);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel5.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.groupBoxFilterBy.ResumeLayout(false);
            this.groupBoxFilterBy.PerformLayout();
            this.tableLayoutPanelFilter.ResumeLayout(false);
            this.tableLayoutPanelFilter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgAvailable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgSelected)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
