/*
 * Shows quantity counts from an AnalyzeQuantities core in a grid beside a filter tree that is
 * built as it is expanded, and turns grid selections into Revit element actions and legend text.
 * The core's ElementCounts table has one row per combination of grouping values, with the
 * grouping-field columns first and one count column per Name. Its Elements table has one row per
 * element, and a count cell maps back to its elements through a row filter made of the cell's
 * grouping values plus Name equal to the column name. The tree, the context menus and the grid all
 * work on the count table's DefaultView, so a filter set by one of them shows in the others.
 * Choosing categories or grouping reloads the core and runs InitForm again, and closing leaves an
 * ExitCode for the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.Extentions;
using EltaTo.Revit.Extentions.Common;
using zaltezaFormData = EltaTo.Revit.Extentions.Common.FormSettings.FormData;
using EltaTo.Revit.Extentions.Export;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.UnitUtilities;
using EltaTo.Geometry;
using EltaTo.Revit.Extentions.BidInterface;
using EltaTo.Revit.Extentions.VB.InsertElements;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Revit.Extentions.VB.PelreLiaSerialization;
using Microsoft.VisualBasic.CompilerServices;

namespace EltaTo.Revit.Extentions.VB
{
    [DesignerGenerated()]
    internal partial class FormAnalyseQuantity : System.Windows.Forms.Form, Utilities.IF1Help
    {
        /// <summary>
        /// Tells the caller how the form closed: empty for close or cancel, AdjustView, or
        /// ArrayTable from the legend commands. FormClosed reads it to decide whether hidden
        /// elements are unhidden.
        /// </summary>
        public string ExitCode;
        /// <summary>
        /// Filled by initInsertComponents with rows built from the selected cells; it stays null
        /// until that runs.
        /// </summary>
        public DataTable InsertComponents;
        /// <summary>
        /// False until the Load handler finishes, which keeps dgData_SelectionChanged from pushing
        /// selections into the model while the grid is still being bound.
        /// </summary>
        protected bool _isLoaded;
        /// <summary>
        /// Supplies the datasets and the UI application, and runs the reload steps after the
        /// categories or the grouping change.
        /// </summary>
        protected AnalyzeQuantities _core;
        protected UIApplication _uiApp;
        /// <summary>
        /// The core's Elements table: one row per element, with at least Id, Element, Name,
        /// Category and the grouping-field columns, which the cell filters query.
        /// </summary>
        protected DataTable _elements;
        protected bool _callFromDl;
        /// <summary>
        /// The categories and grouping fields in use. They are replaced from the core after each
        /// reload, so filters and column tinting follow the current grouping.
        /// </summary>
        protected zaltezaChoosedCategories _choosedCategories;
        /// <summary>
        /// A snapshot made with DataSet.Copy in the constructor, so it keeps the data as it was
        /// when the form opened.
        /// </summary>
        private DataSet _data;
        /// <summary>
        /// The core's dataset object itself, not a copy.
        /// </summary>
        private DataSet _dsData;
        /// <summary>
        /// The count table bound to the grid. The code below assumes its grouping-field columns
        /// come first and that every later column holds counts.
        /// </summary>
        private DataTable _dataTable;
        /// <summary>
        /// The count table's DefaultView, which is the view the grid shows through its binding, so
        /// filtering or sorting it changes the grid directly.
        /// </summary>
        private DataView _dataView;
        /// <summary>
        /// Distinct combinations of grouping values. Only its column order is used, by index, when
        /// the tree expands one level per grouping field.
        /// </summary>
        private DataTable _groupingFields;
        /// <summary>
        /// Root node of the filter tree. Its Filter command is empty, so selecting it shows all
        /// count rows.
        /// </summary>
        private TreeNode _mainNode;

        /// <summary>
        /// Attaches the form's handlers before InitializeComponent and then hides the draw-table
        /// button. Outside the designer it also localizes the texts and applies the saved form
        /// settings.
        /// </summary>
        public FormAnalyseQuantity()
        {
            base.FormClosed += fAnalyseData_FormClosed;
            base.FormClosing += FormAnalyseQuantity_FormClosing;
            base.Load += FormAnalyseQuantity_Load;

            ExitCode = "";
            InsertComponents = null;

            _isLoaded = false;
            _callFromDl = false;

            // Dieser Aufruf ist für den Windows Form-Designer erforderlich.
            InitializeComponent();

            // Hiding the button is wrapped so that any error is recorded and cleared through
            // ProjectData without stopping construction.
            try
            {
                if (buttonDrawTable != null)
                    buttonDrawTable.Visible = false;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }

            // Fügen Sie alle Initialisierungen nach Call InitializeComponent hinzu.
            if (!DesignMode)
            {
                Ac.Mui.Localization.SetControlsText(this);

                // Hier der neue Code für die Help Integration...
                HelpRequested += OpenHelp;
                // This runs before the body of the parameterized constructor, so a FormData passed
                // there overrides the position and size restored here.
                FormSettingsManager.LoadFormData(this);
            }
        }

        /// <summary>
        /// Takes everything from the core and builds the grid and the tree, then narrows the count
        /// rows. It first filters by the selected element ids when fewer than 10 are given, then
        /// applies Filter, which replaces the id filter when it is not empty.
        /// </summary>
        public FormAnalyseQuantity(AnalyzeQuantities oCore, zaltezaChoosedCategories oChoosedCategories, string Capture, DataTable dtSelectedElementIds = null, string Filter = "", zaltezaFormData oFormData = null, zaltezaBidLegendBlock oLegendBlock = null) : this()
        {
            Text = Capture;
            _core = oCore;
            _dsData = oCore._dsData;
            _data = oCore._dsData.Copy();
            _uiApp = oCore._uiApp;
            _choosedCategories = oChoosedCategories;
            InitForm();

            // With 10 or more ids no id filter is built. Three ids give at most three OR-ed
            // groups.
            if (dtSelectedElementIds != null && dtSelectedElementIds.Rows.Count < 10)
                SetFilter(dtSelectedElementIds);

            if (!string.IsNullOrEmpty(Filter))
                _dataTable.DefaultView.RowFilter = Filter;

            // The legend button is changed only when the active view is a legend, where it is
            // enabled unless the legend block reports the view as a duplicate. In any other view
            // it keeps its disabled state from the designer.
            if (_uiApp.ActiveUIDocument.Document.ActiveView != null && _uiApp.ActiveUIDocument.Document.ActiveView.ViewType == ViewType.Legend)
            {
                if (oLegendBlock != null && oLegendBlock.CheckDuplicateView(_uiApp.ActiveUIDocument.Document.ActiveView))
                    buttonUpdateLegend.Enabled = false;
                else
                    buttonUpdateLegend.Enabled = true;
            }

            if (oFormData != null)
            {
                Location = new System.Drawing.Point(oFormData.X, oFormData.Y);
                Width = oFormData.Width;
                Height = oFormData.Height;
            }
        }

        /// <summary>
        /// Rebinds the grid and the tree to the core's current tables. It can run again after a
        /// reload, so it first clears the grid columns and tree nodes and resets the view's filter.
        /// </summary>
        protected void InitForm()
        {
            dgData.Columns.Clear();

            _elements = _core._dsData.Tables["Elements"];
            _dataTable = _core._dsData.Tables["ElementCounts"];
            _dataView = _dataTable.DefaultView;
            _dataView.RowFilter = "";
            // Sorting the shared view by the grouping fields sets the order of the grid rows and
            // the order in which the legend commands write their slots.
            _dataView.Sort = _choosedCategories.GetGroupingFieldsSortString();

            string[] fieldNames = _choosedCategories.GetGroupingFieldsFieldNames();
            // ToTable with distinct true keeps one row per distinct combination of the grouping
            // columns. The tree later reads these columns by index, so their order is the grouping
            // order.
            _groupingFields = _dataView.ToTable(true, fieldNames);
            _groupingFields.DefaultView.Sort = _choosedCategories.GetGroupingFieldsSortString();
            _groupingFields.TableName = "GroupingFields";

            tvFilterData.Nodes.Clear();
            // Falls back to the text Document when the document has no ProjectInformation.
            string projectName = "Document";
            if (_uiApp.ActiveUIDocument.Document.ProjectInformation != null)
                projectName = _uiApp.ActiveUIDocument.Document.ProjectInformation.Name;
            _mainNode = tvFilterData.Nodes.Add(projectName);

            object commandValue = "";
            // The root gets an empty Filter and a GetChildFields command that points at grouping
            // column 0. commandValue is reused for both because it is passed by ref.
            var projectCommand = new TreeViewNodeCommands(TreeViewNodeCommandType.Filter, ref commandValue);
            commandValue = 0;
            projectCommand.AddCommand(TreeViewNodeCommandType.GetChildFields, ref commandValue);
            _mainNode.Tag = projectCommand;

            // Placeholder child, so the root shows an expand glyph. tvFilterData_BeforeExpand
            // replaces it with the first grouping level.
            _mainNode.Nodes.Add("*****");
            _mainNode.Expand();


            // With the default FillWeight of 100, the grid's 65535 limit on the sum of fill
            // weights is passed at 656 generated columns, since 656 × 100 = 65600. Wider tables go
            // through SetDataSourceManual, which sets each column's FillWeight to 1.
            if (_dataTable.Columns.Count< 650)
            {
                dgData.DataSource = _dataTable;
            }
            else
            {
                // The grid is passed by ref through a local. Assigning it back runs the dgData
                // setter, which detaches and reattaches the same grid's handlers, so each handler
                // stays subscribed once.
                var dataGridView = dgData;
                SetDataSourceManual(ref dataGridView, _dataTable);
                dgData = dataGridView;
            }

            // Called after binding, so the columns it reaches through dgData already exist.
            SetMultilanguage();
        }

        /// <summary>
        /// Turns selected element ids into a filter on the count rows. Each id that matches exactly
        /// one Elements row adds its grouping values AND-ed inside parentheses, and the groups are
        /// OR-ed. With grouping fields Level and Category and two ids, the result is (Level term
        /// AND Category term) OR (Level term AND Category term).
        /// </summary>
        private void SetFilter(DataTable dtSelectedElementIds)
        {
            DataView dvElements = _elements.DefaultView;
            string rowFilter = "";

            foreach (DataRow r in dtSelectedElementIds.Rows)
            {
                dvElements.RowFilter = "Id=" + r["Id"].ToString();
                // An id that is not found, or that matches more than one row, adds nothing.
                if (dvElements.Count == 1)
                {
                    string elementFilter = "";
                    foreach (zaltezaChoosedCategoryGroupingField groupingField in _choosedCategories.GroupingFields)
                        elementFilter += " AND " + MyDataSet.GetString4RowFilter(groupingField.FieldName, dvElements[0][groupingField.FieldName]);
                    // Substring(5) removes the leading " AND ", so at least one grouping field is
                    // needed.
                    rowFilter += " OR (" + elementFilter.Substring(5) + ")";
                }
            }

            // Substring(4) drops the leading " OR ". When no id matched, the filter stays empty
            // and the view shows every row.
            if (!rowFilter.Equals(""))
                rowFilter = rowFilter.Substring(4);

            _dataTable.DefaultView.RowFilter = rowFilter;
            // Clears the temporary Id filter on the Elements default view.
            dvElements.RowFilter = "";
        }

        /// <summary>
        /// Builds the Elements row filter for one count cell from every grouping field's value in
        /// the cell's grid row, plus Name equal to the cell's column name. With two grouping fields
        /// this gives three AND-ed terms, and Substring(5) cuts off the leading " AND ".
        /// </summary>
        protected string GetDataGridCellFilter(DataGridViewCell oCell)
        {
            // The converted value is discarded. The callers in this form pass only cells whose
            // value is int.
            Conversions.ToInteger(oCell.Value);
            string oFilter = "";
            foreach (zaltezaChoosedCategoryGroupingField groupingField in _choosedCategories.GroupingFields)
                oFilter += " AND " + MyDataSet.GetString4RowFilter(groupingField.FieldName, dgData.Rows[oCell.RowIndex].Cells[groupingField.FieldName].Value);
            oFilter += " AND " + MyDataSet.GetString4RowFilter("Name", dgData.Columns[oCell.ColumnIndex].Name);
            oFilter = oFilter.Substring(5);
            return oFilter;
        }


        /// <summary>
        /// rimosso il controllo sul parametro Id dell'ambiente
        /// </summary>
        /// <param name="oCell"></param>
        /// <param name="roomsTable">datatable che contiene Id, RoomNumber, RoomName, Level e dipartimento</param>
        /// <returns></returns>
        private string GetRoomFilterWithoutId(DataGridViewCell oCell, DataTable roomsTable)
        {
            string oFilter = "";
            foreach (zaltezaChoosedCategoryGroupingField groupingField in _choosedCategories.GroupingFields)
            {
                // Grouping fields that are not columns of roomsTable are skipped. Values come from
                // the cell's grid row, the first term has no AND prefix, and when no field matches
                // the result is an empty string.
                if (roomsTable.Columns.Contains(groupingField.FieldName))
                {
                    if (string.IsNullOrEmpty(oFilter))
                        oFilter = MyDataSet.GetString4RowFilter(groupingField.FieldName, dgData.Rows[oCell.RowIndex].Cells[groupingField.FieldName].Value);
                    else
                        oFilter += " AND " + MyDataSet.GetString4RowFilter(groupingField.FieldName, dgData.Rows[oCell.RowIndex].Cells[groupingField.FieldName].Value);
                }
            }

            return oFilter;
        }

        /// <summary>
        /// Works the same way with a fixed set of room fields (RoomNumber, RoomName, Level,
        /// Department), taken in grouping-field order.
        /// </summary>
        private string GetRoomFilterWithoutId(DataGridViewCell oCell)
        {
            string oFilter = "";
            foreach (zaltezaChoosedCategoryGroupingField groupingField in _choosedCategories.GroupingFields)
            {
                if (new[] { "RoomNumber", "RoomName", "Level", "Department" }.Contains(groupingField.FieldName))
                {
                    string fieldFilter = MyDataSet.GetString4RowFilter(groupingField.FieldName, dgData.Rows[oCell.RowIndex].Cells[groupingField.FieldName].Value);

                    if (string.IsNullOrEmpty(oFilter))
                        oFilter = fieldFilter;
                    else
                        oFilter += " AND " + fieldFilter;
                }
            }

            // The rooms data names its level column LevelName, so the bracketed field name is
            // swapped, which relies on GetString4RowFilter writing field names in square brackets.
            // Grouping by Level and RoomNumber gives the Level term, renamed, AND the RoomNumber
            // term.
            oFilter = oFilter.Replace("[Level]", "[LevelName]");

            return oFilter;
        }

        /// <summary>
        /// Builds InsertComponents from the selected cells. Each cell gives its row's room filter,
        /// and its column name is looked up as FamilyAndType among the document's family symbols.
        /// </summary>
        private void initInsertComponents()
        {
            InsertComponents = new DataTable();
            InsertComponents.Columns.Add("RoomFilter");
            InsertComponents.Columns.Add("FamilyAndType");
            InsertComponents.Columns.Add("FamilySymbolId", typeof(int));
            InsertComponents.Columns.Add("ElementObject", typeof(Element));
            var familySymbolsData = MyBid.GetFamilySymbolsData(_uiApp);
            familySymbolsData.AcceptChanges();
            // An empty selection gives -1, so the loop doesn't run and the table is left with its
            // four columns and no rows.
            int lastCellIndex = checked(dgData.SelectedCells.Count - 1);
            for (int i = 0; i <= lastCellIndex; i = checked(i + 1))
            {
                string oRoomFilter = GetRoomFilterWithoutId(dgData.SelectedCells[i]);
                var dataView = new DataView(familySymbolsData, "FamilyAndType = '" + dgData.Columns[dgData.SelectedCells[i].ColumnIndex].Name.SqlEncode() + "'", "", DataViewRowState.CurrentRows);
                // Each matching symbol gets its own row. A column that matches two symbols yields
                // two rows with the same RoomFilter and different FamilySymbolId and
                // ElementObject.
                if (dataView.Count > 0)
                {
                    foreach (DataRowView rowView in dataView)
                    {
                        DataRow dataRow = InsertComponents.NewRow();
                        dataRow["RoomFilter"] = oRoomFilter;
                        dataRow["FamilyAndType"] = dgData.Columns[dgData.SelectedCells[i].ColumnIndex].Name;
                        dataRow["FamilySymbolId"] = rowView.Row["Id"];
                        dataRow["ElementObject"] = rowView["ElementObject"];
                        InsertComponents.Rows.Add(dataRow);
                    }
                }
                else
                {
                    // With no match a row is still added, holding only RoomFilter, so every
                    // selected cell, grouping cells included, leaves at least one row.
                    DataRow roomFilterRow = InsertComponents.NewRow();
                    roomFilterRow["RoomFilter"] = oRoomFilter;
                    InsertComponents.Rows.Add(roomFilterRow);
                }
            }
        }

        /// <summary>
        /// Copies the selected legend elements once per grid row, then writes each row's grouping
        /// values and counts into the text slots of the copies, in grid order.
        /// </summary>
        private void miArrayTableFiltered_Click(object sender, EventArgs e)
        {
            _ = _uiApp.ActiveUIDocument.Document.ActiveView;
            var selectionElements = SelectionUtils.GetSelectionElements(_uiApp.ActiveUIDocument);
            List<Element> arrayedElements = null;
            // Rows.Count of the bound grid counts only the rows that pass the current filter of
            // the shared view.
            int copyCount = dgData.Rows.Count;
            double spacing = 500.0.DUT_MILLIMETERS_ToApi();
            // The switch is on a constant, so only the V branch runs, and the copies step along
            // negative Y by the spacing.
            switch ("V")
            {
                case "H":
                    arrayedElements = TransformationUtils.ArrayElementsWithoutAssociation(_uiApp.ActiveUIDocument.ActiveView, selectionElements, copyCount, new XYZ(spacing, 0.0, 0.0));
                    break;
                case "V":
                    arrayedElements = TransformationUtils.ArrayElementsWithoutAssociation(_uiApp.ActiveUIDocument.ActiveView, selectionElements, copyCount, new XYZ(0.0, spacing * -1.0, 0.0));
                    break;
            }

            // A null result from the array helper ends the command before any text is written.
            if (arrayedElements == null)
            {
                return;
            }

            var areaElements = new Dictionary<int, Element>();
            var textElements = new Dictionary<int, Element>();
            var oRoomLinkedElements = new Dictionary<int, Element>();
            // GetLegendElements fills the area, text and room-linked dictionaries by reference.
            // Only the text dictionary is used below.
            AnalyzeQuantities.GetLegendElements(_uiApp, arrayedElements, ref areaElements, ref textElements, ref oRoomLinkedElements);
            // Sorting the shared view before reading dgData.Rows makes the grid rows follow the
            // grouping order.
            _dataView.Sort = _choosedCategories.GetGroupingFieldsSortString();
            var intNo = 0;

            foreach (DataGridViewRow item in dgData.Rows)
            {
                foreach (zaltezaChoosedCategoryGroupingField groupingField in _choosedCategories.GroupingFields)
                {
                    // intNo is raised before each call and passed by ref. With 2 grouping fields
                    // and 5 table columns, row one uses numbers 1 to 5 and row two starts at 6, as
                    // long as the call leaves intNo unchanged.
                    intNo = checked(intNo + 1);
                    AnalyzeQuantities.SetLegendAnnotationParameters(ref textElements, ref intNo, item.Cells[groupingField.FieldName].Value.GetStringValue());
                }

                // Count columns start right after the grouping fields. Cells are read by grid
                // column index, so the grid columns have to keep the table's column order.
                int firstCountColumn = _choosedCategories.GroupingFields.Count;
                int lastColumn = checked(_dataTable.Columns.Count - 1);
                for (int i = firstCountColumn; i <= lastColumn; i = checked(i + 1))
                {
                    intNo = checked(intNo + 1);
                    AnalyzeQuantities.SetLegendAnnotationParameters(ref textElements, ref intNo, item.Cells[i].Value.GetStringValue());
                }
            }
        }

        /// <summary>
        /// The header line of a legend table: the selected legend elements are arrayed to the
        /// right, one member per table column, and the column captions are written into their
        /// text slots in column order.
        /// </summary>
        private void miArrayFields_Click(object sender, EventArgs e)
        {
            var selectionElements = SelectionUtils.GetSelectionElements(_uiApp.ActiveUIDocument);
            double spacing = 500.0.DUT_MILLIMETERS_ToApi();
            // One copy per table column, spaced along positive X.
            List<Element> arrayedElements = TransformationUtils.ArrayElementsWithoutAssociation(_uiApp.ActiveUIDocument.ActiveView, selectionElements, _dataTable.Columns.Count, new XYZ(spacing, 0.0, 0.0));
            if (arrayedElements == null)
            {
                return;
            }

            var areaElements = new Dictionary<int, Element>();
            var textElements = new Dictionary<int, Element>();
            var oRoomLinkedElements = new Dictionary<int, Element>();
            AnalyzeQuantities.GetLegendElements(_uiApp, arrayedElements, ref areaElements, ref textElements, ref oRoomLinkedElements);
            var intNo = 0;
            foreach (DataColumn column in _dataTable.Columns)
            {
                intNo = checked(intNo + 1);
                // The grid header holds the localized caption. A table column the grid doesn't
                // have falls back to its raw name.
                string caption = dgData.Columns.Contains(column.ColumnName) ? dgData.Columns[column.ColumnName].HeaderText : column.ColumnName;
                AnalyzeQuantities.SetLegendAnnotationParameters(ref textElements, ref intNo, caption);
            }
        }

        /// <summary>
        /// Works like the filtered variant but over every count row: it makes one copy per table
        /// row and reads the values from the view's rows rather than from the grid.
        /// </summary>
        private void miArrayTable_Click(object sender, EventArgs e)
        {
            _ = _uiApp.ActiveUIDocument.Document.ActiveView;
            var selectionElements = SelectionUtils.GetSelectionElements(_uiApp.ActiveUIDocument);
            List<Element> arrayedElements = null;
            int copyCount = _dataTable.Rows.Count;
            double spacing = 500.0.DUT_MILLIMETERS_ToApi();
            switch ("V")
            {
                case "H":
                    arrayedElements = TransformationUtils.ArrayElementsWithoutAssociation(_uiApp.ActiveUIDocument.ActiveView, selectionElements, copyCount, new XYZ(spacing, 0.0, 0.0));
                    break;
                case "V":
                    arrayedElements = TransformationUtils.ArrayElementsWithoutAssociation(_uiApp.ActiveUIDocument.ActiveView, selectionElements, copyCount, new XYZ(0.0, spacing * -1.0, 0.0));
                    break;
            }

            if (arrayedElements == null)
            {
                return;
            }

            var areaElements = new Dictionary<int, Element>();
            var textElements = new Dictionary<int, Element>();
            var oRoomLinkedElements = new Dictionary<int, Element>();
            AnalyzeQuantities.GetLegendElements(_uiApp, arrayedElements, ref areaElements, ref textElements, ref oRoomLinkedElements);
            // Clearing the shared view's filter also removes any tree or menu filter from the
            // grid, so the grid shows all rows afterwards.
            _dataView.RowFilter = "";
            _dataView.Sort = _choosedCategories.GetGroupingFieldsSortString();
            var intNo = 0;

            foreach (DataRowView item in _dataView)
            {
                DataRow row = item.Row;
                foreach (zaltezaChoosedCategoryGroupingField groupingField in _choosedCategories.GroupingFields)
                {
                    intNo = checked(intNo + 1);
                    AnalyzeQuantities.SetLegendAnnotationParameters(ref textElements, ref intNo, row[groupingField.FieldName].GetStringValue());
                }

                int firstCountColumn = _choosedCategories.GroupingFields.Count;
                int lastColumn = checked(_dataTable.Columns.Count - 1);
                for (int i = firstCountColumn; i <= lastColumn; i = checked(i + 1))
                {
                    intNo = checked(intNo + 1);
                    AnalyzeQuantities.SetLegendAnnotationParameters(ref textElements, ref intNo, row[i].GetStringValue());
                }
            }
        }

        /// <summary>
        /// Writes a total block into consecutive slots: two blank rows, then a label line of blank,
        /// Total, blank followed by the values from dtTotal row 0, then two blank rows. With 3
        /// grouping fields and 7 columns every part is 7 slots wide, so the block uses 35 numbers.
        /// </summary>
        private void SetTotal(ref Dictionary<int, Element> TextList, ref int textObjectNum, ref DataTable dtTotal)
        {
            ClearRow(ref TextList, ref textObjectNum);
            ClearRow(ref TextList, ref textObjectNum);
            textObjectNum = checked(textObjectNum + 1);
            AnalyzeQuantities.SetLegendAnnotationParameters(ref TextList, ref textObjectNum, "");
            textObjectNum = checked(textObjectNum + 1);
            AnalyzeQuantities.SetLegendAnnotationParameters(ref TextList, ref textObjectNum, "Total");
            textObjectNum = checked(textObjectNum + 1);
            AnalyzeQuantities.SetLegendAnnotationParameters(ref TextList, ref textObjectNum, "");
            int firstCountColumn = _choosedCategories.GroupingFields.Count;
            int lastColumn = checked(_dataTable.Columns.Count - 1);
            for (int i = firstCountColumn; i <= lastColumn; i = checked(i + 1))
            {
                textObjectNum = checked(textObjectNum + 1);
                string columnName = _dataTable.Columns[i].ColumnName;
                AnalyzeQuantities.SetLegendAnnotationParameters(ref TextList, ref textObjectNum, dtTotal.Rows[0][columnName].GetStringValue("0"));
            }

            ClearRow(ref TextList, ref textObjectNum);
            ClearRow(ref TextList, ref textObjectNum);
        }

        /// <summary>
        /// Uses the same layout as SetTotal, with the label Subtotal and values taken from the
        /// dtLevels row whose Level equals oldLevel.
        /// </summary>
        private void SetLevelSubtotal(ref Dictionary<int, Element> TextList, ref int textObjectNum, ref DataTable dtLevels, ref string oldLevel)
        {
            ClearRow(ref TextList, ref textObjectNum);
            ClearRow(ref TextList, ref textObjectNum);
            textObjectNum = checked(textObjectNum + 1);
            AnalyzeQuantities.SetLegendAnnotationParameters(ref TextList, ref textObjectNum, "");
            textObjectNum = checked(textObjectNum + 1);
            AnalyzeQuantities.SetLegendAnnotationParameters(ref TextList, ref textObjectNum, "Subtotal");
            textObjectNum = checked(textObjectNum + 1);
            AnalyzeQuantities.SetLegendAnnotationParameters(ref TextList, ref textObjectNum, "");
            var dataView = new DataView(dtLevels, "[Level]='" + oldLevel.SqlEncode() + "'", "", DataViewRowState.CurrentRows);
            // When oldLevel matches no row, or several rows, the value slots are skipped and
            // textObjectNum doesn't advance for them, so the closing blank rows start right after
            // the label.
            if (dataView.Count == 1)
            {
                int firstCountColumn = _choosedCategories.GroupingFields.Count;
                int lastColumn = checked(_dataTable.Columns.Count - 1);
                for (int i = firstCountColumn; i <= lastColumn; i = checked(i + 1))
                {
                    textObjectNum = checked(textObjectNum + 1);
                    string columnName = _dataTable.Columns[i].ColumnName;
                    AnalyzeQuantities.SetLegendAnnotationParameters(ref TextList, ref textObjectNum, dataView[0][columnName].GetStringValue("0"));
                }
            }

            ClearRow(ref TextList, ref textObjectNum);
            ClearRow(ref TextList, ref textObjectNum);
        }

        /// <summary>
        /// Blanks one table row's worth of slots: the grouping-field slots plus the count-column
        /// slots, which is Columns.Count numbers, for example 7 for a table of 7 columns.
        /// </summary>
        private void ClearRow(ref Dictionary<int, Element> TextList, ref int textObjectNum)
        {
            foreach (zaltezaChoosedCategoryGroupingField groupingField in _choosedCategories.GroupingFields)
            {
                textObjectNum = checked(textObjectNum + 1);
                AnalyzeQuantities.SetLegendAnnotationParameters(ref TextList, ref textObjectNum, "");
            }

            int firstCountColumn = _choosedCategories.GroupingFields.Count;
            int lastColumn = checked(_dataTable.Columns.Count - 1);
            for (int i = firstCountColumn; i <= lastColumn; i = checked(i + 1))
            {
                textObjectNum = checked(textObjectNum + 1);
                AnalyzeQuantities.SetLegendAnnotationParameters(ref TextList, ref textObjectNum, "");
            }
        }

        /// <summary>
        /// Localizes the grid column headers through the chosen categories and translates the
        /// filter menu. It is called from InitForm and again on Load.
        /// </summary>
        private void SetMultilanguage()
        {
            _choosedCategories.SetMultilanguage(dgData);
            cmFilter.Translate();
        }

        /// <summary>
        /// Metodo che nasconde tutte le colonne che non contengono valori
        /// </summary>
        private void HideEmptyColumns()
        {
            // Only count columns are checked; grouping-field columns keep their visibility.
            int numOfGroupingFields = _choosedCategories.GroupingFields.Count;
            int lastAreaColumnIdx = checked(dgData.ColumnCount - 1);
            for (int index = numOfGroupingFields; index <= lastAreaColumnIdx; index++)
            {
                DataGridViewColumn column = dgData.Columns[index];
                bool containsValues = false;
                foreach (DataGridViewRow row in dgData.Rows)
                {
                    // A cell counts as filled when its value isn't DBNull; a DBNull value gives an
                    // empty ToString, so the second test never marks it filled. A count column
                    // that is DBNull in every current row is hidden.
                    if (!(row.Cells[column.Name].Value is DBNull)
                        || !string.IsNullOrEmpty(row.Cells[column.Name].Value.ToString()))
                    {
                        containsValues = true;
                        break;
                    }
                }

                column.Visible = containsValues;
            }
        }

        /// <summary>
        /// Only reads the clicked cell. A header double click passes row index -1, and the
        /// exception that follows is recorded and cleared through ProjectData.
        /// </summary>
        private void dgData_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                _ = dgData.Rows[e.RowIndex].Cells[e.ColumnIndex].Value as DBNull;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Applies the selected node's Filter command to the shared view, which filters the grid.
        /// It then fits the section box if that option is checked, and always refreshes the row
        /// count label.
        /// </summary>
        private void tvFilterData_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node.Tag != null)
            {
                if (e.Node.Tag is TreeViewNodeCommands)
                {
                    var nodeData = (TreeViewNodeCommands)e.Node.Tag;
                    if (nodeData.Commands != null)
                    {
                        foreach (TreeViewNodeCommand command in nodeData.Commands)
                        {
                            if (command.Type == TreeViewNodeCommandType.Filter)
                            {
                                // Each Filter command replaces the previous RowFilter. A child
                                // node carries its whole path, parent terms AND its own, so one
                                // filter is enough.
                                _dataView.RowFilter = Conversions.ToString(command.Value);
                            }
                        }
                    }
                }

                // Linked dynamic section Box configuration
                if (checkBoxDynamicSectionBox.Checked)
                {
                    var oSelNode = e.Node.Tag as ElementFilterInfo;
                    // Collects the elements behind every count cell of the rows left by the new
                    // filter, wraps them as ElementInfo and passes them on with the node tag read
                    // as ElementFilterInfo.
                    var oGridElements = GetGridElements();
                    var oGridElementInfos = oGridElements.Select(el => new ElementInfo(el));

                    DynamicSectionBox.BoxLevelsWithSelectedElements(_uiApp.ActiveUIDocument, oSelNode, oGridElementInfos);
                }
            }

            EltaTo.Utilities.DgvUtils.SetDataGridViewRowCount(dgData, labeNumberOfRowsValue);
        }

        /// <summary>
        /// Passes the menu item by ref to MyDataSet together with the grid, then refreshes the row
        /// count label to match the new filter.
        /// </summary>
        private void FilterBySelectedDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var menuItem = (ToolStripMenuItem)sender;
            MyDataSet.FilterBySelectedData(ref menuItem, dgData);
            EltaTo.Utilities.DgvUtils.SetDataGridViewRowCount(dgData, labeNumberOfRowsValue);
        }

        /// <summary>
        /// Same pattern using MyDataSet.DistinctFilter, followed by the row count refresh.
        /// </summary>
        private void DistinctFilterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var menuItem = (ToolStripMenuItem)sender;
            MyDataSet.DistinctFilter(ref menuItem, dgData);
            EltaTo.Utilities.DgvUtils.SetDataGridViewRowCount(dgData, labeNumberOfRowsValue);
        }

        private void RemoveFilterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // This clears the filter on the count view the grid is bound to.
            _dataTable.DefaultView.RowFilter = "";
            // Clicking the tree node that is already selected doesn't raise AfterSelect, so a tree
            // filter comes back only when a different node is selected.
            EltaTo.Utilities.DgvUtils.SetDataGridViewRowCount(dgData, labeNumberOfRowsValue);
        }

        /// <summary>
        /// An empty ExitCode leaves nothing for the caller to do, and FormClosed then has the
        /// visibility controller unhide elements.
        /// </summary>
        protected virtual void btClose_Click(object sender, EventArgs e)
        {
            ExitCode = "";
            Close();
        }

        /// <summary>
        /// AdjustView is the only exit code for which FormClosed leaves hidden elements hidden.
        /// </summary>
        protected virtual void btAdjustView_Click(object sender, EventArgs e)
        {
            ExitCode = "AdjustView";
            Close();
        }

        /// <summary>
        /// Lets the user choose categories again. When ChooseCategory returns non-null, the core
        /// reloads elements, recounts and refills its dataset, and then InitForm rebinds. The order
        /// matters: the counts come from the loaded elements, and InitForm reads the tables that
        /// FillGlobalDataSet fills.
        /// </summary>
        protected virtual void btElementFilter_Click(object sender, EventArgs e)
        {
            var oInsert = new InsertElements.InsertElements(_uiApp, "vz", "") { categoriesAndGroups = _choosedCategories };
            Dictionary<string, object> chooseResult = null;

            if (oInsert.ChooseCategory(null, ref chooseResult, true, true, null) != null)
            {
                _core.categoriesAndGroups = oInsert.categoriesAndGroups;
                _choosedCategories = _core.categoriesAndGroups;
                _core.LoadElementsFromModel();
                _core.CountElements();
                _core.FillGlobalDataSet();
                // Read again after the reload, so InitForm uses the categoriesAndGroups the core
                // holds now.
                _choosedCategories = _core.categoriesAndGroups;
                InitForm();
            }
        }

        /// <summary>
        /// Maps each selected count cell back to its elements by applying GetDataGridCellFilter to
        /// the Elements table. Grouping cells and empty cells are skipped because only int values
        /// qualify. Selecting the Doors and Walls count cells of one row returns the Element
        /// objects of the rows matched by those two filters.
        /// </summary>
        internal IEnumerable<Element> GetSelectedElements()
        {
            var list = new List<Element>();
            int lastCellIndex = checked(dgData.SelectedCells.Count - 1);
            for (int i = 0; i <= lastCellIndex; i = checked(i + 1))
            {
                if (dgData.SelectedCells[i].Value is int)
                {
                    string dataGridCellFilter = GetDataGridCellFilter(dgData.SelectedCells[i]);
                    foreach (DataRowView item in new DataView(_elements, dataGridCellFilter, "", DataViewRowState.CurrentRows))
                    {
                        list.Add((Element)item.Row["Element"]);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Works per row: every grid row with at least one selected cell in a visible column
        /// contributes all of its count cells, including those in hidden columns. Selecting a
        /// single grouping cell therefore returns every element counted on that row.
        /// </summary>
        private IEnumerable<Element> GetSelectedElementsByRow()
        {
            var list = new List<Element>();
            IEnumerable<DataGridViewRow> rows =
                dgData.SelectedCells
                .Cast<object>()
                .Select(cell => (DataGridViewCell)cell)
                .Where(cell => cell.OwningColumn.Visible)
                .Select(cell => cell.OwningRow)
                .Distinct();

            int count = rows.Count() - 1;
            for (int i = 0; i <= count; i++)
            {
                int index = rows.ElementAtOrDefault(i).Index;
                int lastCellIndex = checked(dgData.Rows[index].Cells.Count - 1);
                for (int j = 0; j <= lastCellIndex; j = checked(j + 1))
                {
                    if (dgData.Rows[index].Cells[j].Value is int)
                    {
                        string dataGridCellFilter = GetDataGridCellFilter(dgData.Rows[index].Cells[j]);
                        foreach (DataRowView item in new DataView(_elements, dataGridCellFilter, "", DataViewRowState.CurrentRows))
                        {
                            list.Add((Element)item.Row["Element"]);
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Collects the elements behind every count cell of every grid row, so the result follows
        /// the current filter of the shared view.
        /// </summary>
        public List<Element> GetGridElements()
        {
            var list = new List<Element>();
            int lastRowIndex = checked(dgData.Rows.Count - 1);
            for (int i = 0; i <= lastRowIndex; i = checked(i + 1))
            {
                int lastCellIndex = checked(dgData.Rows[i].Cells.Count - 1);
                for (int j = 0; j <= lastCellIndex; j = checked(j + 1))
                {
                    if (dgData.Rows[i].Cells[j].Value is int)
                    {
                        string dataGridCellFilter = GetDataGridCellFilter(dgData.Rows[i].Cells[j]);
                        foreach (DataRowView item in new DataView(_elements, dataGridCellFilter, "", DataViewRowState.CurrentRows))
                        {
                            list.Add((Element)item.Row["Element"]);
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Uses the same mapping as GetSelectedElements but returns the Id column converted to int.
        /// </summary>
        private IEnumerable<int> GetSelectedElementIds()
        {
            var list = new List<int>();
            int lastCellIndex = checked(dgData.SelectedCells.Count - 1);
            for (int i = 0; i <= lastCellIndex; i = checked(i + 1))
            {
                if (dgData.SelectedCells[i].Value is int)
                {
                    string dataGridCellFilter = GetDataGridCellFilter(dgData.SelectedCells[i]);
                    foreach (DataRowView item in new DataView(_elements, dataGridCellFilter, "", DataViewRowState.CurrentRows))
                    {
                        list.Add(Conversions.ToInteger(item.Row["Id"]));
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Fills a node's children on first expansion. For GetChildFields with index k, it takes
        /// the distinct values of grouping column k among the count rows matching the node's filter
        /// and adds one child per value, sorted. Each child's filter is the parent filter AND that
        /// value. For grouping by Level then Category, expanding the root lists the levels and
        /// expanding L1 lists the categories present on L1.
        /// </summary>
        private void tvFilterData_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if (e.Node.Tag != null && e.Node.Tag is TreeViewNodeCommands)
            {
                var nodeData = (TreeViewNodeCommands)e.Node.Tag;
                if (nodeData.Commands != null)
                {
                    string nodeFilter = "";
                    TreeViewNodeCommand filterCommand = nodeData.GetCommand(TreeViewNodeCommandType.Filter);
                    if (filterCommand != null)
                    {
                        nodeFilter = Conversions.ToString(filterCommand.Value);
                    }

                    TreeViewNodeCommand childFieldsCommand = nodeData.GetCommand(TreeViewNodeCommandType.GetChildFields);
                    if (childFieldsCommand != null)
                    {
                        // Only rows inside the parent's filter are considered, so a child is
                        // listed only for a value that occurs under its parent.
                        var dataView = new DataView(_dataTable, nodeFilter, "", DataViewRowState.CurrentRows);
                        // Removes the placeholder child, or any children already present.
                        e.Node.Nodes.Clear();
                        int fieldIndex = Conversions.ToInteger(childFieldsCommand.Value);
                        string columnName = _groupingFields.Columns[fieldIndex].ColumnName;
                        DataTable table = dataView.ToTable(distinct: true, columnName);
                        table.DefaultView.Sort = columnName;

                        foreach (DataRowView dataRowView in table.DefaultView)
                        {
                            string fieldFilter = MyDataSet.GetString4RowFilter(columnName, dataRowView[columnName]);
                            // Changing this view's filter doesn't disturb the loop, which runs
                            // over the separate table produced by ToTable.
                            dataView.RowFilter = fieldFilter;
                            string nodeText;
                            if (dataRowView[columnName] is DBNull)
                            {
                                // A DBNull value is shown as <Empty>. Its filter term still comes
                                // from GetString4RowFilter.
                                nodeText = "<Empty>";
                            }
                            else
                            {
                                nodeText = Conversions.ToString(dataRowView[columnName]);
                            }

                            string childFilter = nodeFilter;
                            if (!nodeFilter.Equals(""))
                            {
                                // The root's filter is empty, so first-level children get no
                                // leading AND.
                                childFilter += " AND ";
                            }

                            childFilter += fieldFilter;
                            var treeNode = e.Node.Nodes.Add(nodeText);
                            object commandValue = childFilter;
                            var treeViewNodeCommands = new TreeViewNodeCommands(TreeViewNodeCommandType.Filter, ref commandValue);
                            childFilter = Conversions.ToString(commandValue);
                            // Children at the last grouping level get no placeholder and so no
                            // expand glyph.
                            if (checked(fieldIndex < _groupingFields.Columns.Count - 1))
                            {
                                commandValue = checked(fieldIndex + 1);
                                treeViewNodeCommands.AddCommand(TreeViewNodeCommandType.GetChildFields, ref commandValue);
                                treeNode.Nodes.Add("*****");
                            }

                            treeNode.Tag = treeViewNodeCommands;
                        }

                        // Dropping GetChildFields while keeping Filter stops later expansions from
                        // rebuilding the children, and selecting the node still filters the grid.
                        nodeData.RemoveCommand(childFieldsCommand);
                        return;
                    }

                    // Room-number branch: the command value serves as a filter on the count rows.
                    // For every Int32 count cell in the matching rows it finds the Elements rows
                    // with that Name, fetches each element from the active document, and adds a
                    // child for each Room whose ROOM_NUMBER parameter is stored as a string.
                    TreeViewNodeCommand roomNumbersCommand = nodeData.GetCommand(TreeViewNodeCommandType.GetChildRoomNumbers);
                    if (roomNumbersCommand != null)
                    {
                        e.Node.Nodes.Clear();
                        var roomCountsView = new DataView(_dataTable, roomNumbersCommand.Value?.ToString() ?? string.Empty, "", DataViewRowState.CurrentRows);
                        foreach (DataRowView item in roomCountsView)
                        {
                            DataRow row = item.Row;
                            foreach (DataColumn column in row.Table.Columns)
                            {
                                // A DBNull cell has the type System.DBNull, so empty count cells
                                // are skipped.
                                if (row[column.ColumnName].GetType().ToString().Equals("System.Int32"))
                                {
                                    object oFilter = Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.ConcatenateObject(roomNumbersCommand.Value, " AND [Name]='"), column.ColumnName), "'");
                                    DataView nameElementsView = new DataView(_elements, Conversions.ToString(oFilter), "", DataViewRowState.CurrentRows);

                                    foreach (DataRowView elementRowView in nameElementsView)
                                    {
                                        DataRow elementRow = elementRowView.Row;
                                        // GetElement is called through late binding with the
                                        // document and the raw Id value.
                                        Element element = (Element)NewLateBinding.LateGet(null, typeof(CollectorUtils), "GetElement", new object[]
                                        {
                                            _uiApp.ActiveUIDocument.Document,
                                            elementRow["Id"]
                                        }, null, null, null);
                                        if (element != null && element is Autodesk.Revit.DB.Architecture.Room)
                                        {
                                            Parameter parameter = ((Autodesk.Revit.DB.Architecture.Room)element).get_Parameter(BuiltInParameter.ROOM_NUMBER);
                                            if (parameter != null && parameter.StorageType == StorageType.String)
                                            {
                                                e.Node.Nodes.Add(parameter.AsString());
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        nodeData.RemoveCommand(roomNumbersCommand);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the element by its id widened to long and returns the type element that
        /// ElementInfoUtils reports for it, or null.
        /// </summary>
        private Element GetElementObjectType(Document oDocument, int id)
        {
            Element objectTypeAsElement = ElementInfoUtils.GetObjectTypeAsElement(CollectorUtils.GetElement(oDocument, (long)id), null);
            if (objectTypeAsElement != null)
            {
                return objectTypeAsElement;
            }

            return null;
        }

        /// <summary>
        /// Hands the legend work to the caller through ExitCode ArrayTable; btUpdateLegend_Click
        /// does the same.
        /// </summary>
        private void miArrayFromForm_Click(object sender, EventArgs e)
        {
            ExitCode = "ArrayTable";
            Close();
        }

        private void btUpdateLegend_Click(object sender, EventArgs e)
        {
            ExitCode = "ArrayTable";
            Close();
        }

        /// <summary>
        /// Every exit other than AdjustView asks the visibility controller to unhide. Reading
        /// VisibilityControl here creates the controller if the form never used it.
        /// </summary>
        private void fAnalyseData_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (!string.Equals(ExitCode, "AdjustView"))
            {
                VisibilityControl.UnhideHiddenElements();
            }
        }

        /// <summary>
        /// Saves the form settings when the form closes; Dispose saves them again.
        /// </summary>
        private void FormAnalyseQuantity_FormClosing(object sender, FormClosingEventArgs e)
        {
            FormSettingsManager.SaveFormData(this);
        }

        /// <summary>
        /// Expanding the root runs tvFilterData_BeforeExpand, which fills the first grouping level.
        /// _isLoaded is set last, so selection changes made during loading don't reach the model.
        /// </summary>
        private void FormAnalyseQuantity_Load(object sender, EventArgs e)
        {
            _mainNode.Expand();
            SetMultilanguage();
            EltaTo.Utilities.DgvUtils.SetDataGridViewRowCount(dgData, labeNumberOfRowsValue);
            _isLoaded = true;
        }

        private void btExport2Excel_Click(object sender, EventArgs e)
        {
            Export.Excel.ExportToExcel(dgData);
        }

        /// <summary>
        /// Rebinding and row changes re-run HideEmptyColumns, which scans the rows for each count
        /// column.
        /// </summary>
        private void dgData_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            HideEmptyColumns();
        }

        private void dgData_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            HideEmptyColumns();
        }

        /// <summary>
        /// Runs the same reload sequence as btElementFilter_Click, started from ConfigureGrouping
        /// with the core's transaction group name.
        /// </summary>
        protected virtual void btConfigureGrouping_Click(object sender, EventArgs e)
        {
            var oInsert = new InsertElements.InsertElements(_uiApp, _core._transactionGroupName);
            oInsert.categoriesAndGroups = _core.categoriesAndGroups;
            if (oInsert.ConfigureGrouping())
            {
                _core.categoriesAndGroups = oInsert.categoriesAndGroups;
                _choosedCategories = _core.categoriesAndGroups;
                _core.LoadElementsFromModel();
                _core.CountElements();
                _core.FillGlobalDataSet();
                InitForm();
            }
        }

        /// <summary>
        /// Setting AutoGenerateColumns to false before DataSource stops the grid from creating its
        /// own columns at binding. One text column is then added per table column, named and bound
        /// by the column name. FillWeight 1 keeps the total fill weight equal to the column count,
        /// for example 800 for an 800-column table.
        /// </summary>
        private void SetDataSourceManual(ref DataGridView dataGridView, DataTable dataTable)
        {
            dataGridView.AutoGenerateColumns = false;
            dataGridView.DataSource = dataTable;
            int lastColumnIndex = checked(dataTable.Columns.Count - 1);
            for (int i = 0; i <= lastColumnIndex; i = checked(i + 1))
            {
                dataGridView.Columns.Add(new DataGridViewTextBoxColumn
                {
                    Name = dataTable.Columns[i].ColumnName,
                    DataPropertyName = dataTable.Columns[i].ColumnName,
                    HeaderText = dataTable.Columns[i].ColumnName,
                    FillWeight = 1f
                });
            }
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            ExitCode = "";
            Close();
        }

        /// <summary>
        /// Decides which context menu items can be used for the current selection. It cancels
        /// opening when no selected cell lies in a visible column.
        /// </summary>
        private void cmFilter_Opening(object sender, CancelEventArgs e)
        {
            System.Collections.Generic.IEnumerable<DataGridViewCell> allowColumnSelect =
                dgData.SelectedCells
                .Cast<object>()
                .Select(cell => (DataGridViewCell)cell)
                .Where(cell => cell.OwningColumn.Visible);

            System.Collections.Generic.IEnumerable<DataGridViewColumn> allowedColumns =
                allowColumnSelect
                .Select(cell => cell.OwningColumn)
                .Distinct()
                .Where(c => c.Visible);

            if (allowedColumns.Any())
            {
                // Disabilitare menu filtri se si seleziani colonne di campi eterogenei
                // Prendere in considerazione sono le celle dove c'è il valore.
                // Per esempio una cella potrebbe avere  privo di valore perché la descrizione categoria è testo
                // Tipo rappresentativo, mentre l'altra ha un valore numerico come valore.

                #region Controllo se filtrare per colonne
                string category = string.Empty;

                for (int i = 0; i <= dgData.SelectedCells.Count - 1; i = checked(i + 1))
                {
                    if (dgData.SelectedCells[i].Value is int)
                    {
                        // Uses the chosen categories' own GetDataGridCellFilter, not the form's
                        // method of the same name.
                        string dataGridCellFilter = _choosedCategories.GetDataGridCellFilter(dgData.SelectedCells[i]);
                        IEnumerable<string> distinctCategories = new DataView(_elements, dataGridCellFilter, "", DataViewRowState.CurrentRows)
                                            .Cast<object>().Select(r => (DataRowView)r)
                                            .Select(r => Conversions.ToString(r["Category"])).Distinct();

                        // Se nella selezione sono presenti più di un categoria  esco dal coningo perché non posso applicare filtri.
                        if (distinctCategories.Count() > 1)
                        {
                            break;
                        }

                        // Se nella selezione trovo solo una categora la confronto con quella precedente.
                        // Se durane lo scorrimento delle colonne trovi una seconda categoria esco indipendentemente
                        // da uno scorrimento successivo.
                        if (distinctCategories.Count() == 1)
                        {
                            if (string.IsNullOrEmpty(category))
                            {
                                category = distinctCategories.Single();
                            }
                            else
                            {
                                if (category != distinctCategories.Single())
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                #endregion

                #region Controllo se cancellare filtri per righe
                // Controllo solo se tra le celle selezionate ci sono gruppi escluso Id, perché se  l'unico valore diverso
                // è Id non devo sbiancare i pulsanti.
                var rows = dgData.SelectedCells
                                .Cast<object>()
                                .Select(cell => (DataGridViewCell)cell)
                                .Where(cell => _choosedCategories.GroupingFields.AsEnumerable().Count(f => f.FieldName == cell.OwningColumn.Name) != 0);
                #endregion

                // The filter items need at least one selected cell in a grouping-field column;
                // count cells alone leave them disabled.
                if (rows.Select(cell => cell).Count() > 0)
                {
                    miFilterBySelectedData.Enabled = true;
                    miDistinctFilter.Enabled = true;
                    miRemoveFilter.Enabled = true;
                }
                else
                {
                    miFilterBySelectedData.Enabled = false;
                    miDistinctFilter.Enabled = false;
                    miRemoveFilter.Enabled = false;
                }

                // Menu Unhide Elements (Abilitato solo se ci sono elementi nascosti nel model)
                miUnhideElements.Enabled = VisibilityControl.HiddenElementCount > 0;

                // The element items need the selected count cells to resolve to elements from a
                // single document whose PathName equals the active document's.
                if (GetSelectedElementIds().Count() > 0)
                {
                    System.Collections.Generic.IEnumerable<Document> elementDocuments = GetSelectedElements().Select(el => el.Document).Distinct();
                    bool arePanelElements = elementDocuments.Count() == 1 && elementDocuments.Single().PathName == _uiApp.ActiveUIDocument.Document.PathName;
                    miSelectElements.Enabled = arePanelElements;
                    miIsolateSelected.Enabled = arePanelElements;
                    miShowSelectedElements.Enabled = arePanelElements;
                }
                else
                {
                    miSelectElements.Enabled = false;
                    miIsolateSelected.Enabled = false;
                    miShowSelectedElements.Enabled = false;
                }
            }
            else
            {
                // No selected cell lies in a visible column, so the menu doesn't open.
                e.Cancel = true;
            }

            #region Controllo colonna unica nella selezione
            // Disabilitare o no menu "Seleziona colonna" in base al caso.
            System.Collections.Generic.IEnumerable<DataGridViewCell> allowColumnSelectOneOrMore =
                       dgData.SelectedCells
                       .Cast<object>()
                       .Select(cell => (DataGridViewCell)cell)
                       .Where(cell => cell.OwningColumn.Visible);

            System.Collections.Generic.IEnumerable<DataGridViewColumn> allowedColumnsSelectOneOrMore =
                       allowColumnSelectOneOrMore
                       .Select(cell => cell.OwningColumn)
                       .Distinct();

            // This runs even when opening is cancelled. The item is enabled only when the
            // selection spans exactly one visible column.
            miSelectColumn.Enabled = allowedColumnsSelectOneOrMore.Count() == 1;
            #endregion
        }

        /// <summary>
        /// Grouping-field columns get a pale yellow background as the grid creates them, so the
        /// tint is reapplied on every rebind.
        /// </summary>
        private void dgData_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            var groupDataColumn = _choosedCategories.GroupingFields.Where(f => f.FieldName == e.Column.Name);
            if (groupDataColumn.Select(f => f.FieldName).Count() > 0)
            {
                e.Column.DefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(255, 255, 255, 128);
            }
        }

        /// <summary>
        /// Keeps only the elements whose document PathName equals the active document's, then
        /// selects them. Any error from the selection call is recorded and cleared.
        /// </summary>
        private void miSelectElements_Click(object sender, EventArgs e)
        {
            IEnumerable<Element> selectedElements = GetSelectedElements();

            selectedElements = selectedElements
                                    .Where(el => el.Document.PathName == _uiApp.ActiveUIDocument.Document.PathName)
                                    .Select(el => el);

            try
            {
                SelectionUtils.SelectElements(_uiApp.ActiveUIDocument, selectedElements.ToList(), true);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
        }

        private void btDrawTable_Click(object sender, EventArgs e)
        {
            BidInterface.BidInterface.DrawTableModal(dgData, _uiApp, buttonDrawTable.Text);
        }

        private void miShowSelectedElements_Click(object sender, EventArgs e)
        {
            ShowSelectedElements();
        }
        /// <summary>
        /// Acts only when all selected elements come from one document with the active document's
        /// PathName. With no elements SingleOrDefault gives null and nothing happens. Elements from
        /// several documents would make it throw, and the context menu enables this item only for a
        /// single matching document. The form hides itself before ShowElements.
        /// </summary>
        private void ShowSelectedElements()
        {
            IEnumerable<Element> selElements = GetSelectedElements();

            // Controllo se gli elementi selezionati hanno tutti lo stesso PathDocument come il doc attivo
            Document elementsDocument = selElements
                .Select(el => el.Document)
                .Distinct()
                .SingleOrDefault();

            if (elementsDocument != null && elementsDocument.PathName == _uiApp.ActiveUIDocument.Document.PathName)
            {
                ElementSet selectedElements = new ElementSet();
                // Clears the model selection before the view is moved to the elements.
                SelectionUtils.ClearSelection(_uiApp.ActiveUIDocument);

                foreach (Element el in selElements) { selectedElements.Insert(el); }

                this.Hide();
                _uiApp.ActiveUIDocument.ShowElements(selectedElements);
            }
        }

        /// <summary>
        /// Looks the ids up in the active document and hands the elements to the visibility
        /// controller. The same controller serves the unhide item and FormClosed.
        /// </summary>
        private void miIsolateSelected_Click(object sender, EventArgs e)
        {
            System.Collections.Generic.IEnumerable<int> selectedElementIds = GetSelectedElementIds();

            IEnumerable<Element> selectedElements = selectedElementIds.Select(id => CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, (long)id));
            List<Element> elementVisibilityToHide = new List<Element>();
            foreach (Element el in selectedElements)
            {
                elementVisibilityToHide.Add(el);
            }

            VisibilityControl.IsolateElements(elementVisibilityToHide);
        }

        private void miUnhideElements_Click(object sender, EventArgs e)
        {
            VisibilityControl.UnhideHiddenElements();
        }

        private ElementVisibilityControler _visibilityControl;
        /// <summary>
        /// Created on first use from the active UI document and reused afterwards. Isolate, unhide,
        /// the menu's hidden-count check, the selection sync and the close handler all work with
        /// this one controller.
        /// </summary>
        private ElementVisibilityControler VisibilityControl
        {
            get
            {
                if (_visibilityControl == null)
                    _visibilityControl = new ElementVisibilityControler(_uiApp.ActiveUIDocument);
                return _visibilityControl;
            }
        }

        /// <summary>
        /// Takes the first visible column among the selected cells and adds each of its cells to
        /// the selection; cells that were already selected stay selected.
        /// </summary>
        private void miSelectColumn_Click(object sender, EventArgs e)
        {
            DataGridViewColumn selectedColumn =
                        dgData.SelectedCells
                        .Cast<object>()
                        .Select(cell => (DataGridViewCell)cell)
                        .Where(cell => cell.OwningColumn.Visible)
                        .Select(cell => cell.OwningColumn)
                        .Distinct().FirstOrDefault();

            if (selectedColumn != null)
            {
                foreach (DataGridViewRow row in dgData.Rows) { row.Cells[selectedColumn.Index].Selected = true; }
            }
        }

        private void dgData_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
        }

        /// <summary>
        /// Pushes the elements of whole selected rows into the model selection, but only after Load
        /// has finished.
        /// </summary>
        private void dgData_SelectionChanged(object sender, EventArgs e)
        {
            if (_isLoaded == true)
            {
                VisibilityControl.SelectElementInModel(GetSelectedElementsByRow());
            }
        }

        private void miRefreshView_Click(object sender, EventArgs e)
        {
            _uiApp.ActiveUIDocument.RefreshActiveView();
        }

        /// <summary>
        /// Attached to HelpRequested outside design mode; it opens help through ConfigAppDomain.
        /// </summary>
        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            ConfigAppDomain.ShowHelp();
        }
    }
}
