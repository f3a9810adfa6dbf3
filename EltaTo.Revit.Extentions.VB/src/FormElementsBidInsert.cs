/*
 * Shows one category's elements in a grid bound to the "Elements" table, with a tree beside it
 * that groups the elements by the chosen fields and filters the grid by putting each node's
 * RowFilter string on the table's default view. Cells in editable columns are written back to
 * model parameters as soon as their value changes, and grid selection is mirrored in the model
 * through a visibility controller created on first use. Many buttons and menu items only set
 * ExitCode or DialogResult and close, leaving the next step to the caller. _oldFilter and
 * RefreshData carry state into the next showing, where Shown restores it. Every control handler is
 * attached by a property setter, so it becomes live as InitializeComponent assigns the control,
 * and _isLoaded keeps the grid handlers idle until Load has finished.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using EltaTo.Common.Excecutors.AppDomainBasedStatic;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.Revit.Extentions.BIDGUI.ElementViewController;
using EltaTo.Revit.Extentions.Common.FormSettings;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.Extentions.VB.PelreLiaSerialization;
using EltaTo.Revit.UnitUtilities;
using EltaTo.Utilities;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Utilities.Extensions;
using EltaTo.Utilities.SerializationUtils;

namespace EltaTo.Revit.Extentions.VB
{
	/// <summary>
	/// OpenHelp satisfies IF1Help and the Settings property satisfies ISettingsProvider.
	/// FormSettingsManager is given the whole form once in the constructor and again on every
	/// close.
	/// </summary>
	[DesignerGenerated()]
	internal class FormElementsBidInsert : System.Windows.Forms.Form, IF1Help, ISettingsProvider
	{
		/// <summary>
		/// Container created in InitializeComponent; the context menu is built on it, so it is
		/// disposed with the form.
		/// </summary>
		private IContainer components;

		/// <summary>
		/// base.Dispose runs in the finally block, so the form is torn down even when disposing the
		/// designer container throws.
		/// </summary>
		[DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing && components != null)
				{
					components.Dispose();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Each assignment below goes through a property setter that attaches the control's
		/// handlers, so handlers are live before any layout is resumed. The grid's ContextMenuStrip
		/// is cmFilter, which makes cmFilter_Opening run on every right-click in the grid.
		/// </summary>
		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			cmFilter = new ContextMenuStrip(components);
			menuItemSelectColumn = new ToolStripMenuItem();
			menuItemFilterBySelectedData = new ToolStripMenuItem();
			menuItemDistinctValues = new ToolStripMenuItem();
			menuItemRemoveAllFilters = new ToolStripMenuItem();
			menuItemRefreshView = new ToolStripMenuItem();
			ToolStripSeparator1 = new ToolStripSeparator();
			menuItemShowElementById = new ToolStripMenuItem();
			menuItemIsolateSelectedElementsInActiveView = new ToolStripMenuItem();
			menuItemUnhideHiddenElements = new ToolStripMenuItem();
			miShowRoomsDataByCeilingHeight = new ToolStripMenuItem();
			tvFilterData = new TreeView();
			dgElements = new DataGridView();
			TableLayoutPanel1 = new TableLayoutPanel();
			buttonExport2Excel = new Button();
			buttonDrawTable = new Button();
			buttonSelectCategory = new Button();
			buttonSelectParameters = new Button();
			TabControlMain = new TabControl();
			TabPageRelatedElements = new TabPage();
			SplitContainer1 = new SplitContainer();
			TableLayoutPanel2 = new TableLayoutPanel();
			TableLayoutPanel4 = new TableLayoutPanel();
			buttonConfigureGrouping = new Button();
			TableLayoutPanel3 = new TableLayoutPanel();
			topPanel = new System.Windows.Forms.Panel();
			tlpTop = new TableLayoutPanel();
			labelNumberOfRows = new Label();
			labeNumberOfRowsValue = new Label();
			checkBoxDynamicSectionBox = new CheckBox();
			labelElements = new Label();
			TabPageInsertElements = new TabPage();
			ControlInsertElements = new InsertElementsControl();
			TableLayoutPanel5 = new TableLayoutPanel();
			buttonCancel = new Button();
			buttonOK = new Button();
			buttonAdjustView = new Button();
			cmFilter.SuspendLayout();
			((ISupportInitialize)dgElements).BeginInit();
			TableLayoutPanel1.SuspendLayout();
			TabControlMain.SuspendLayout();
			TabPageRelatedElements.SuspendLayout();
			((ISupportInitialize)SplitContainer1).BeginInit();
			SplitContainer1.Panel1.SuspendLayout();
			SplitContainer1.Panel2.SuspendLayout();
			SplitContainer1.SuspendLayout();
			TableLayoutPanel2.SuspendLayout();
			TableLayoutPanel4.SuspendLayout();
			TableLayoutPanel3.SuspendLayout();
			topPanel.SuspendLayout();
			tlpTop.SuspendLayout();
			TabPageInsertElements.SuspendLayout();
			TableLayoutPanel5.SuspendLayout();
			SuspendLayout();
			// 
			// cmFilter
			// 
			cmFilter.Items.AddRange(new ToolStripItem[] { menuItemSelectColumn, menuItemFilterBySelectedData, menuItemDistinctValues, menuItemRemoveAllFilters, menuItemRefreshView, ToolStripSeparator1, menuItemShowElementById, menuItemIsolateSelectedElementsInActiveView, menuItemUnhideHiddenElements });
			cmFilter.Name = "cmFilter";
			cmFilter.Size = new Size(284, 186);
			// 
			// menuItemSelectColumn
			// 
			menuItemSelectColumn.Name = "menuItemSelectColumn";
			menuItemSelectColumn.Size = new Size(283, 22);
			menuItemSelectColumn.Text = "Select Column";
			// 
			// menuItemFilterBySelectedData
			// 
			menuItemFilterBySelectedData.Name = "menuItemFilterBySelectedData";
			menuItemFilterBySelectedData.Size = new Size(283, 22);
			menuItemFilterBySelectedData.Text = "Filter By Selected Data";
			// 
			// menuItemDistinctValues
			// 
			menuItemDistinctValues.Name = "menuItemDistinctValues";
			menuItemDistinctValues.Size = new Size(283, 22);
			menuItemDistinctValues.Text = "Distinct Values in Column";
			// 
			// menuItemRemoveAllFilters
			// 
			menuItemRemoveAllFilters.Name = "menuItemRemoveAllFilters";
			menuItemRemoveAllFilters.Size = new Size(283, 22);
			menuItemRemoveAllFilters.Text = "Remove Filter";
			// 
			// menuItemRefreshView
			// 
			menuItemRefreshView.Name = "menuItemRefreshView";
			menuItemRefreshView.Size = new Size(283, 22);
			menuItemRefreshView.Text = "Refresh View";
			// 
			// ToolStripSeparator1
			// 
			ToolStripSeparator1.Name = "ToolStripSeparator1";
			ToolStripSeparator1.Size = new Size(280, 6);
			// 
			// menuItemShowElementById
			// 
			menuItemShowElementById.Name = "menuItemShowElementById";
			menuItemShowElementById.Size = new Size(283, 22);
			menuItemShowElementById.Text = "Show by Element ID";
			menuItemShowElementById.Visible = false;
			// 
			// menuItemIsolateSelectedElementsInActiveView
			// 
			menuItemIsolateSelectedElementsInActiveView.Name = "menuItemIsolateSelectedElementsInActiveView";
			menuItemIsolateSelectedElementsInActiveView.Size = new Size(283, 22);
			menuItemIsolateSelectedElementsInActiveView.Text = "Isolate Selected Elements in Active View";
			// 
			// menuItemUnhideHiddenElements
			// 
			menuItemUnhideHiddenElements.Name = "menuItemUnhideHiddenElements";
			menuItemUnhideHiddenElements.Size = new Size(283, 22);
			menuItemUnhideHiddenElements.Text = "Unhide Hidden Elements";
			// 
			// miShowRoomsDataByCeilingHeight
			// 
			miShowRoomsDataByCeilingHeight.Name = "miShowRoomsDataByCeilingHeight";
			miShowRoomsDataByCeilingHeight.Size = new Size(168, 22);
			miShowRoomsDataByCeilingHeight.Text = "By ceiling height";
			// 
			// tvFilterData
			// 
			tvFilterData.Dock = DockStyle.Fill;
			tvFilterData.FullRowSelect = true;
			tvFilterData.HideSelection = false;
			tvFilterData.Location = new System.Drawing.Point(3, 3);
			tvFilterData.Name = "tvFilterData";
			tvFilterData.Size = new Size(167, 372);
			tvFilterData.TabIndex = 4;
			// 
			// dgElements
			// 
			dgElements.AllowUserToAddRows = false;
			dgElements.AllowUserToDeleteRows = false;
			dgElements.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dgElements.ContextMenuStrip = cmFilter;
			dgElements.Dock = DockStyle.Fill;
			dgElements.Location = new System.Drawing.Point(3, 3);
			dgElements.Name = "dgElements";
			dgElements.ReadOnly = false;
			dgElements.Size = new Size(918, 372);
			dgElements.TabIndex = 0;
			// 
			// TableLayoutPanel1
			// 
			TableLayoutPanel1.AutoSize = true;
			TableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			TableLayoutPanel1.ColumnCount = 4;
			TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
			TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
			TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
			TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
			TableLayoutPanel1.Controls.Add(buttonExport2Excel, 0, 0);
			TableLayoutPanel1.Controls.Add(buttonDrawTable, 1, 0);
			TableLayoutPanel1.Controls.Add(buttonSelectCategory, 3, 0);
			TableLayoutPanel1.Controls.Add(buttonSelectParameters, 2, 0);
			TableLayoutPanel1.Location = new System.Drawing.Point(3, 381);
			TableLayoutPanel1.Name = "TableLayoutPanel1";
			TableLayoutPanel1.RowCount = 1;
			TableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
			TableLayoutPanel1.Size = new Size(409, 29);
			TableLayoutPanel1.TabIndex = 33;
			// 
			// buttonExport2Excel
			// 
			buttonExport2Excel.AutoSize = true;
			buttonExport2Excel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			buttonExport2Excel.Location = new System.Drawing.Point(3, 3);
			buttonExport2Excel.MinimumSize = new Size(70, 23);
			buttonExport2Excel.Name = "buttonExport2Excel";
			buttonExport2Excel.Size = new Size(79, 23);
			buttonExport2Excel.TabIndex = 0;
			buttonExport2Excel.Text = "Export2Excel";
			buttonExport2Excel.UseVisualStyleBackColor = true;
			// 
			// buttonDrawTable
			// 
			buttonDrawTable.AutoSize = true;
			buttonDrawTable.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			buttonDrawTable.Location = new System.Drawing.Point(88, 3);
			buttonDrawTable.MinimumSize = new Size(70, 23);
			buttonDrawTable.Name = "buttonDrawTable";
			buttonDrawTable.Size = new Size(78, 23);
			buttonDrawTable.TabIndex = 0;
			buttonDrawTable.Text = "btDrawTable";
			buttonDrawTable.UseVisualStyleBackColor = true;
			// 
			// buttonSelectCategory
			// 
			buttonSelectCategory.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonSelectCategory.AutoSize = true;
			buttonSelectCategory.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			buttonSelectCategory.Location = new System.Drawing.Point(287, 3);
			buttonSelectCategory.MinimumSize = new Size(70, 23);
			buttonSelectCategory.Name = "buttonSelectCategory";
			buttonSelectCategory.Size = new Size(119, 23);
			buttonSelectCategory.TabIndex = 2;
			buttonSelectCategory.Text = "buttonSelectCategory";
			buttonSelectCategory.UseVisualStyleBackColor = true;
			// 
			// buttonSelectParameters
			// 
			buttonSelectParameters.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonSelectParameters.AutoSize = true;
			buttonSelectParameters.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			buttonSelectParameters.Location = new System.Drawing.Point(172, 3);
			buttonSelectParameters.MinimumSize = new Size(70, 23);
			buttonSelectParameters.Name = "buttonSelectParameters";
			buttonSelectParameters.Size = new Size(109, 23);
			buttonSelectParameters.TabIndex = 2;
			buttonSelectParameters.Text = "btSelectParameters";
			buttonSelectParameters.UseVisualStyleBackColor = true;
			// 
			// TabControlMain
			// 
			TabControlMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			TabControlMain.Controls.Add(TabPageRelatedElements);
			TabControlMain.Controls.Add(TabPageInsertElements);
			TabControlMain.Location = new System.Drawing.Point(12, 12);
			TabControlMain.Name = "TabControlMain";
			TabControlMain.SelectedIndex = 0;
			TabControlMain.Size = new Size(1118, 480);
			TabControlMain.TabIndex = 5;
			// 
			// TabPageRelatedElements
			// 
			TabPageRelatedElements.Controls.Add(SplitContainer1);
			TabPageRelatedElements.Controls.Add(topPanel);
			TabPageRelatedElements.Location = new System.Drawing.Point(4, 22);
			TabPageRelatedElements.Name = "TabPageRelatedElements";
			TabPageRelatedElements.Padding = new Padding(3);
			TabPageRelatedElements.Size = new Size(1110, 454);
			TabPageRelatedElements.TabIndex = 0;
			TabPageRelatedElements.Text = "TabPageRelatedElements";
			TabPageRelatedElements.UseVisualStyleBackColor = true;
			// 
			// SplitContainer1
			// 
			SplitContainer1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			SplitContainer1.FixedPanel = FixedPanel.Panel1;
			SplitContainer1.Location = new System.Drawing.Point(3, 38);
			SplitContainer1.Name = "SplitContainer1";
			SplitContainer1.Panel1.Controls.Add(TableLayoutPanel2);
			SplitContainer1.Panel2.Controls.Add(TableLayoutPanel3);
			SplitContainer1.Size = new Size(1101, 413);
			SplitContainer1.SplitterDistance = 173;
			SplitContainer1.TabIndex = 38;
			// 
			// TableLayoutPanel2
			// 
			TableLayoutPanel2.ColumnCount = 1;
			TableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
			TableLayoutPanel2.Controls.Add(TableLayoutPanel4, 0, 1);
			TableLayoutPanel2.Controls.Add(tvFilterData, 0, 0);
			TableLayoutPanel2.Dock = DockStyle.Fill;
			TableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
			TableLayoutPanel2.Name = "TableLayoutPanel2";
			TableLayoutPanel2.RowCount = 2;
			TableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
			TableLayoutPanel2.RowStyles.Add(new RowStyle());
			TableLayoutPanel2.Size = new Size(173, 413);
			TableLayoutPanel2.TabIndex = 0;
			// 
			// TableLayoutPanel4
			// 
			TableLayoutPanel4.AutoSize = true;
			TableLayoutPanel4.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			TableLayoutPanel4.ColumnCount = 1;
			TableLayoutPanel4.ColumnStyles.Add(new ColumnStyle());
			TableLayoutPanel4.Controls.Add(buttonConfigureGrouping, 0, 0);
			TableLayoutPanel4.Location = new System.Drawing.Point(3, 381);
			TableLayoutPanel4.Name = "TableLayoutPanel4";
			TableLayoutPanel4.RowCount = 1;
			TableLayoutPanel4.RowStyles.Add(new RowStyle());
			TableLayoutPanel4.Size = new Size(114, 29);
			TableLayoutPanel4.TabIndex = 34;
			// 
			// buttonConfigureGrouping
			// 
			buttonConfigureGrouping.AutoSize = true;
			buttonConfigureGrouping.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			buttonConfigureGrouping.Location = new System.Drawing.Point(3, 3);
			buttonConfigureGrouping.MinimumSize = new Size(70, 23);
			buttonConfigureGrouping.Name = "buttonConfigureGrouping";
			buttonConfigureGrouping.Size = new Size(108, 23);
			buttonConfigureGrouping.TabIndex = 32;
			buttonConfigureGrouping.Text = "Configure Grouping";
			buttonConfigureGrouping.UseVisualStyleBackColor = true;
			// 
			// TableLayoutPanel3
			// 
			TableLayoutPanel3.ColumnCount = 1;
			TableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
			TableLayoutPanel3.Controls.Add(TableLayoutPanel1, 0, 1);
			TableLayoutPanel3.Controls.Add(dgElements, 0, 0);
			TableLayoutPanel3.Dock = DockStyle.Fill;
			TableLayoutPanel3.Location = new System.Drawing.Point(0, 0);
			TableLayoutPanel3.Name = "TableLayoutPanel3";
			TableLayoutPanel3.RowCount = 2;
			TableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
			TableLayoutPanel3.RowStyles.Add(new RowStyle());
			TableLayoutPanel3.Size = new Size(924, 413);
			TableLayoutPanel3.TabIndex = 0;
			// 
			// topPanel
			// 
			topPanel.Controls.Add(tlpTop);
			topPanel.Controls.Add(labelElements);
			topPanel.Dock = DockStyle.Top;
			topPanel.Location = new System.Drawing.Point(3, 3);
			topPanel.Name = "topPanel";
			topPanel.Size = new Size(1104, 29);
			topPanel.TabIndex = 37;
			// 
			// tlpTop
			// 
			tlpTop.AutoSize = true;
			tlpTop.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			tlpTop.ColumnCount = 3;
			tlpTop.ColumnStyles.Add(new ColumnStyle());
			tlpTop.ColumnStyles.Add(new ColumnStyle());
			tlpTop.ColumnStyles.Add(new ColumnStyle());
			tlpTop.Controls.Add(labelNumberOfRows, 1, 0);
			tlpTop.Controls.Add(labeNumberOfRowsValue, 2, 0);
			tlpTop.Controls.Add(checkBoxDynamicSectionBox, 0, 0);
			tlpTop.Location = new System.Drawing.Point(140, 3);
			tlpTop.Name = "tlpTop";
			tlpTop.RowCount = 1;
			tlpTop.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
			tlpTop.Size = new Size(268, 23);
			tlpTop.TabIndex = 7;
			// 
			// labelNumberOfRows
			// 
			labelNumberOfRows.AutoSize = true;
			labelNumberOfRows.Dock = DockStyle.Fill;
			labelNumberOfRows.Location = new System.Drawing.Point(136, 0);
			labelNumberOfRows.Name = "labelNumberOfRows";
			labelNumberOfRows.Padding = new Padding(10, 0, 0, 0);
			labelNumberOfRows.Size = new Size(96, 23);
			labelNumberOfRows.TabIndex = 6;
			labelNumberOfRows.Text = "Number of Rows";
			labelNumberOfRows.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// labeNumberOfRowsValue
			// 
			labeNumberOfRowsValue.AutoSize = true;
			labeNumberOfRowsValue.Dock = DockStyle.Fill;
			labeNumberOfRowsValue.Location = new System.Drawing.Point(238, 0);
			labeNumberOfRowsValue.Name = "labeNumberOfRowsValue";
			labeNumberOfRowsValue.Size = new Size(27, 23);
			labeNumberOfRowsValue.TabIndex = 6;
			labeNumberOfRowsValue.Text = "N/A";
			labeNumberOfRowsValue.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// checkBoxDynamicSectionBox
			// 
			checkBoxDynamicSectionBox.AutoSize = true;
			checkBoxDynamicSectionBox.Location = new System.Drawing.Point(3, 3);
			checkBoxDynamicSectionBox.Name = "checkBoxDynamicSectionBox";
			checkBoxDynamicSectionBox.Size = new Size(127, 17);
			checkBoxDynamicSectionBox.TabIndex = 5;
			checkBoxDynamicSectionBox.Text = "Dynamic Section Box";
			checkBoxDynamicSectionBox.UseVisualStyleBackColor = true;
			// 
			// labelElements
			// 
			labelElements.AutoSize = true;
			labelElements.Location = new System.Drawing.Point(5, 9);
			labelElements.Name = "labelElements";
			labelElements.Size = new Size(50, 13);
			labelElements.TabIndex = 1;
			labelElements.Text = "Elements";
			// 
			// TabPageInsertElements
			// 
			TabPageInsertElements.Controls.Add(ControlInsertElements);
			TabPageInsertElements.Location = new System.Drawing.Point(4, 22);
			TabPageInsertElements.Name = "TabPageInsertElements";
			TabPageInsertElements.Padding = new Padding(3);
			TabPageInsertElements.Size = new Size(1110, 454);
			TabPageInsertElements.TabIndex = 2;
			TabPageInsertElements.Text = "TabPageInsertElements";
			TabPageInsertElements.UseVisualStyleBackColor = true;
			// 
			// ControlInsertElements
			// 
			ControlInsertElements.Dock = DockStyle.Fill;
			ControlInsertElements.Location = new System.Drawing.Point(3, 3);
			ControlInsertElements.Name = "ControlInsertElements";
			ControlInsertElements.Size = new Size(1104, 448);
			ControlInsertElements.TabIndex = 0;
			// 
			// TableLayoutPanel5
			// 
			TableLayoutPanel5.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			TableLayoutPanel5.AutoSize = true;
			TableLayoutPanel5.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			TableLayoutPanel5.ColumnCount = 3;
			TableLayoutPanel5.ColumnStyles.Add(new ColumnStyle());
			TableLayoutPanel5.ColumnStyles.Add(new ColumnStyle());
			TableLayoutPanel5.ColumnStyles.Add(new ColumnStyle());
			TableLayoutPanel5.Controls.Add(buttonCancel, 2, 0);
			TableLayoutPanel5.Controls.Add(buttonOK, 1, 0);
			TableLayoutPanel5.Controls.Add(buttonAdjustView, 0, 0);
			TableLayoutPanel5.Location = new System.Drawing.Point(872, 498);
			TableLayoutPanel5.Name = "TableLayoutPanel5";
			TableLayoutPanel5.RowCount = 1;
			TableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
			TableLayoutPanel5.Size = new Size(258, 29);
			TableLayoutPanel5.TabIndex = 34;
			// 
			// buttonCancel
			// 
			buttonCancel.AutoSize = true;
			buttonCancel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			buttonCancel.Location = new System.Drawing.Point(175, 3);
			buttonCancel.MinimumSize = new Size(80, 0);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new Size(80, 23);
			buttonCancel.TabIndex = 0;
			buttonCancel.Text = "Cancel";
			buttonCancel.UseVisualStyleBackColor = true;
			// 
			// buttonOK
			// 
			buttonOK.AutoSize = true;
			buttonOK.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			buttonOK.Location = new System.Drawing.Point(89, 3);
			buttonOK.MinimumSize = new Size(80, 0);
			buttonOK.Name = "buttonOK";
			buttonOK.Size = new Size(80, 23);
			buttonOK.TabIndex = 0;
			buttonOK.Text = "OK";
			buttonOK.UseVisualStyleBackColor = true;
			// 
			// buttonAdjustView
			// 
			buttonAdjustView.AutoSize = true;
			buttonAdjustView.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			buttonAdjustView.Location = new System.Drawing.Point(3, 3);
			buttonAdjustView.MinimumSize = new Size(80, 0);
			buttonAdjustView.Name = "buttonAdjustView";
			buttonAdjustView.Size = new Size(80, 23);
			buttonAdjustView.TabIndex = 0;
			buttonAdjustView.Text = "Adjust View";
			buttonAdjustView.UseVisualStyleBackColor = true;
			buttonAdjustView.Visible = false;
			// 
			// FormElementsBidInsert
			// 
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(1142, 533);
			Controls.Add(TableLayoutPanel5);
			Controls.Add(TabControlMain);
			Location = new System.Drawing.Point(75, 75);
			MinimumSize = new Size(291, 213);
			Name = "FormElementsBidInsert";
			ShowIcon = false;
			StartPosition = FormStartPosition.Manual;
			Text = "Rooms";
			cmFilter.ResumeLayout(false);
			((ISupportInitialize)dgElements).EndInit();
			TableLayoutPanel1.ResumeLayout(false);
			TableLayoutPanel1.PerformLayout();
			TabControlMain.ResumeLayout(false);
			TabPageRelatedElements.ResumeLayout(false);
			SplitContainer1.Panel1.ResumeLayout(false);
			SplitContainer1.Panel2.ResumeLayout(false);
			((ISupportInitialize)SplitContainer1).EndInit();
			SplitContainer1.ResumeLayout(false);
			TableLayoutPanel2.ResumeLayout(false);
			TableLayoutPanel2.PerformLayout();
			TableLayoutPanel4.ResumeLayout(false);
			TableLayoutPanel4.PerformLayout();
			TableLayoutPanel3.ResumeLayout(false);
			TableLayoutPanel3.PerformLayout();
			topPanel.ResumeLayout(false);
			topPanel.PerformLayout();
			tlpTop.ResumeLayout(false);
			tlpTop.PerformLayout();
			TabPageInsertElements.ResumeLayout(false);
			TableLayoutPanel5.ResumeLayout(false);
			TableLayoutPanel5.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}

		private DataGridView _dgElements;

		/// <summary>
		/// Every handler-wiring property follows the same pattern: detach the handlers from the old
		/// control, store the new one, then attach them to it. Reassigning a control therefore
		/// never leaves handlers on two controls or attached twice to one. The Synchronized setter
		/// locks on the form instance.
		/// </summary>
		internal virtual DataGridView dgElements
		{
			get
			{
				return _dgElements;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Grid handlers wired here: begin edit, data error, double click, value changed,
				// binding complete, column added and selection changed.
				DataGridViewCellCancelEventHandler DataGridViewCellCancelEventHandler = dgElements_CellBeginEdit;
				DataGridViewDataErrorEventHandler DataGridViewDataErrorEventHandler = dgElements_DataError;
				DataGridViewCellEventHandler DataGridViewCellEventHandler = dgElements_CellDoubleClick;
				DataGridViewCellEventHandler DataGridViewCellEventHandler1 = dgElements_CellValueChanged;
				DataGridViewBindingCompleteEventHandler DataGridViewBindingCompleteEventHandler = dgElements_DataBindingComplete;
				DataGridViewColumnEventHandler DataGridViewColumnEventHandler = dgElements_ColumnAdded;
				EventHandler EventHandler = dgElements_SelectionChanged;
				DataGridView dataGridView = _dgElements;
				if (dataGridView != null)
				{
					dataGridView.CellBeginEdit -= DataGridViewCellCancelEventHandler;
					dataGridView.DataError -= DataGridViewDataErrorEventHandler;
					dataGridView.CellDoubleClick -= DataGridViewCellEventHandler;
					dataGridView.CellValueChanged -= DataGridViewCellEventHandler1;
					dataGridView.DataBindingComplete -= DataGridViewBindingCompleteEventHandler;
					dataGridView.ColumnAdded -= DataGridViewColumnEventHandler;
					dataGridView.SelectionChanged -= EventHandler;
				}

				_dgElements = value;
				dataGridView = _dgElements;
				if (dataGridView != null)
				{
					dataGridView.CellBeginEdit += DataGridViewCellCancelEventHandler;
					dataGridView.DataError += DataGridViewDataErrorEventHandler;
					dataGridView.CellDoubleClick += DataGridViewCellEventHandler;
					dataGridView.CellValueChanged += DataGridViewCellEventHandler1;
					dataGridView.DataBindingComplete += DataGridViewBindingCompleteEventHandler;
					dataGridView.ColumnAdded += DataGridViewColumnEventHandler;
					dataGridView.SelectionChanged += EventHandler;
				}
			}
		}

		private ContextMenuStrip _cmFilter;

		/// <summary>
		/// Its Opening handler decides which menu items are enabled before the menu appears.
		/// </summary>
		internal virtual ContextMenuStrip cmFilter
		{
			get
			{
				return _cmFilter;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				CancelEventHandler CancelEventHandler = cmFilter_Opening;
				var _cmFilter = this._cmFilter;
				if (_cmFilter != null)
				{
					_cmFilter.Opening -= CancelEventHandler;
				}

				this._cmFilter = value;
				_cmFilter = this._cmFilter;
				if (_cmFilter != null)
				{
					_cmFilter.Opening += CancelEventHandler;
				}
			}
		}

		private ToolStripMenuItem _menuItemRemoveAllFilters;

		/// <summary>
		/// Wired to RemoveFilterToolStripMenuItem_Click, which clears the row filter of the
		/// Elements view.
		/// </summary>
		internal virtual ToolStripMenuItem menuItemRemoveAllFilters
		{
			get
			{
				return _menuItemRemoveAllFilters;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler EventHandler = RemoveFilterToolStripMenuItem_Click;
				var _menuItemRemoveAllFilters = this._menuItemRemoveAllFilters;
				if (_menuItemRemoveAllFilters != null)
				{
					_menuItemRemoveAllFilters.Click -= EventHandler;
				}

				this._menuItemRemoveAllFilters = value;
				_menuItemRemoveAllFilters = this._menuItemRemoveAllFilters;
				if (_menuItemRemoveAllFilters != null)
				{
					_menuItemRemoveAllFilters.Click += EventHandler;
				}
			}
		}

		private ToolStripSeparator _ToolStripSeparator1;

		/// <summary>
		/// No handlers; the setter only stores the separator.
		/// </summary>
		internal virtual ToolStripSeparator ToolStripSeparator1
		{
			get
			{
				return _ToolStripSeparator1;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_ToolStripSeparator1 = value;
			}
		}

		private ToolStripMenuItem _miShowRoomsDataByCeilingHeight;

		/// <summary>
		/// The setter wires no handler, and InitializeComponent does not add this item to
		/// cmFilter's item list.
		/// </summary>
		internal virtual ToolStripMenuItem miShowRoomsDataByCeilingHeight
		{
			get
			{
				return _miShowRoomsDataByCeilingHeight;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_miShowRoomsDataByCeilingHeight = value;
			}
		}

		// This flag informs the FormElementsBid routine what to do
		// Also it keeps Exitcode till ended elements bidding
		public FormElementsBid.ExitCodes ExitCode;

		private ToolStripMenuItem _menuItemFilterBySelectedData;

		/// <summary>
		/// Wired to miFilterBySelectedData_Click.
		/// </summary>
		internal virtual ToolStripMenuItem menuItemFilterBySelectedData
		{
			get
			{
				return _menuItemFilterBySelectedData;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler EventHandler = miFilterBySelectedData_Click;
				var _menuItemFilterBySelectedData = this._menuItemFilterBySelectedData;
				if (_menuItemFilterBySelectedData != null)
				{
					_menuItemFilterBySelectedData.Click -= EventHandler;
				}

				this._menuItemFilterBySelectedData = value;
				_menuItemFilterBySelectedData = this._menuItemFilterBySelectedData;
				if (_menuItemFilterBySelectedData != null)
				{
					_menuItemFilterBySelectedData.Click += EventHandler;
				}
			}
		}

		private ToolStripMenuItem _menuItemDistinctValues;

		/// <summary>
		/// Wired to miDistinctFilter_Click.
		/// </summary>
		internal virtual ToolStripMenuItem menuItemDistinctValues
		{
			get
			{
				return _menuItemDistinctValues;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler EventHandler = miDistinctFilter_Click;
				var _menuItemDistinctValues = this._menuItemDistinctValues;
				if (_menuItemDistinctValues != null)
				{
					_menuItemDistinctValues.Click -= EventHandler;
				}

				this._menuItemDistinctValues = value;
				_menuItemDistinctValues = this._menuItemDistinctValues;
				if (_menuItemDistinctValues != null)
				{
					_menuItemDistinctValues.Click += EventHandler;
				}
			}
		}

		/// <summary>
		/// Public flag that the constructor does not set, so it starts false.
		/// </summary>
		public bool RunAgain;

		/// <summary>
		/// Public result table; the constructor sets it to null.
		/// </summary>
		public DataTable SelectedElementIds;

		/// <summary>
		/// The constructor sets it to null; miInsertComponents_Click fills it with one row per
		/// selected family instance before closing with the InsertComponents exit code.
		/// </summary>
		public DataTable InsertComponents;

		/// <summary>
		/// Starts true. It gates the setup in Load and the restore in Shown, and Shown sets it back
		/// to true after one skipped showing.
		/// </summary>
		internal bool RefreshData;

		// This is the collection of rooms, areas, spaces
		private List<Element> _zones;

		// These are private attributes of the "casing" class
		private DataSet _data;

		/// <summary>
		/// The same DataTable as _data.Tables["Elements"]. The grid is bound to it, so every filter
		/// in this form works by setting DefaultView.RowFilter.
		/// </summary>
		private DataTable _elements;

		/// <summary>
		/// Only the data constructor sets this. With the parameterless constructor it stays null,
		/// and every model access through it would throw.
		/// </summary>
		private UIApplication _uiApp;

		private Autodesk.Revit.DB.Category _category;

		/// <summary>
		/// Root of the grouping tree. Its Tag is "", which clears the filter when selected and
		/// makes the first child filters start without a leading " And ".
		/// </summary>
		private TreeNode _mainNode;

		/// <summary>
		/// Value captured in CellBeginEdit when the edited cell holds a string; the double and
		/// integer fields below hold the same for their types.
		/// </summary>
		private string _cellValueString;

		private double _cellValueDouble;

		private int _cellValueInteger;

		/// <summary>
		/// RowFilter saved before closing for a pick or an adjust-view. "" means there is nothing
		/// for Shown to restore.
		/// </summary>
		private string _oldFilter;

		private TreeView _tvFilterData;

		/// <summary>
		/// Wired to tvFilterData_AfterSelect, which applies the selected node's filter.
		/// </summary>
		internal virtual TreeView tvFilterData
		{
			get
			{
				return _tvFilterData;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				TreeViewEventHandler TreeViewEventHandler = tvFilterData_AfterSelect;
				var _tvFilterData = this._tvFilterData;
				if (_tvFilterData != null)
				{
					_tvFilterData.AfterSelect -= TreeViewEventHandler;
				}

				this._tvFilterData = value;
				_tvFilterData = this._tvFilterData;
				if (_tvFilterData != null)
				{
					_tvFilterData.AfterSelect += TreeViewEventHandler;
				}
			}
		}

		private ToolStripMenuItem _menuItemSelectColumn;

		internal virtual ToolStripMenuItem menuItemSelectColumn
		{
			get
			{
				return _menuItemSelectColumn;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler EventHandler = miSelectColumn_Click;
				var _menuItemSelectColumn = this._menuItemSelectColumn;
				if (_menuItemSelectColumn != null)
				{
					_menuItemSelectColumn.Click -= EventHandler;
				}

				this._menuItemSelectColumn = value;
				_menuItemSelectColumn = this._menuItemSelectColumn;
				if (_menuItemSelectColumn != null)
				{
					_menuItemSelectColumn.Click += EventHandler;
				}
			}
		}

		private ToolStripMenuItem _menuItemShowElementById;

		internal virtual ToolStripMenuItem menuItemShowElementById
		{
			get
			{
				return _menuItemShowElementById;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler EventHandler = miShowSelectedElements_Click;
				var _menuItemShowElementById = this._menuItemShowElementById;
				if (_menuItemShowElementById != null)
				{
					_menuItemShowElementById.Click -= EventHandler;
				}

				this._menuItemShowElementById = value;
				_menuItemShowElementById = this._menuItemShowElementById;
				if (_menuItemShowElementById != null)
				{
					_menuItemShowElementById.Click += EventHandler;
				}
			}
		}

		private ToolStripMenuItem _menuItemIsolateSelectedElementsInActiveView;

		internal virtual ToolStripMenuItem menuItemIsolateSelectedElementsInActiveView
		{
			get
			{
				return _menuItemIsolateSelectedElementsInActiveView;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler EventHandler = miIsolateSelected_Click;
				var _menuItemIsolateSelectedElementsInActiveView = this._menuItemIsolateSelectedElementsInActiveView;
				if (_menuItemIsolateSelectedElementsInActiveView != null)
				{
					_menuItemIsolateSelectedElementsInActiveView.Click -= EventHandler;
				}

				this._menuItemIsolateSelectedElementsInActiveView = value;
				_menuItemIsolateSelectedElementsInActiveView = this._menuItemIsolateSelectedElementsInActiveView;
				if (_menuItemIsolateSelectedElementsInActiveView != null)
				{
					_menuItemIsolateSelectedElementsInActiveView.Click += EventHandler;
				}
			}
		}

		private ToolStripMenuItem _menuItemUnhideHiddenElements;

		internal virtual ToolStripMenuItem menuItemUnhideHiddenElements
		{
			get
			{
				return _menuItemUnhideHiddenElements;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler EventHandler = miUnhideElements_Click;
				var _menuItemUnhideHiddenElements = this._menuItemUnhideHiddenElements;
				if (_menuItemUnhideHiddenElements != null)
				{
					_menuItemUnhideHiddenElements.Click -= EventHandler;
				}

				this._menuItemUnhideHiddenElements = value;
				_menuItemUnhideHiddenElements = this._menuItemUnhideHiddenElements;
				if (_menuItemUnhideHiddenElements != null)
				{
					_menuItemUnhideHiddenElements.Click += EventHandler;
				}
			}
		}

		/// <summary>
		/// Becomes true only at the end of Load when RefreshData is true. Until then the grid and
		/// tree handlers return without acting.
		/// </summary>
		private bool _isLoaded;

		private Dictionary<int, int> _selectedComponentsIdList;

		private bool _selectedComponentsIdListRefreshed = false;

		private Button _buttonConfigureGrouping;

		/// <summary>
		/// Wired to btConfigureGrouping_Click.
		/// </summary>
		internal virtual Button buttonConfigureGrouping
		{
			get
			{
				return _buttonConfigureGrouping;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler EventHandler = btConfigureGrouping_Click;
				var _buttonConfigureGrouping = this._buttonConfigureGrouping;
				if (_buttonConfigureGrouping != null)
				{
					_buttonConfigureGrouping.Click -= EventHandler;
				}

				this._buttonConfigureGrouping = value;
				_buttonConfigureGrouping = this._buttonConfigureGrouping;
				if (_buttonConfigureGrouping != null)
				{
					_buttonConfigureGrouping.Click += EventHandler;
				}
			}
		}

		private InsertElementsControler _insertElementsControler;

		private Button _buttonSelectParameters;

		/// <summary>
		/// Wired to buttonSelectParameters_Click, which closes with the Configuration exit code.
		/// </summary>
		internal virtual Button buttonSelectParameters
		{
			get
			{
				return _buttonSelectParameters;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler EventHandler = buttonSelectParameters_Click;
				var _buttonSelectParameters = this._buttonSelectParameters;
				if (_buttonSelectParameters != null)
				{
					_buttonSelectParameters.Click -= EventHandler;
				}

				this._buttonSelectParameters = value;
				_buttonSelectParameters = this._buttonSelectParameters;
				if (_buttonSelectParameters != null)
				{
					_buttonSelectParameters.Click += EventHandler;
				}
			}
		}

		private TabControl _TabControlMain;

		internal virtual TabControl TabControlMain
		{
			get
			{
				return _TabControlMain;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_TabControlMain = value;
			}
		}

		private TabPage _TabPageRelatedElements;

		internal virtual TabPage TabPageRelatedElements
		{
			get
			{
				return _TabPageRelatedElements;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_TabPageRelatedElements = value;
			}
		}

		private TabPage _TabPageInsertElements;

		internal virtual TabPage TabPageInsertElements
		{
			get
			{
				return _TabPageInsertElements;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_TabPageInsertElements = value;
			}
		}

		private InsertElementsControl _ControlInsertElements;

		internal virtual InsertElementsControl ControlInsertElements
		{
			get
			{
				return _ControlInsertElements;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_ControlInsertElements = value;
			}
		}

		/// <summary>
		/// Persists only the splitter position of the insert tab. Errors while reading or writing
		/// are ignored so that a bad stored value cannot stop the form from opening.
		/// </summary>
		public SerializableDictionary<string, object> Settings
		{
			get
			{
				var result = new SerializableDictionary<string, object>();
				try
				{
					// The value is read from the insert control's split container, so the control
					// must exist; any failure yields an empty dictionary.
					result.Add("InsertElementsSplitter", ControlInsertElements.splitContainerMain.SplitterDistance);
				}
				catch (Exception ex)
				{
				}

				return result;
			}

			set
			{
				try
				{
					if (value != null && value.ContainsKey("InsertElementsSplitter"))
					{
						// Conversions.ToInteger accepts both a boxed number and a numeric string,
						// so the stored value converts in either form.
						ControlInsertElements.splitContainerMain.SplitterDistance = Conversions.ToInteger(value["InsertElementsSplitter"]);
					}
				}
				catch (Exception ex)
				{
				}
			}
		}

		private Button _buttonSelectCategory;

		internal virtual Button buttonSelectCategory
		{
			get
			{
				return _buttonSelectCategory;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// The button shown as "select category" is wired to ButtonCollectElements_Click,
				// which closes with the ChooseCategory exit code.
				EventHandler EventHandler = ButtonCollectElements_Click;
				var _buttonSelectCategory = this._buttonSelectCategory;
				if (_buttonSelectCategory != null)
				{
					_buttonSelectCategory.Click -= EventHandler;
				}

				this._buttonSelectCategory = value;
				_buttonSelectCategory = this._buttonSelectCategory;
				if (_buttonSelectCategory != null)
				{
					_buttonSelectCategory.Click += EventHandler;
				}
			}
		}

		private System.Windows.Forms.Panel _topPanel;

		internal virtual System.Windows.Forms.Panel topPanel
		{
			get
			{
				return _topPanel;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_topPanel = value;
			}
		}

		private Label _labelElements;

		internal virtual Label labelElements
		{
			get
			{
				return _labelElements;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_labelElements = value;
			}
		}

		private ToolStripMenuItem _menuItemRefreshView;

		internal virtual ToolStripMenuItem menuItemRefreshView
		{
			get
			{
				return _menuItemRefreshView;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Wired to miRefreshView_Click, which refreshes the active Revit view.
				EventHandler EventHandler = miRefreshView_Click;
				var _menuItemRefreshView = this._menuItemRefreshView;
				if (_menuItemRefreshView != null)
				{
					_menuItemRefreshView.Click -= EventHandler;
				}

				this._menuItemRefreshView = value;
				_menuItemRefreshView = this._menuItemRefreshView;
				if (_menuItemRefreshView != null)
				{
					_menuItemRefreshView.Click += EventHandler;
				}
			}
		}

		private TableLayoutPanel _TableLayoutPanel1;

		internal virtual TableLayoutPanel TableLayoutPanel1
		{
			get
			{
				return _TableLayoutPanel1;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_TableLayoutPanel1 = value;
			}
		}

		private Button _buttonExport2Excel;

		internal virtual Button buttonExport2Excel
		{
			get
			{
				return _buttonExport2Excel;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Wired to btExport2Excel_Click.
				EventHandler EventHandler = btExport2Excel_Click;
				var _buttonExport2Excel = this._buttonExport2Excel;
				if (_buttonExport2Excel != null)
				{
					_buttonExport2Excel.Click -= EventHandler;
				}

				this._buttonExport2Excel = value;
				_buttonExport2Excel = this._buttonExport2Excel;
				if (_buttonExport2Excel != null)
				{
					_buttonExport2Excel.Click += EventHandler;
				}
			}
		}

		private Button _buttonDrawTable;

		internal virtual Button buttonDrawTable
		{
			get
			{
				return _buttonDrawTable;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// The button has two Click handlers, and both run in the order they were attached.
				EventHandler EventHandler = DrawTable_Click;
				EventHandler EventHandler1 = btDrawTable_Click;
				var _buttonDrawTable = this._buttonDrawTable;
				if (_buttonDrawTable != null)
				{
					_buttonDrawTable.Click -= EventHandler;
					_buttonDrawTable.Click -= EventHandler1;
				}

				this._buttonDrawTable = value;
				_buttonDrawTable = this._buttonDrawTable;
				if (_buttonDrawTable != null)
				{
					// DrawTable_Click is attached first, so it runs before btDrawTable_Click on
					// every click.
					_buttonDrawTable.Click += EventHandler;
					_buttonDrawTable.Click += EventHandler1;
				}
			}
		}

		private SplitContainer _SplitContainer1;

		internal virtual SplitContainer SplitContainer1
		{
			get
			{
				return _SplitContainer1;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_SplitContainer1 = value;
			}
		}

		private TableLayoutPanel _TableLayoutPanel2;

		internal virtual TableLayoutPanel TableLayoutPanel2
		{
			get
			{
				return _TableLayoutPanel2;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_TableLayoutPanel2 = value;
			}
		}

		private TableLayoutPanel _TableLayoutPanel3;

		internal virtual TableLayoutPanel TableLayoutPanel3
		{
			get
			{
				return _TableLayoutPanel3;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_TableLayoutPanel3 = value;
			}
		}

		private TableLayoutPanel _TableLayoutPanel4;

		internal virtual TableLayoutPanel TableLayoutPanel4
		{
			get
			{
				return _TableLayoutPanel4;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_TableLayoutPanel4 = value;
			}
		}

		private TableLayoutPanel _tlpTop;

		internal virtual TableLayoutPanel tlpTop
		{
			get
			{
				return _tlpTop;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_tlpTop = value;
			}
		}

		private Label _labelNumberOfRows;

		internal virtual Label labelNumberOfRows
		{
			get
			{
				return _labelNumberOfRows;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_labelNumberOfRows = value;
			}
		}

		private Label _labeNumberOfRowsValue;

		internal virtual Label labeNumberOfRowsValue
		{
			get
			{
				return _labeNumberOfRowsValue;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_labeNumberOfRowsValue = value;
			}
		}

		private CheckBox _checkBoxDynamicSectionBox;

		internal virtual CheckBox checkBoxDynamicSectionBox
		{
			get
			{
				return _checkBoxDynamicSectionBox;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_checkBoxDynamicSectionBox = value;
			}
		}

		private DynamicSectionBoxCreator _dynamicSectionBoxCreator;

		private TableLayoutPanel _TableLayoutPanel5;

		private TableLayoutPanel TableLayoutPanel5
		{
			get
			{
				return _TableLayoutPanel5;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_TableLayoutPanel5 = value;
			}
		}

		private Button _buttonCancel;

		internal virtual Button buttonCancel
		{
			get
			{
				return _buttonCancel;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Wired to buttonCancel_Click.
				EventHandler EventHandler = buttonCancel_Click;
				var _buttonCancel = this._buttonCancel;
				if (_buttonCancel != null)
				{
					_buttonCancel.Click -= EventHandler;
				}

				this._buttonCancel = value;
				_buttonCancel = this._buttonCancel;
				if (_buttonCancel != null)
				{
					_buttonCancel.Click += EventHandler;
				}
			}
		}

		private Button _buttonOK;

		internal virtual Button buttonOK
		{
			get
			{
				return _buttonOK;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Wired to buttonOK_Click.
				EventHandler EventHandler = buttonOK_Click;
				var _buttonOK = this._buttonOK;
				if (_buttonOK != null)
				{
					_buttonOK.Click -= EventHandler;
				}

				this._buttonOK = value;
				_buttonOK = this._buttonOK;
				if (_buttonOK != null)
				{
					_buttonOK.Click += EventHandler;
				}
			}
		}

		private Button _buttonAdjustView;

		internal virtual Button buttonAdjustView
		{
			get
			{
				return _buttonAdjustView;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Wired to buttonAdjustView_Click; the button itself starts hidden in
				// InitializeComponent.
				EventHandler EventHandler = buttonAdjustView_Click;
				var _buttonAdjustView = this._buttonAdjustView;
				if (_buttonAdjustView != null)
				{
					_buttonAdjustView.Click -= EventHandler;
				}

				this._buttonAdjustView = value;
				_buttonAdjustView = this._buttonAdjustView;
				if (_buttonAdjustView != null)
				{
					_buttonAdjustView.Click += EventHandler;
				}
			}
		}

		/// <summary>
		/// Created on first use for the document active at that moment, and reused for the life of
		/// the form.
		/// </summary>
		private ElementVisibilityControler VisibilityControl
		{
			get
			{
				if (_visibilityControl == null)
				{
					// FormClosed reaches this getter on every close that is not an adjust-view, so
					// the controller is created at the latest then. By that time _uiApp must be
					// set.
					_visibilityControl = new ElementVisibilityControler(_uiApp.ActiveUIDocument);
				}

				return _visibilityControl;
			}
		}

		private ElementVisibilityControler _visibilityControl;

		private List<Room> _roomList;

		private string _transactionGroupName;

		/// <summary>
		/// The event hooks and defaults are set before InitializeComponent because the designer's
		/// property setters attach the control handlers as the controls are assigned.
		/// </summary>
		public FormElementsBidInsert()
		{
			// Form-level events are hooked first. Load and Shown depend on fields that only the
			// data constructor fills in.
			FormClosed += fElementsBid_FormClosed;
			Load += FormElementsBid_Load;
			Deactivate += fElementsBid_Deactivate;
			Shown += fElementsBid_Shown;
			
			
			// OK and Cancel leave ExitCode at None and set only DialogResult. Every other closing
			// action chooses a specific exit code.
			ExitCode = FormElementsBid.ExitCodes.None;
			SelectedElementIds = null;
			InsertComponents = null;
			RefreshData = true;
			_zones = new List<Element>();
			_cellValueString = "";
			_cellValueDouble = 0d;
			_cellValueInteger = 0;
			_oldFilter = "";
			_isLoaded = false;
			
			
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			try
			{
				// Hidden immediately after layout, so its two Click handlers run only if other
				// code makes the button visible again.
				if (buttonDrawTable != null)
				{
					buttonDrawTable.Visible = false;
				}
			}
			catch (Exception ex)
			{
			}
			
			// Add any initialization after the InitializeComponent() call
			if (!DesignMode)
			{
				// Localization and stored settings are skipped in the designer, where there is no
				// host to provide them.
				Ac.Mui.Localization.SetControlsText(this);

				// http://stackoverflow.com/questions/1594384/winforms-how-do-i-handle-the-f1-help-key
				HelpRequested += OpenHelp;
				// Runs after InitializeComponent and localization, so every control the stored
				// settings may touch already exists.
				FormSettingsManager.LoadFormData(this);
			}
		}

		/// <summary>
		/// Opens the form on a category's elements: data holds the "Elements" table (a row per
		/// element with its "Id", its "ElementObject" and a column per value shown) and the
		/// "Parameters" table, whose columns name the values that may be edited. The tree groups
		/// the elements by filterFields in order, under a root node named after the category.
		/// </summary>
		public FormElementsBidInsert(UIApplication uiApp, DataSet data, Autodesk.Revit.DB.Category category, List<string> filterFields, string capture, string transactionGroupName = "") : this()
		{
			Text = capture;
			_uiApp = uiApp;
			_transactionGroupName = transactionGroupName;
			_data = data;
			// Kept both as _elements and through _data.Tables["Elements"]; the methods below use
			// the two forms interchangeably.
			_elements = data.Tables["Elements"];
			_category = category;
			// filterFields is set before the grid is bound, because ColumnAdded reads it.
			this.filterFields = filterFields;
			// Binding creates the grid columns and raises ColumnAdded once per column, which
			// highlights the filter-field columns.
			dgElements.DataSource = _elements;
			// The root node shows the category name. With an empty filterFields list it stays the
			// only node in the tree.
			_mainNode = tvFilterData.Nodes.Add(category.Name);
			_mainNode.Tag = "";
			if (filterFields.Count > 0)
			{
				FormFilterTree(filterFields, 0, _mainNode);
			}

			// FormFilterTree leaves the view filtered to the last node it built.
			_elements.DefaultView.RowFilter = "";
		}

		/// <summary>
		/// Drops every row filter so all elements show again. The tree selection is left unchanged,
		/// and the row-count label is refreshed as after every filter change.
		/// </summary>
		private void RemoveFilterToolStripMenuItem_Click(object sender, EventArgs e)
		{
			_data.Tables["Elements"].DefaultView.RowFilter = "";
			DgvUtils.SetDataGridViewRowCount(dgElements, labeNumberOfRowsValue);
		}

		/// <summary>
		/// Selects the rows of the selected cells, selects and shows their elements in the model,
		/// then closes. Rows whose id has no element are skipped.
		/// </summary>
		private void btShowSelectedElements_Click(object sender, EventArgs e)
		{
			var oElementSet = default(ElementSet);
			foreach (DataGridViewCell oDCell in dgElements.SelectedCells)
			{
				// Each selected cell selects its whole row, so SelectedRows below covers every row
				// touched by the selection.
				dgElements.Rows[oDCell.RowIndex].Selected = true;
			}

			if (dgElements.SelectedRows.Count == 0)
			{
			}
			else
			{
				oElementSet = new ElementSet();
				foreach (DataGridViewRow dRow in dgElements.SelectedRows)
				{
					// Late binding resolves CollectorUtils.GetElement at run time from the boxed
					// Id cell value. The as-cast below drops any result that is not an Element.
					object elem = NewLateBinding.LateGet(null, typeof(CollectorUtils), "GetElement",
						new object[] { _uiApp.ActiveUIDocument.Document, dRow.Cells["Id"].Value }, null, null, null);
					var ele = elem as Element;

					if (ele != null)
					{
						oElementSet.Insert(ele);
					}
					
				}

				// The elements are selected before the view is changed, so the model selection
				// matches what ShowElements brings into view.
				SelectionUtils.SelectElements(_uiApp.ActiveUIDocument, oElementSet, true);

				// The dialog is hidden before ShowElements so the model view can take focus.
				Hide();

				_uiApp.ActiveUIDocument.ShowElements(oElementSet);

				// ExitCode is left as it was, so the caller sees the value set earlier, None
				// unless another action changed it.
				Close();
			}
		}

		private void buttonSelectParameters_Click(object sender, EventArgs e)
		{
			// Closing with an exit code hands the next step to the caller; here that is
			// configuring parameters.
			ExitCode = FormElementsBid.ExitCodes.Configuration;
			Close();
		}

		/// <summary>
		/// Elements hidden by this dialog are shown again on close, except when closing to adjust
		/// the view, where they stay hidden until the dialog returns.
		/// </summary>
		private void fElementsBid_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Form settings are saved on every close, including cancel.
			if (ExitCode != FormElementsBid.ExitCodes.AdjustView)
			{
				VisibilityControl.UnhideHiddenElements();
			}

			FormSettingsManager.SaveFormData(this);
		}

		/// <summary>
		/// Load does the setup only when RefreshData is true. _category, _mainNode, filterFields
		/// and _data must already be set, or this throws.
		/// </summary>
		private void FormElementsBid_Load(object sender, EventArgs e)
		{
			if (RefreshData)
			{
				// Order matters: headers are translated, then editability is set, the root is
				// expanded and the row count shown. _isLoaded is set last, so edits and selections
				// made during this setup are not treated as user actions.
				SetMultilanguage();
				SetElementsEditableColumns();
				_category.Id.IntOrLong();
				_mainNode.Expand();
				DgvUtils.SetDataGridViewRowCount(dgElements, labeNumberOfRowsValue);
				_isLoaded = true;
			}
		}


		private void dgElements_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			// Edits during load are ignored because _isLoaded becomes true only at the end of
			// Load. The branches capture the value before editing; a DBNull or null cell takes no
			// branch or throws on GetType.
			if (_isLoaded)
			{
				switch (dgElements.CurrentCell.Value.GetType().FullName ?? "")
				{
					case "System.String":
						{
							_cellValueString = Conversions.ToString(dgElements.CurrentCell.Value);
							break;
						}

					case "System.Double":
						{
							_cellValueDouble = Conversions.ToDouble(dgElements.CurrentCell.Value);
							break;
						}

					// Booleans keep no pre-edit copy; their change is handled entirely in
					// CellValueChanged.
					case "System.Boolean":
						{
							break;
						}

					case "System.Int32":
						{
							_cellValueInteger = Conversions.ToInteger(dgElements.CurrentCell.Value);
							break;
						}
				}
			}
		}

		/// <summary>
		/// Having a DataError handler attached stops the grid from showing its default error dialog
		/// for rejected input.
		/// </summary>
		private void dgElements_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
		}
		
		


		private void fElementsBid_Deactivate(object sender, EventArgs e)
		{
			// Runs whenever the form loses activation. The Visible check avoids giving focus to a
			// hidden button.
			if (buttonSelectParameters.Visible)
			{
				buttonSelectParameters.Focus();
			}
		}

		/// <summary>
		/// Saves the current filter so that Shown can restore it when the dialog is reopened after
		/// the pick.
		/// </summary>
		private void btPickElement_Click(object sender, EventArgs e)
		{
			_oldFilter = _elements.DefaultView.RowFilter;
			// On a modally shown form, setting DialogResult already ends ShowDialog. Close then
			// also covers the case where the form is shown modeless.
			DialogResult = DialogResult.OK;
			ExitCode = FormElementsBid.ExitCodes.PickElement;
			// This is the only way to communicate whith Form in a program outside of main
			AppDomain.CurrentDomain.SetData("PelreLiaRevitBid.elementFilter", _data.Tables["Elements"].DefaultView.RowFilter);
			Close();
		}

		private void dgElements_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
		}

		private void gClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void miFilterBySelectedData_Click(object sender, EventArgs e)
		{
			// The sender is the clicked item itself; MyDataSet receives it by ref together with
			// the grid and applies the filter.
			var miFilter = (ToolStripMenuItem)sender;
			MyDataSet.FilterBySelectedData(ref miFilter, dgElements);
			DgvUtils.SetDataGridViewRowCount(dgElements, labeNumberOfRowsValue);
		}

		private void miDistinctFilter_Click(object sender, EventArgs e)
		{
			// Same flow as filtering by selected data, but the filter comes from
			// MyDataSet.DistinctFilter.
			var miFilter = (ToolStripMenuItem)sender;
			MyDataSet.DistinctFilter(ref miFilter, dgElements);
			DgvUtils.SetDataGridViewRowCount(dgElements, labeNumberOfRowsValue);
		}

		/// <summary>
		/// Tree selection applies the node's Tag as RowFilter on the Elements view. Nodes with a
		/// null Tag keep the previous filter.
		/// </summary>
		private void tvFilterData_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (_isLoaded)
			{
				// The root's Tag "" clears the filter and shows all rows. A child's Tag is the
				// full chain of clauses down from the root.
				if (e.Node.Tag != null)
				{
					var rowFilter = e.Node.Tag.ToString();
					_data.Tables["Elements"].DefaultView.RowFilter = rowFilter;
				}

				if (_dynamicSectionBoxCreator == null)
				{

					if (checkBoxDynamicSectionBox.Checked)
					{
						// With the dynamic section box checked, the box is fitted around every row
						// now in the grid, which means the rows that passed the new filter.
						var elFilterInfo = e.Node.Tag as ElementFilterInfo;
						var selectedElements = new List<Element>();

						foreach (DataGridViewRow row in dgElements.Rows)
						{
							selectedElements.Add((Element)row.Cells["ElementObject"].Value);
						}

						var elementInfos = from el in selectedElements
							select new ElementInfo(el);
						// For a modal form the section box is built directly. Otherwise the call
						// is routed through TaskExecutor so it runs where the model may be
						// changed.
						if (Modal)
						{
							DynamicSectionBox.BoxLevelsWithSelectedElements(_uiApp.ActiveUIDocument, elFilterInfo,
								elementInfos);
						}
						else
						{
							// AppDomain based static task executor based on AppDomainExecuter
							TaskExecutor.ExecuteTaskModalOrModless(() => DynamicSectionBox.BoxLevelsWithSelectedElements(_uiApp.ActiveUIDocument, elFilterInfo, elementInfos), "");
						}
					}
				}
				else
				{
					var selectedElements = new List<Element>();
					foreach (DataGridViewRow row in dgElements.Rows)
					{
						selectedElements.Add((Element)row.Cells["ElementObject"].Value);
					}

				}

				// The row count is refreshed here even when the node had no Tag and the filter
				// stayed the same.
				DgvUtils.SetDataGridViewRowCount(dgElements, labeNumberOfRowsValue);
			}
		}

		private void miInsertComponents_Click(object sender, EventArgs e)
		{
			foreach (DataGridViewCell oDCell in dgElements.SelectedCells)
			{
				dgElements.Rows[oDCell.RowIndex].Selected = true;
			}

			if (dgElements.SelectedRows.Count == 0)
			{
			}
			else
			{
				// One row is added per selected family instance, holding only its type id.
				// RoomFilter and FamilyAndType are left empty, and rows that are not family
				// instances are skipped.
				InsertComponents = new DataTable();
				InsertComponents.Columns.Add("RoomFilter");
				InsertComponents.Columns.Add("FamilyAndType");
				// Typed as int, so the symbol id from IntOrLong must fit into an int when it is
				// stored.
				InsertComponents.Columns.Add("FamilySymbolId", typeof(int));
				foreach (DataGridViewRow dRow in dgElements.SelectedRows)
				{
					object elem = NewLateBinding.LateGet(null, typeof(CollectorUtils), "GetElement",
						new object[] { _uiApp.ActiveUIDocument.Document, dRow.Cells["Id"].Value }, null, null, null);
					var ele = elem as Element;
					if (ele != null && ele is FamilyInstance)
					{
						var fi = (FamilyInstance)ele;
						if (fi.Symbol != null)
						{
							var insertRow = InsertComponents.NewRow();
							insertRow["FamilySymbolId"] = fi.Symbol.Id.IntOrLong();
							InsertComponents.Rows.Add(insertRow);
						}
					}
				}

				ExitCode = FormElementsBid.ExitCodes.InsertComponents;
				Close();
			}
		}

		private void dgElements_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			// Values written while the grid is being bound or set up arrive before _isLoaded is
			// true and are never pushed to the model.
			if (_isLoaded)
			{
				try
				{
					// The wait cursor is reset in finally, so it is restored even when the lookup
					// or Set throws.
					Cursor = Cursors.WaitCursor;

					// The element comes from the Id cell of the current row, and the parameter
					// from the current column's name. A grid column edits a model value only when
					// its name matches a parameter as ParameterUtilsAc.GetParameter resolves it.
					object elem = NewLateBinding.LateGet(null, typeof(CollectorUtils), "GetElement",
						new object[]
						{
							_uiApp.ActiveUIDocument.Document, dgElements.Rows[dgElements.CurrentCell.RowIndex]
								.Cells["Id"].Value
						}, null, null, null);
					Parameter para = ParameterUtilsAc.GetParameter((Element)elem,
						dgElements.Columns[dgElements.CurrentCell.ColumnIndex].Name);
					// With no matching parameter nothing is written. The grid still shows the
					// typed value, because no code here reverts it.
					if (para != null)
					{
						// A cleared cell (DBNull) resets the parameter to an empty string, to 0.0
						// or to 0. Yes/No integers are skipped, so clearing a Yes/No cell leaves
						// the model value as it was.
						if (dgElements.CurrentCell.Value is DBNull)
							switch (para.StorageType)
							{
								case StorageType.String:
									para.Set("");
									break;
								case StorageType.Double:
									para.Set(0d);
									break;
								case StorageType.Integer:
									if (para.Definition.GetDataType() != SpecTypeId.Boolean.YesNo)
										para.Set(0);
									break;
							}
						else
							switch (para.StorageType)
							{
								case StorageType.String:
									{
										// Set is late-bound, so the overload is picked from the
										// runtime type of the cell value. A value of the wrong
										// type throws and is swallowed by the catch below.
										Interaction.CallByName(para, "Set", CallType.Method,
											dgElements.CurrentCell.Value);
										break;
									}

								case StorageType.Double:
									{
										// Grid values are in display units and are converted to
										// internal units before Set. Writing the raw number would
										// store it in the wrong unit.
										double dbl = Convert.ToDouble(dgElements.CurrentCell.Value)
											.Parameter_DUT_ToApi(para);

										para.Set(dbl);
										break;
									}

								case StorageType.Integer:
									{
										if (para.Definition.GetDataType() == SpecTypeId.Boolean.YesNo)
										{
											// Yes/No parameters are integers in the model. Only a
											// cell value equal to true writes 1; every other
											// value, including false, writes 0.
											int value = Operators.ConditionalCompareObjectEqual(dgElements.CurrentCell.Value, true, false) ? 1 : 0;
											para.Set(value);
										}
										else
										{
											Interaction.CallByName(para, "Set", CallType.Method,
												dgElements.CurrentCell.Value);
										}

										break;
									}
							}
					}
				}
				catch (Exception ex)
				{
				}
				finally
				{
					Cursor = Cursors.Default;
				}
			}
		}

		/// <summary>
		/// Runs before the grid context menu opens and sets which items are enabled from the
		/// current cell selection. Nothing happens unless at least one selected cell is in a
		/// visible column.
		/// </summary>
		private void cmFilter_Opening(object sender, CancelEventArgs e)
		{
			// Distinct rows and columns are taken from the selected cells, so a row with three
			// selected cells counts once.
			var selectedRows = dgElements.SelectedCells.Cast<object>().Select(c => (DataGridViewCell)c).Select(c => c.OwningRow).Distinct();
			var selectedCellsCols = dgElements.SelectedCells.Cast<object>().Select(c => (DataGridViewCell)c).Select(c => c.OwningColumn).Distinct();
			var readOnlyRows = selectedRows.Any(row => row.ReadOnly);

			// A selection made only of hidden columns, such as Id or ElementObject, leaves every
			// menu item in its previous state.
			if (selectedCellsCols.Any(c => c.Visible))
			{
				if (dgElements.SelectedCells.Count == 1)
				{
					Check4Material(
						dgElements.SelectedCells[0].RowIndex,
						dgElements.SelectedCells[0].ColumnIndex);
				}

				// A fresh dictionary is passed in, because Check4ChangeParametersVisible adds to
				// it without creating one.
				var oElementSet = new Dictionary<Parameter, DataGridViewCell>();
				Check4ChangeParametersVisible(ref oElementSet);
				// The distinct visible columns of the selection. For example, cells in the Name
				// and Number columns across three rows give two columns, so Select Column is
				// disabled.
				var cells = dgElements.SelectedCells.Cast<object>().Select(cell => (DataGridViewCell)cell).Where(cell => cell.OwningColumn.Visible).Select(cell => cell.OwningColumn).Distinct();
				if (_category.Id.IntOrLong() == (long)BuiltInCategory.OST_Rooms && cells.Count() == 1)
				{
					switch (cells.ElementAtOrDefault(0).Name ?? "")
					{
						case "Number":
							{
								break;
							}
					}
				}

				if (_category.Id.IntOrLong() == (long)BuiltInCategory.OST_MEPSpaces ||
				    _category.Id.IntOrLong() == (long)BuiltInCategory.OST_Areas)
				{
					if (cells.Count() == 1)
					{
						switch (cells.ElementAtOrDefault(0).Name ?? "")
						{
							case "Name":
								{
									break;
								}

							case "Number":
								{
									break;
								}
						}
					}
				}

				// Selecting a whole column only makes sense when the visible selected cells share
				// exactly one column.
				menuItemSelectColumn.Enabled = cells.Count() == 1;
				var oFamilySet = default(Dictionary<Family, Dictionary<Element, DataGridViewCell>>);
				// Called with a null dictionary; the check creates one itself when the selection
				// has cells.
				Check4ChangeFamilyTypeVisible(ref oFamilySet);
				if (_category.Id.IntOrLong() == (long)BuiltInCategory.OST_Windows ||
				    _category.Id.IntOrLong() == (long)BuiltInCategory.OST_Doors)
				{
					foreach (var col in cells)
					{
						switch (col.Name ?? "")
						{
							case "K":
								{
									break;
								}

							case "U-w":
								{
									break;
								}

							case "g":
								{
									break;
								}
						}
					}
				}

				// Unhide is offered only while this dialog's visibility controller holds hidden
				// elements.
				menuItemUnhideHiddenElements.Enabled = VisibilityControl.HiddenElementCount > 0;
			}
		}

		private void dgElements_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
		{
			if (_isLoaded)
			{
				// The first binding happens in the constructor before _isLoaded is set, so cell
				// colors are applied only for later bindings.
				SetElementsGridCellsColors();
			}
		}

		/// <summary>
		/// Shown restores state after the dialog is reopened by its caller. A RefreshData of false
		/// skips the restore for one showing only and is reset to true.
		/// </summary>
		private void fElementsBid_Shown(object sender, EventArgs e)
		{
			// This one-shot flag is set before the adjust-view close and cleared after the
			// refresh.
			if (ControlInsertElements.InsertElementsControler.AdjustView)
			{
				// Refresh runs before the RefreshData check, so the insert control is refreshed
				// after an adjust-view even on a skipped showing.
				ControlInsertElements.InsertElementsControler.Refresh();
				ControlInsertElements.InsertElementsControler.AdjustView = false;
			}

			if (!RefreshData)
			{
				RefreshData = true;
				return;
			}

			// Restores the row filter that was saved before the dialog closed for pick or
			// adjust-view. An invalid filter is ignored, and the saved filter is always cleared so
			// it is applied once.
			if (Operators.CompareString(_oldFilter, "", false) != 0)
			{
				try
				{
					_elements.DefaultView.RowFilter = _oldFilter;
				}
				catch (Exception ex)
				{
				}

				_oldFilter = "";
			}

			// The Id column stays hidden unless it is one of the filter fields, and then it takes
			// that field's position. The ElementObject column, which holds the element itself, is
			// always hidden.
			if (filterFields.Contains("Id"))
			{
				dgElements.Columns["Id"].Visible = true;
				// DisplayIndex follows the field's position in filterFields. For example, with
				// fields Level then Id, the Id column shows at display index 1.
				dgElements.Columns["Id"].DisplayIndex = filterFields.IndexOf("Id");
			}
			else
			{
				dgElements.Columns["Id"].Visible = false;
			}

			dgElements.Columns["ElementObject"].Visible = false;
		}

		/// <summary>
		/// Set by the data constructor before the grid is bound. It stays null with the
		/// parameterless constructor, so ColumnAdded, SetMultilanguage and Shown would then throw.
		/// </summary>
		private List<string> filterFields;

		private void RoomNumberingToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Exit codes for room numbering and space numbering; closing hands that work to the
			// caller.
			ExitCode = FormElementsBid.ExitCodes.RoomNumbering;
			Close();
		}

		private void SpaceNumberingToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ExitCode = FormElementsBid.ExitCodes.SpaceNumbering;
			Close();
		}

		private void miSelectColumn_Click(object sender, EventArgs e)
		{
			// Only the first distinct visible column of the selection is used.
			var columns = dgElements.SelectedCells.Cast<object>().Select(cell => (DataGridViewCell)cell).Where(cell => cell.OwningColumn.Visible).Select(cell => cell.OwningColumn).Distinct()
				.FirstOrDefault();
			if (columns != null)
			{
				// The cell in that column is selected in every row now in the grid, which means
				// only the rows that pass the current filter. The existing selection is added to,
				// not cleared.
				foreach (DataGridViewRow row in dgElements.Rows)
				{
					row.Cells[columns.Index].Selected = true;
				}
			}
		}

		private void btConfigureGrouping_Click(object sender, EventArgs e)
		{
			// Closes so the caller can set up the grouping. A new list of filter fields means
			// building a new tree.
			ExitCode = FormElementsBid.ExitCodes.ConfigureGrouping;
			Close();
		}

		/// <summary>
		/// Columns that are filter fields get a pale yellow background. filterFields must be set
		/// before columns are added, or this throws.
		/// </summary>
		private void dgElements_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
		{
			// Names are matched exactly and case-sensitively against the column name, not against
			// the translated header text.
			if (filterFields.Where(f => f == e.Column.Name).Count() > 0)
			{
				e.Column.DefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(255, 255, 255, 128);
			}
		}

		private void miAnalyseAreas_Click(object sender, EventArgs e)
		{
			// Closes with the AnalyseAreas exit code and leaves the analysis to the caller.
			ExitCode = FormElementsBid.ExitCodes.AnalyseAreas;
			Close();
		}

		private void miSelectElements_Click(object sender, EventArgs e)
		{
			// Ids come from the rows that have a selected visible cell; they are passed to the
			// model selection as a list.
			var selectedElementIds = GetSelectedElementIds();
			SelectionUtils.SelectElements(_uiApp.ActiveUIDocument, selectedElementIds.ToList(), true);
		}

		private void miShowSelectedElements_Click(object sender, EventArgs e)
		{
			ShowSelectedElements();
		}


		private void miIsolateSelected_Click(object sender, EventArgs e)
		{
			// Each int id is widened to long for CollectorUtils.GetElement. The query is lazy and
			// runs in the loop below.
			var elements = GetSelectedElementIds().Select(id => CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, (long)id));
			var oElements = new List<Element>();
			foreach (var el in elements)
			{
				oElements.Add(el);
			}

			// The controller records what it hides, which lets Unhide and the close handler show
			// it again later.
			VisibilityControl.IsolateElements(oElements);
		}

		private void miUnhideElements_Click(object sender, EventArgs e)
		{
			// Shows again whatever this form's visibility controller has hidden.
			VisibilityControl.UnhideHiddenElements();
		}

		/// <summary>
		/// Builds the grouping tree recursively, one level per entry in filterFields starting at
		/// fieldIndex. Each child's Tag is its parent's RowFilter joined with " And " to a clause
		/// for this field's value. For example, with fields Level then Name, the Name nodes under
		/// "L1" carry "Level = L1 And Name = X". As a side effect the Elements view's RowFilter is
		/// left at the last visited node's filter.
		/// </summary>
		private void FormFilterTree(List<string> filterFields, int fieldIndex, TreeNode currentNode)
		{
			// The parent's filter is applied before collecting values, so each level lists only
			// values found under its parent. The root's Tag "" converts to an empty filter over
			// all rows.
			_data.Tables["Elements"].DefaultView.RowFilter = Conversions.ToString(currentNode.Tag);
			DataView tableView = _data.Tables["Elements"].DefaultView;
			// ToTable with distinct = true gives one row per distinct value of the current field
			// among the rows that pass the parent's filter.
			DataTable oDistinctTable =
				_data.Tables["Elements"].DefaultView.ToTable(true, filterFields[fieldIndex]);
			oDistinctTable.DefaultView.Sort = filterFields[fieldIndex];

			foreach (DataRow oRow in oDistinctTable.Rows)
			{
				// Null values are shown as "<Empty>" in the tree, but the filter clause is built
				// from the raw value.
				var field = DataSetUtilities.GetStringValue(oRow[filterFields[fieldIndex]], "<Empty>");
				TreeNode child;
				// Key and text are both the display string, so a null value appears as a node
				// named "<Empty>".
				child = currentNode.Nodes.Add(field, field);
				// Example: the root Tag "" and Level value L1 give "Level = L1". Under that node,
				// Name value X gives "Level = L1 And Name = X", in the clause form produced by
				// MyDataSet.GetString4RowFilter.
				child.Tag = Operators.ConcatenateObject(
					string.IsNullOrEmpty(Conversions.ToString(currentNode.Tag)) ? "" : Operators.ConcatenateObject(currentNode.Tag, " And "),
					MyDataSet.GetString4RowFilter(filterFields[fieldIndex], oRow[filterFields[fieldIndex]]));
				
				// Recursion ends at the last field, so the tree has one level per filter field
				// below the root. For example, two levels with 3 names under each of 2 levels give
				// 2 + 6 nodes.
				if (checked(fieldIndex + 1) < filterFields.Count)
				{
					FormFilterTree(filterFields, checked(fieldIndex + 1), child);
				}
			}
		}
		

		private void SetMultilanguage()
		{
			foreach (var item in filterFields)
			{
				// Translate takes its argument by ref, so a local copy is passed instead of the
				// loop variable.
				var fieldName = item;
				try
				{
					// A filter field with no grid column of that name throws here, and that header
					// alone is skipped.
					dgElements.Columns[fieldName].HeaderText = zaltezaChoosedCategories.Translate(ref fieldName);
				}
				catch (Exception ex)
				{
				}
			}

			// The context menu items are translated separately, because they are not child
			// controls of the form.
			TranslationUtilities.Translate(cmFilter);
		}

		/// <summary>
		/// Every column starts read-only. A column becomes editable only when a column of the same
		/// name exists in both the "Parameters" and "Elements" tables.
		/// </summary>
		private void SetElementsEditableColumns()
		{
			foreach (DataGridViewColumn column in dgElements.Columns)
			{
				column.ReadOnly = true;
			}

			// Example: if the Parameters table has Comments and Mark, and the Elements table has
			// only Comments, then only the Comments column becomes editable.
			foreach (DataColumn column in _data.Tables["Parameters"].Columns)
			{
				if (_data.Tables["Elements"].Columns.Contains(column.ColumnName))
				{
					dgElements.Columns[column.ColumnName].ReadOnly = false;
				}
			}
		}

		
		/// <summary>
		/// Returns one id per row that has a selected cell in a visible column. The ids come from
		/// the "Id" cell through an int conversion, so ids beyond the int range would throw.
		/// </summary>
		private IEnumerable<int> GetSelectedElementIds()
		{
			List<int> elementIdList = new List<int>();
			// Example: two selected cells in grid row 3 and one in row 5 give two rows, so two ids
			// are returned.
			var selectedRows = dgElements.SelectedCells.Cast<object>().Select(cell => (DataGridViewCell)cell).Where(cell => cell.OwningColumn.Visible).Select(cell => cell.OwningRow).Distinct();
			foreach (var row in selectedRows)
			{
				elementIdList.Add(Conversions.ToInteger(row.Cells["Id"].Value));
			}

			return elementIdList;
		}

		/// <summary>
		/// Widens the cell selection to whole rows first. Returns null when no row ends up
		/// selected.
		/// </summary>
		private DataTable GetSelectionIds()
		{
			foreach (DataGridViewCell oDCell in dgElements.SelectedCells)
			{
				dgElements.Rows[oDCell.RowIndex].Selected = true;
			}

			if (dgElements.SelectedRows.Count == 0)
			{
				return null;
			}
			else
			{
				var oElementIds = new DataTable("Selection");
				// Created without a type, so the column is a string column and the ids are stored
				// as text.
				oElementIds.Columns.Add("Id");
				foreach (DataGridViewRow dRow in dgElements.SelectedRows)
				{
					oElementIds.Rows.Add(dRow.Cells["Id"].Value);
				}

				return oElementIds;
			}
		}

		/// <summary>
		/// Returns true only if all selected cells are in the "Type" column and their types belong
		/// to one single family. On success, dic maps that family to each element and its cell; any
		/// other case, or any exception, returns false.
		/// </summary>
		private bool Check4ChangeFamilyTypeVisible(ref Dictionary<Autodesk.Revit.DB.Family, Dictionary<Element, DataGridViewCell>> dic)
		{
			try
			{
				if (dgElements.SelectedCells.Count > 0)
				{
					// The first selected cell decides the column name, which every other selected
					// cell must share.
					string colName = dgElements.Columns[dgElements.SelectedCells[0].ColumnIndex].Name;
					Family pFamily = null;
					dic = new Dictionary<Family, Dictionary<Element, DataGridViewCell>>();
					var pElementCell = new Dictionary<Element, DataGridViewCell>();
					var pFamilyId4Find = -1;
					for (int n = 0, lastCellIndex = dgElements.SelectedCells.Count - 1; n <= lastCellIndex; n++)
					{
						if (Operators.CompareString(dgElements.Columns[dgElements.SelectedCells[n].ColumnIndex].Name, colName, false) != 0)
						{
							return false;
						}

						// Because colName comes from the first cell, a selection outside the Type
						// column fails on the first cell checked.
						if (Operators.CompareString(colName, "Type", false) != 0)
						{
							return false;
						}

						object elem = NewLateBinding.LateGet(null, typeof(CollectorUtils), "GetElement",
							new object[]
							{
								_uiApp.ActiveUIDocument.Document, dgElements.Rows[dgElements.SelectedCells[n].RowIndex].Cells["Id"].Value
							}, null, null, null);
						var element = elem as Element;
						Element elementType = ElementInfoUtils.GetObjectTypeAsElement(element, null);
						// Cells whose element or type cannot be resolved to a family symbol are
						// skipped without failing the check.
						if (element != null && elementType != null && elementType is FamilySymbol)
						{
							var fs = (FamilySymbol)elementType;
							if (fs.Family != null)
							{
								pFamily = fs.Family;
								if (pFamilyId4Find == -1)
								{
									// The first family id found becomes the reference, and any
									// later cell from a different family ends the check with
									// false. The checked cast throws if an id does not fit in an
									// int, and that is caught below as false.
									pFamilyId4Find = checked((int)fs.Family.Id.IntOrLong());
								}

								if (pFamilyId4Find != fs.Family.Id.IntOrLong())
								{
									return false;
								}

								pElementCell.Add(element, dgElements.SelectedCells[n]);
							}
						}
					}

					// A selection where no cell resolved to a family returns false even though all
					// cells were in the Type column.
					if (pFamily != null && pElementCell.Count > 0)
					{
						dic.Add(pFamily, pElementCell);
						return true;
					}
				}
			}
			catch (Exception ex)
			{
			}

			return false;
		}

		/// <summary>
		/// Collects the editable parameters behind the selected cells. All cells must share one
		/// column name, one value type and one storage type, or the result is false. Element id
		/// parameters count only when they point to a material.
		/// </summary>
		private bool Check4ChangeParametersVisible(ref Dictionary<Parameter, DataGridViewCell> oElementSet)
		{
			try
			{
				if (dgElements.SelectedCells.Count > 0)
				{
					string colName = dgElements.Columns[dgElements.SelectedCells[0].ColumnIndex].Name;
					// The value type is compared as text, so for example a column typed
					// System.Double never matches one typed System.String.
					string colType = dgElements.Columns[dgElements.SelectedCells[0].ColumnIndex].ValueType.ToString();
					var storageType = default(StorageType);
					for (int n = 0, lastCellIndex = dgElements.SelectedCells.Count - 1; n <= lastCellIndex; n++)
					{
						if (Operators.CompareString(dgElements.Columns[dgElements.SelectedCells[n].ColumnIndex].Name, colName, false) != 0)
						{
							return false;
						}

						if (Operators.CompareString(dgElements.Columns[dgElements.SelectedCells[n].ColumnIndex].ValueType.ToString(), colType,
							    false) != 0)
						{
							return false;
						}

						object elem = NewLateBinding.LateGet(null, typeof(CollectorUtils), "GetElement",
							new object[]
							{
								_uiApp.ActiveUIDocument.Document, dgElements.Rows[dgElements.SelectedCells[n].RowIndex].Cells["Id"].Value
							}, null, null, null);
						var el = elem as Element;
						if (el != null)
						{
							Parameter pa = ParameterUtilsAc.GetParameter(el,
								dgElements.Columns[dgElements.SelectedCells[n].ColumnIndex].Name);
							if (pa != null)
							{
								// StorageType.None is used as "not yet set", so the first
								// parameter found fixes the storage type for the rest.
								if (storageType == StorageType.None)
								{
									storageType = pa.StorageType;
								}

								if (pa.StorageType != storageType)
								{
									return false;
								}

								// Read-only parameters are skipped silently; they do not make the
								// result false.
								if (!pa.IsReadOnly)
								{
									// element id values are only editable when they refer to a material
									if (pa.StorageType == StorageType.ElementId)
									{
										Element referencedElement = CollectorUtils.GetElement(el.Document, pa.AsElementId().IntOrLong());
										if (referencedElement != null)
										{
											if (referencedElement.Category != null)
											{
												if (referencedElement.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Materials)
												{
													// The dictionary is keyed by Parameter, and
													// Dictionary.Add throws on a repeated key, which the
													// catch turns into false.
													oElementSet.Add(pa, dgElements.SelectedCells[n]);
												}
											}
										}
									}
									else
									{
										oElementSet.Add(pa, dgElements.SelectedCells[n]);
									}
								}
							}
						}
					}
				}

				// No selected cells, or no writable parameter among them, both give an empty set
				// and so false.
				if (oElementSet.Count == 0)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			catch (Exception ex)
			{
				return false;
			}
		}

		/// <summary>
		/// True only when the cell's parameter is writable and holds an element id of a material.
		/// Any failure counts as false.
		/// </summary>
		private bool Check4Material(int RowIndex, int ColumnIndex)
		{
			try
			{
				// Same element and parameter lookup as CellValueChanged, for a single cell given
				// by row and column index.
				object elem = NewLateBinding.LateGet(null, typeof(CollectorUtils), "GetElement",
					new object[] { _uiApp.ActiveUIDocument.Document, dgElements.Rows[RowIndex].Cells["Id"].Value }, null, null, null);
				var el = elem as Element;
				if (el != null)
				{
					Parameter pa = ParameterUtilsAc.GetParameter(el, dgElements.Columns[ColumnIndex].Name);
					if (pa != null)
					{
						if (!pa.IsReadOnly)
						{
							if (pa.StorageType == StorageType.ElementId)
							{
								Element referencedElement = CollectorUtils.GetElement(el.Document, pa.AsElementId().IntOrLong());
								if (referencedElement != null)
								{
									if (referencedElement.Category != null)
									{
										if (referencedElement.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Materials)
										{
											return true;
										}
									}
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
			}

			return false;
		}

		private void SetElementsGridCellsColors()
		{
		}

		private void ShowSelectedElements()
		{
			var oElementSet = new ElementSet();
			// The model selection is cleared first, so only the elements of the grid rows end up
			// selected.
			SelectionUtils.ClearSelection(_uiApp.ActiveUIDocument);
			// Unlike btShowSelectedElements_Click, this counts only rows that have a selected
			// visible cell, and it leaves the grid selection unchanged.
			var selectedElementIds = GetSelectedElementIds();
			foreach (var elementId in selectedElementIds)
			{
				Element el = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, (long)elementId);
				if (el != null) oElementSet.Insert(el);
			}

			SelectionUtils.SelectElements(_uiApp.ActiveUIDocument, oElementSet, true);

			// The form is hidden but not closed, so it can be shown again with its state intact.
			Hide();

			_uiApp.ActiveUIDocument.ShowElements(oElementSet);
		}

		private void btAdjustView_Click(object sender, EventArgs e)
		{
			// Same steps as buttonAdjustView_Click: save the filter, set the exit code, flag the
			// insert control and close.
			_oldFilter = _elements.DefaultView.RowFilter;
			ExitCode = FormElementsBid.ExitCodes.AdjustView;
			ControlInsertElements.InsertElementsControler.AdjustView = true;
			Close();
		}

		private void ButtonCollectElements_Click(object sender, EventArgs e)
		{
			// Closes so the caller can choose a different category and build a new data set.
			ExitCode = FormElementsBid.ExitCodes.ChooseCategory;
			Close();
		}

		public void LoadFamilies()
		{
			// Public, so code that holds the form can end it with the Loading exit code.
			ExitCode = FormElementsBid.ExitCodes.Loading;
			Close();
		}

		/// <summary>
		/// Returns the element objects from the hidden "ElementObject" column for each row with a
		/// selected visible cell.
		/// </summary>
		internal IEnumerable<Element> GetSelectedElements()
		{
			var selectedElements = new List<Element>();
			var selectedRows = dgElements.SelectedCells.Cast<object>().Select(cell => (DataGridViewCell)cell).Where(cell => cell.OwningColumn.Visible).Select(cell => cell.OwningRow).Distinct();
			foreach (var row in selectedRows)
			{
				// The cast requires the hidden ElementObject column to hold an Element, or a
				// DBNull that casts to null. Any other value throws.
				selectedElements.Add((Element)row.Cells["ElementObject"].Value);
			}

			return selectedElements;
		}

		/// <summary>
		/// Mirrors the grid selection in the model, but only once loading has finished, so the
		/// selection changes made while the grid is bound during load are not pushed.
		/// </summary>
		private void dgElements_SelectionChanged(object sender, EventArgs e)
		{
			if (_isLoaded)
			{
				// Runs on every selection change after load, including the selection made by
				// Select Column and by row widening.
				VisibilityControl.SelectElementInModel(GetSelectedElements());
			}
		}

		private void miRefreshView_Click(object sender, EventArgs e)
		{
			// Only redraws the active view; the grid data and filters are left unchanged.
			_uiApp.ActiveUIDocument.RefreshActiveView();
		}

		private void DrawTable_Click(object sender, EventArgs e)
		{
			// Runs first of the two draw-table handlers and passes the grid and the application
			// object, with null for the third argument.
			new DrawDataTable.TableDataFormatForm(dgElements, _uiApp, null);
		}


		private void btExport2Excel_Click(object sender, EventArgs e)
		{
			try
			{
				// Only IOException is caught here; any other exception from the export reaches the
				// caller of this handler.
				EltaTo.Revit.Extentions.Export.Excel.ExportToExcel(dgElements);
			}
			catch (IOException ex)
			{
			}
		}

		private void btDrawTable_Click(object sender, EventArgs e)
		{
			// Passes the button's current text, which SetControlsText in the constructor may have
			// replaced with translated text.
			BidInterface.BidInterface.DrawTable(dgElements, _uiApp, buttonDrawTable.Text);
		}

		public void OpenHelp(object sender, HelpEventArgs hlpevent)
		{
			// Every help request on this form, including F1, opens the shared help through
			// ConfigAppDomain; the event argument is not used.
			ConfigAppDomain.ShowHelp();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			// set result as false
			DialogResult = DialogResult.Cancel;
			// ExitCode stays at its current value, so the caller tells a cancel apart by
			// DialogResult alone.
			Close();
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// OK sets only DialogResult; any model edits were already written as each cell
			// changed.
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Closes to let the caller adjust the view. The current filter is kept and the insert
		/// control is flagged so that Shown refreshes it once.
		/// </summary>
		private void buttonAdjustView_Click(object sender, EventArgs e)
		{
			// The filter saved here is restored by Shown. Because ExitCode becomes AdjustView,
			// FormClosed does not unhide the elements this form hid.
			_oldFilter = _elements.DefaultView.RowFilter;
			ExitCode = FormElementsBid.ExitCodes.AdjustView;
			ControlInsertElements.InsertElementsControler.AdjustView = true;
			Close();
		}
	}
}
