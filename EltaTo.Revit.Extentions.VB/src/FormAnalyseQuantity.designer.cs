using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using EltaTo.Revit.Extentions;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.Extentions.VB.PelreLiaSerialization;
using Microsoft.VisualBasic.CompilerServices;

namespace EltaTo.Revit.Extentions.VB
{
    internal partial class FormAnalyseQuantity : Form, EltaTo.Revit.Extentions.Utilities.IF1Help
    {
        // Formularzersetzung zum Bereinigen der Komponentenliste.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                FormSettingsManager.SaveFormData(this);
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

        // Wird vom Windows Form-Designer benötigt.
        private System.ComponentModel.IContainer components;

        // Hinweis: Die folgende Prozedur ist für den Windows Form-Designer erforderlich.
        // Das Bearbeiten ist mit dem Windows Form-Designer möglich.  
        // Das Bearbeiten mit dem Code-Editor ist nicht möglich.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dgData = new DataGridView();
            this.cmFilter = new ContextMenuStrip(this.components);
            this.miSelectColumn = new ToolStripMenuItem();
            this.miFilterBySelectedData = new ToolStripMenuItem();
            this.miDistinctFilter = new ToolStripMenuItem();
            this.miRemoveFilter = new ToolStripMenuItem();
            this.miRefreshView = new ToolStripMenuItem();
            this.ToolStripSeparator1 = new ToolStripSeparator();
            this.miSelectElements = new ToolStripMenuItem();
            this.miShowSelectedElements = new ToolStripMenuItem();
            this.miIsolateSelected = new ToolStripMenuItem();
            this.miUnhideElements = new ToolStripMenuItem();
            this.tvFilterData = new TreeView();
            this.cmTest = new ContextMenuStrip(this.components);
            this.miArrayFields = new ToolStripMenuItem();
            this.ArrayTableToolStripMenuItem = new ToolStripMenuItem();
            this.miArrayTableFiltered = new ToolStripMenuItem();
            this.miArrayFromForm = new ToolStripMenuItem();
            this.SplitContainer1 = new SplitContainer();
            this.TableLayoutPanel1 = new TableLayoutPanel();
            this.Panel1 = new Panel();
            this.buttonConfigureGrouping = new Button();
            this.TableLayoutPanel2 = new TableLayoutPanel();
            this.TableLayoutPanel4 = new TableLayoutPanel();
            this.buttonExport2Excel = new Button();
            this.buttonSelectCategory = new Button();
            this.buttonUpdateLegend = new Button();
            this.buttonDrawTable = new Button();
            this.TableLayoutPanel3 = new TableLayoutPanel();
            this.buttonOK = new Button();
            this.buttonAdjustView = new Button();
            this.topPanel = new Panel();
            this.tlpTop = new TableLayoutPanel();
            this.labelNumberOfRows = new Label();
            this.labeNumberOfRowsValue = new Label();
            this.checkBoxDynamicSectionBox = new CheckBox();
            this.labelElements = new Label();
            ((System.ComponentModel.ISupportInitialize)this.dgData).BeginInit();
            this.cmFilter.SuspendLayout();
            this.cmTest.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.SplitContainer1).BeginInit();
            this.SplitContainer1.Panel1.SuspendLayout();
            this.SplitContainer1.Panel2.SuspendLayout();
            this.SplitContainer1.SuspendLayout();
            this.TableLayoutPanel1.SuspendLayout();
            this.Panel1.SuspendLayout();
            this.TableLayoutPanel2.SuspendLayout();
            this.TableLayoutPanel4.SuspendLayout();
            this.TableLayoutPanel3.SuspendLayout();
            this.topPanel.SuspendLayout();
            this.tlpTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgData
            // 
            this.dgData.AllowUserToAddRows = false;
            this.dgData.AllowUserToDeleteRows = false;
            this.dgData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgData.ContextMenuStrip = this.cmFilter;
            this.dgData.Dock = DockStyle.Fill;
            this.dgData.Location = new System.Drawing.Point(3, 3);
            this.dgData.Name = "dgData";
            this.dgData.ReadOnly = true;
            this.dgData.Size = new System.Drawing.Size(583, 365);
            this.dgData.TabIndex = 0;
            // 
            // cmFilter
            // 
            this.cmFilter.Items.AddRange(new ToolStripItem[] { this.miSelectColumn, this.miFilterBySelectedData, this.miDistinctFilter, this.miRemoveFilter, this.miRefreshView, this.ToolStripSeparator1, this.miSelectElements, this.miShowSelectedElements, this.miIsolateSelected, this.miUnhideElements });
            this.cmFilter.Name = "cmFilter";
            this.cmFilter.Size = new System.Drawing.Size(267, 208);
            // 
            // miSelectColumn
            // 
            this.miSelectColumn.Name = "menuItemSelectColumn";
            this.miSelectColumn.Size = new System.Drawing.Size(190, 22);
            this.miSelectColumn.Text = "Select Column";
            // 
            // miFilterBySelectedData
            // 
            this.miFilterBySelectedData.Name = "menuItemFilterBySelectedData";
            this.miFilterBySelectedData.Size = new System.Drawing.Size(190, 22);
            this.miFilterBySelectedData.Text = "Filter By Selected Data";
            // 
            // miDistinctFilter
            // 
            this.miDistinctFilter.Name = "menuItemDistinctValues";
            this.miDistinctFilter.Size = new System.Drawing.Size(192, 22);
            this.miDistinctFilter.Text = "Distinct Values in Column";
            // 
            // miRemoveFilter
            // 
            this.miRemoveFilter.Name = "menuItemRemoveFilter";
            this.miRemoveFilter.Size = new System.Drawing.Size(190, 22);
            this.miRemoveFilter.Text = "Remove Filter";
            // 
            // miRefreshView
            // 
            this.miRefreshView.Name = "menuItemRefreshView";
            this.miRefreshView.Size = new System.Drawing.Size(190, 22);
            this.miRefreshView.Text = "Refresh View";
            // 
            // ToolStripSeparator1
            // 
            this.ToolStripSeparator1.Name = "ToolStripSeparator1";
            this.ToolStripSeparator1.Size = new System.Drawing.Size(187, 6);
            // 
            // miSelectElements
            // 
            this.miSelectElements.Name = "menuItemShowElementById";
            this.miSelectElements.Size = new System.Drawing.Size(192, 22);
            this.miSelectElements.Text = "Select Elements in Model";
            this.miSelectElements.Visible = false;
            // 
            // miShowSelectedElements
            // 
            this.miShowSelectedElements.Name = "menuItemShowSelectedElements";
            this.miShowSelectedElements.Size = new System.Drawing.Size(192, 22);
            this.miShowSelectedElements.Text = "Show by Element ID";
            this.miShowSelectedElements.Visible = false;
            // 
            // miIsolateSelected
            // 
            this.miIsolateSelected.Name = "menuItemIsolateSelectedElementsInActiveView";
            this.miIsolateSelected.Size = new System.Drawing.Size(266, 22);
            this.miIsolateSelected.Text = "Isolate Selected Elements in Active View";
            // 
            // miUnhideElements
            // 
            this.miUnhideElements.Name = "menuItemUnhideHiddenElements";
            this.miUnhideElements.Size = new System.Drawing.Size(266, 22);
            this.miUnhideElements.Text = "Unhide Hidden Elements";
            // 
            // tvFilterData
            // 
            this.tvFilterData.Dock = DockStyle.Fill;
            this.tvFilterData.FullRowSelect = true;
            this.tvFilterData.HideSelection = false;
            this.tvFilterData.Location = new System.Drawing.Point(3, 3);
            this.tvFilterData.Name = "tvFilterData";
            this.tvFilterData.Size = new System.Drawing.Size(137, 365);
            this.tvFilterData.TabIndex = 1;
            // 
            // cmTest
            // 
            this.cmTest.Items.AddRange(new ToolStripItem[] { this.miArrayFields, this.ArrayTableToolStripMenuItem, this.miArrayTableFiltered, this.miArrayFromForm });
            this.cmTest.Name = "cmTest";
            this.cmTest.Size = new System.Drawing.Size(170, 92);
            // 
            // miArrayFields
            // 
            this.miArrayFields.Name = "miArrayFields";
            this.miArrayFields.Size = new System.Drawing.Size(169, 22);
            this.miArrayFields.Text = "Array Fields";
            // 
            // ArrayTableToolStripMenuItem
            // 
            this.ArrayTableToolStripMenuItem.Name = "ArrayTableToolStripMenuItem";
            this.ArrayTableToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.ArrayTableToolStripMenuItem.Text = "Array Table";
            // 
            // miArrayTableFiltered
            // 
            this.miArrayTableFiltered.Name = "miArrayTableFiltered";
            this.miArrayTableFiltered.Size = new System.Drawing.Size(169, 22);
            this.miArrayTableFiltered.Text = "Array Table Filtered";
            // 
            // miArrayFromForm
            // 
            this.miArrayFromForm.Name = "miArrayFromForm";
            this.miArrayFromForm.Size = new System.Drawing.Size(169, 22);
            this.miArrayFromForm.Text = "Array from Form";
            // 
            // SplitContainer1
            // 
            this.SplitContainer1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.SplitContainer1.FixedPanel = FixedPanel.Panel1;
            this.SplitContainer1.Location = new System.Drawing.Point(12, 35);
            this.SplitContainer1.Name = "SplitContainer1";
            // 
            // SplitContainer1.Panel1
            // 
            this.SplitContainer1.Panel1.Controls.Add(this.TableLayoutPanel1);
            // 
            // SplitContainer1.Panel2
            // 
            this.SplitContainer1.Panel2.Controls.Add(this.TableLayoutPanel2);
            this.SplitContainer1.Size = new System.Drawing.Size(736, 406);
            this.SplitContainer1.SplitterDistance = 143;
            this.SplitContainer1.TabIndex = 4;
            // 
            // TableLayoutPanel1
            // 
            this.TableLayoutPanel1.ColumnCount = 1;
            this.TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100.0f));
            this.TableLayoutPanel1.Controls.Add(this.tvFilterData, 0, 0);
            this.TableLayoutPanel1.Controls.Add(this.Panel1, 0, 1);
            this.TableLayoutPanel1.Dock = DockStyle.Fill;
            this.TableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.TableLayoutPanel1.Name = "TableLayoutPanel1";
            this.TableLayoutPanel1.RowCount = 2;
            this.TableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100.0f));
            this.TableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.TableLayoutPanel1.Size = new System.Drawing.Size(143, 406);
            this.TableLayoutPanel1.TabIndex = 0;
            // 
            // Panel1
            // 
            this.Panel1.AutoSize = true;
            this.Panel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Panel1.Controls.Add(this.buttonConfigureGrouping);
            this.Panel1.Location = new System.Drawing.Point(3, 374);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new System.Drawing.Size(114, 29);
            this.Panel1.TabIndex = 2;
            // 
            // buttonConfigureGrouping
            // 
            this.buttonConfigureGrouping.AutoSize = true;
            this.buttonConfigureGrouping.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.buttonConfigureGrouping.Location = new System.Drawing.Point(3, 3);
            this.buttonConfigureGrouping.MinimumSize = new System.Drawing.Size(70, 23);
            this.buttonConfigureGrouping.Name = "buttonConfigureGrouping";
            this.buttonConfigureGrouping.Size = new System.Drawing.Size(108, 23);
            this.buttonConfigureGrouping.TabIndex = 31;
            this.buttonConfigureGrouping.Text = "Configure Grouping";
            this.buttonConfigureGrouping.UseVisualStyleBackColor = true;
            // 
            // TableLayoutPanel2
            // 
            this.TableLayoutPanel2.ColumnCount = 1;
            this.TableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100.0f));
            this.TableLayoutPanel2.Controls.Add(this.dgData, 0, 0);
            this.TableLayoutPanel2.Controls.Add(this.TableLayoutPanel4, 0, 1);
            this.TableLayoutPanel2.Dock = DockStyle.Fill;
            this.TableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.TableLayoutPanel2.Name = "TableLayoutPanel2";
            this.TableLayoutPanel2.RowCount = 2;
            this.TableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100.0f));
            this.TableLayoutPanel2.RowStyles.Add(new RowStyle());
            this.TableLayoutPanel2.Size = new System.Drawing.Size(589, 406);
            this.TableLayoutPanel2.TabIndex = 0;
            // 
            // TableLayoutPanel4
            // 
            this.TableLayoutPanel4.Anchor = AnchorStyles.Left;
            this.TableLayoutPanel4.AutoSize = true;
            this.TableLayoutPanel4.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.TableLayoutPanel4.ColumnCount = 4;
            this.TableLayoutPanel4.ColumnStyles.Add(new ColumnStyle());
            this.TableLayoutPanel4.ColumnStyles.Add(new ColumnStyle());
            this.TableLayoutPanel4.ColumnStyles.Add(new ColumnStyle());
            this.TableLayoutPanel4.ColumnStyles.Add(new ColumnStyle());
            this.TableLayoutPanel4.Controls.Add(this.buttonExport2Excel, 0, 0);
            this.TableLayoutPanel4.Controls.Add(this.buttonSelectCategory, 3, 0);
            this.TableLayoutPanel4.Controls.Add(this.buttonUpdateLegend, 2, 0);
            this.TableLayoutPanel4.Controls.Add(this.buttonDrawTable, 1, 0);
            this.TableLayoutPanel4.Location = new System.Drawing.Point(3, 374);
            this.TableLayoutPanel4.Name = "TableLayoutPanel4";
            this.TableLayoutPanel4.RowCount = 1;
            this.TableLayoutPanel4.RowStyles.Add(new RowStyle());
            this.TableLayoutPanel4.Size = new System.Drawing.Size(373, 29);
            this.TableLayoutPanel4.TabIndex = 2;
            // 
            // buttonExport2Excel
            // 
            this.buttonExport2Excel.AutoSize = true;
            this.buttonExport2Excel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.buttonExport2Excel.Location = new System.Drawing.Point(3, 3);
            this.buttonExport2Excel.MinimumSize = new System.Drawing.Size(70, 23);
            this.buttonExport2Excel.Name = "buttonExport2Excel";
            this.buttonExport2Excel.Size = new System.Drawing.Size(88, 23);
            this.buttonExport2Excel.TabIndex = 0;
            this.buttonExport2Excel.Text = "btExport2Excel";
            this.buttonExport2Excel.UseVisualStyleBackColor = true;
            // 
            // buttonSelectCategory
            // 
            this.buttonSelectCategory.AutoSize = true;
            this.buttonSelectCategory.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.buttonSelectCategory.Location = new System.Drawing.Point(278, 3);
            this.buttonSelectCategory.MinimumSize = new System.Drawing.Size(70, 23);
            this.buttonSelectCategory.Name = "buttonSelectCategory";
            this.buttonSelectCategory.Size = new System.Drawing.Size(92, 23);
            this.buttonSelectCategory.TabIndex = 30;
            this.buttonSelectCategory.Text = "Select Category";
            this.buttonSelectCategory.UseVisualStyleBackColor = true;
            // 
            // buttonUpdateLegend
            // 
            this.buttonUpdateLegend.AutoSize = true;
            this.buttonUpdateLegend.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.buttonUpdateLegend.Enabled = false;
            this.buttonUpdateLegend.Location = new System.Drawing.Point(181, 3);
            this.buttonUpdateLegend.MinimumSize = new System.Drawing.Size(70, 23);
            this.buttonUpdateLegend.Name = "buttonUpdateLegend";
            this.buttonUpdateLegend.Size = new System.Drawing.Size(91, 23);
            this.buttonUpdateLegend.TabIndex = 29;
            this.buttonUpdateLegend.Text = "Update Legend";
            // 
            // buttonDrawTable
            // 
            this.buttonDrawTable.AutoSize = true;
            this.buttonDrawTable.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.buttonDrawTable.Location = new System.Drawing.Point(97, 3);
            this.buttonDrawTable.MinimumSize = new System.Drawing.Size(70, 23);
            this.buttonDrawTable.Name = "buttonDrawTable";
            this.buttonDrawTable.Size = new System.Drawing.Size(78, 23);
            this.buttonDrawTable.TabIndex = 0;
            this.buttonDrawTable.Text = "btDrawTable";
            this.buttonDrawTable.UseVisualStyleBackColor = true;
            // 
            // TableLayoutPanel3
            // 
            this.TableLayoutPanel3.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.TableLayoutPanel3.AutoSize = true;
            this.TableLayoutPanel3.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.TableLayoutPanel3.ColumnCount = 2;
            this.TableLayoutPanel3.ColumnStyles.Add(new ColumnStyle());
            this.TableLayoutPanel3.ColumnStyles.Add(new ColumnStyle());
            this.TableLayoutPanel3.Controls.Add(this.buttonOK, 1, 0);
            this.TableLayoutPanel3.Controls.Add(this.buttonAdjustView, 0, 0);
            this.TableLayoutPanel3.Location = new System.Drawing.Point(591, 409);
            this.TableLayoutPanel3.Margin = new Padding(6);
            this.TableLayoutPanel3.Name = "TableLayoutPanel3";
            this.TableLayoutPanel3.RowCount = 1;
            this.TableLayoutPanel3.RowStyles.Add(new RowStyle());
            this.TableLayoutPanel3.Size = new System.Drawing.Size(154, 29);
            this.TableLayoutPanel3.TabIndex = 1;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.buttonOK.AutoSize = true;
            this.buttonOK.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.buttonOK.Location = new System.Drawing.Point(81, 3);
            this.buttonOK.MinimumSize = new System.Drawing.Size(70, 23);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(70, 23);
            this.buttonOK.TabIndex = 32;
            this.buttonOK.Text = "Cancel";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonAdjustView
            // 
            this.buttonAdjustView.AutoSize = true;
            this.buttonAdjustView.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.buttonAdjustView.Location = new System.Drawing.Point(3, 3);
            this.buttonAdjustView.MinimumSize = new System.Drawing.Size(70, 23);
            this.buttonAdjustView.Name = "buttonAdjustView";
            this.buttonAdjustView.Size = new System.Drawing.Size(72, 23);
            this.buttonAdjustView.TabIndex = 29;
            this.buttonAdjustView.Text = "Adjust View";
            // 
            // topPanel
            // 
            this.topPanel.Controls.Add(this.tlpTop);
            this.topPanel.Controls.Add(this.labelElements);
            this.topPanel.Dock = DockStyle.Top;
            this.topPanel.Location = new System.Drawing.Point(0, 0);
            this.topPanel.Name = "topPanel";
            this.topPanel.Size = new System.Drawing.Size(760, 29);
            this.topPanel.TabIndex = 37;
            // 
            // tlpTop
            // 
            this.tlpTop.AutoSize = true;
            this.tlpTop.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tlpTop.ColumnCount = 3;
            this.tlpTop.ColumnStyles.Add(new ColumnStyle());
            this.tlpTop.ColumnStyles.Add(new ColumnStyle());
            this.tlpTop.ColumnStyles.Add(new ColumnStyle());
            this.tlpTop.Controls.Add(this.labelNumberOfRows, 1, 0);
            this.tlpTop.Controls.Add(this.labeNumberOfRowsValue, 2, 0);
            this.tlpTop.Controls.Add(this.checkBoxDynamicSectionBox, 0, 0);
            this.tlpTop.Location = new System.Drawing.Point(149, 3);
            this.tlpTop.Name = "tlpTop";
            this.tlpTop.RowCount = 1;
            this.tlpTop.RowStyles.Add(new RowStyle(SizeType.Percent, 100.0f));
            this.tlpTop.Size = new System.Drawing.Size(268, 23);
            this.tlpTop.TabIndex = 8;
            // 
            // labelNumberOfRows
            // 
            this.labelNumberOfRows.AutoSize = true;
            this.labelNumberOfRows.Dock = DockStyle.Fill;
            this.labelNumberOfRows.Location = new System.Drawing.Point(136, 0);
            this.labelNumberOfRows.Name = "labelNumberOfRows";
            this.labelNumberOfRows.Padding = new Padding(10, 0, 0, 0);
            this.labelNumberOfRows.Size = new System.Drawing.Size(96, 23);
            this.labelNumberOfRows.TabIndex = 6;
            this.labelNumberOfRows.Text = "Number of Rows";
            this.labelNumberOfRows.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labeNumberOfRowsValue
            // 
            this.labeNumberOfRowsValue.AutoSize = true;
            this.labeNumberOfRowsValue.Dock = DockStyle.Fill;
            this.labeNumberOfRowsValue.Location = new System.Drawing.Point(238, 0);
            this.labeNumberOfRowsValue.Name = "labeNumberOfRowsValue";
            this.labeNumberOfRowsValue.Size = new System.Drawing.Size(27, 23);
            this.labeNumberOfRowsValue.TabIndex = 6;
            this.labeNumberOfRowsValue.Text = "N/A";
            this.labeNumberOfRowsValue.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // checkBoxDynamicSectionBox
            // 
            this.checkBoxDynamicSectionBox.AutoSize = true;
            this.checkBoxDynamicSectionBox.Location = new System.Drawing.Point(3, 3);
            this.checkBoxDynamicSectionBox.Name = "checkBoxDynamicSectionBox";
            this.checkBoxDynamicSectionBox.Size = new System.Drawing.Size(127, 17);
            this.checkBoxDynamicSectionBox.TabIndex = 5;
            this.checkBoxDynamicSectionBox.Text = "Dynamic Section Box";
            this.checkBoxDynamicSectionBox.UseVisualStyleBackColor = true;
            // 
            // labelElements
            // 
            this.labelElements.AutoSize = true;
            this.labelElements.Location = new System.Drawing.Point(16, 9);
            this.labelElements.Name = "labelElements";
            this.labelElements.Size = new System.Drawing.Size(50, 13);
            this.labelElements.TabIndex = 1;
            this.labelElements.Text = "Elements";
            // 
            // FormAnalyseQuantity
            // 
            this.AutoScaleDimensions = new SizeF(6.0f, 13.0f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(760, 453);
            this.Controls.Add(this.topPanel);
            this.Controls.Add(this.TableLayoutPanel3);
            this.Controls.Add(this.SplitContainer1);
            this.Location = new System.Drawing.Point(75, 75);
            this.MinimumSize = new System.Drawing.Size(224, 125);
            this.Name = "FormAnalyseQuantity";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Analyse Quantities";
            ((System.ComponentModel.ISupportInitialize)this.dgData).EndInit();
            this.cmFilter.ResumeLayout(false);
            this.cmTest.ResumeLayout(false);
            this.SplitContainer1.Panel1.ResumeLayout(false);
            this.SplitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.SplitContainer1).EndInit();
            this.SplitContainer1.ResumeLayout(false);
            this.TableLayoutPanel1.ResumeLayout(false);
            this.TableLayoutPanel1.PerformLayout();
            this.Panel1.ResumeLayout(false);
            this.Panel1.PerformLayout();
            this.TableLayoutPanel2.ResumeLayout(false);
            this.TableLayoutPanel2.PerformLayout();
            this.TableLayoutPanel4.ResumeLayout(false);
            this.TableLayoutPanel4.PerformLayout();
            this.TableLayoutPanel3.ResumeLayout(false);
            this.TableLayoutPanel3.PerformLayout();
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            this.tlpTop.ResumeLayout(false);
            this.tlpTop.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        internal virtual TreeView tvFilterData
        {
            get => _tvFilterData;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                TreeViewEventHandler afterSelectHandler = tvFilterData_AfterSelect;
                TreeViewCancelEventHandler beforeExpandHandler = tvFilterData_BeforeExpand;
                var oldTv = _tvFilterData;
                if (oldTv != null)
                {
                    oldTv.AfterSelect -= afterSelectHandler;
                    oldTv.BeforeExpand -= beforeExpandHandler;
                }

                _tvFilterData = value;
                var newTv = _tvFilterData;
                if (newTv != null)
                {
                    newTv.AfterSelect += afterSelectHandler;
                    newTv.BeforeExpand += beforeExpandHandler;
                }
            }
        }
        internal virtual ContextMenuStrip cmFilter
        {
            get => _cmFilter;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                CancelEventHandler openingHandler = cmFilter_Opening;
                ContextMenuStrip oldMenu = _cmFilter;
                if (oldMenu != null)
                {
                    oldMenu.Opening -= openingHandler;
                }

                _cmFilter = value;
                ContextMenuStrip newMenu = _cmFilter;
                if (newMenu != null)
                {
                    newMenu.Opening += openingHandler;
                }
            }
        }
        internal virtual ToolStripMenuItem miFilterBySelectedData
        {
            get => _miFilterBySelectedData;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler clickHandler = FilterBySelectedDataToolStripMenuItem_Click;
                ToolStripMenuItem oldItem = _miFilterBySelectedData;
                if (oldItem != null)
                {
                    oldItem.Click -= clickHandler;
                }

                _miFilterBySelectedData = value;
                ToolStripMenuItem newItem = _miFilterBySelectedData;
                if (newItem != null)
                {
                    newItem.Click += clickHandler;
                }
            }
        }
        internal virtual ToolStripMenuItem miDistinctFilter
        {
            get => _miDistinctFilter;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler clickHandler = DistinctFilterToolStripMenuItem_Click;
                ToolStripMenuItem oldItem = _miDistinctFilter;
                if (oldItem != null)
                {
                    oldItem.Click -= clickHandler;
                }

                _miDistinctFilter = value;
                ToolStripMenuItem newItem = _miDistinctFilter;
                if (newItem != null)
                {
                    newItem.Click += clickHandler;
                }
            }
        }
        internal virtual Button buttonAdjustView
        {
            get => _buttonAdjustView;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler clickHandler = btAdjustView_Click;
                Button oldBtn = _buttonAdjustView;
                if (oldBtn != null)
                {
                    oldBtn.Click -= clickHandler;
                }

                _buttonAdjustView = value;
                Button newBtn = _buttonAdjustView;
                if (newBtn != null)
                {
                    newBtn.Click += clickHandler;
                }
            }
        }
        internal virtual Button buttonSelectCategory
        {
            get => _buttonSelectCategory;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler clickHandler = btElementFilter_Click;
                Button oldBtn = _buttonSelectCategory;
                if (oldBtn != null)
                {
                    oldBtn.Click -= clickHandler;
                }

                _buttonSelectCategory = value;
                Button newBtn = _buttonSelectCategory;
                if (newBtn != null)
                {
                    newBtn.Click += clickHandler;
                }
            }
        }
        internal virtual ToolStripSeparator ToolStripSeparator1
        {
            get => _ToolStripSeparator1;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _ToolStripSeparator1 = value;
        }
        internal virtual ContextMenuStrip cmTest
        {
            get => _cmTest;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _cmTest = value;
        }
        internal virtual ToolStripMenuItem miArrayFields
        {
            get => _miArrayFields;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler clickHandler = miArrayFields_Click;
                ToolStripMenuItem oldItem = _miArrayFields;
                if (oldItem != null)
                {
                    oldItem.Click -= clickHandler;
                }

                _miArrayFields = value;
                ToolStripMenuItem newItem = _miArrayFields;
                if (newItem != null)
                {
                    newItem.Click += clickHandler;
                }
            }
        }
        internal virtual ToolStripMenuItem ArrayTableToolStripMenuItem
        {
            get => _ArrayTableToolStripMenuItem;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler clickHandler = miArrayTable_Click;
                ToolStripMenuItem oldItem = _ArrayTableToolStripMenuItem;
                if (oldItem != null)
                {
                    oldItem.Click -= clickHandler;
                }

                _ArrayTableToolStripMenuItem = value;
                ToolStripMenuItem newItem = _ArrayTableToolStripMenuItem;
                if (newItem != null)
                {
                    newItem.Click += clickHandler;
                }
            }
        }
        internal virtual ToolStripMenuItem miArrayTableFiltered
        {
            get => _miArrayTableFiltered;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler clickHandler = miArrayTableFiltered_Click;
                ToolStripMenuItem oldItem = _miArrayTableFiltered;
                if (oldItem != null)
                {
                    oldItem.Click -= clickHandler;
                }

                _miArrayTableFiltered = value;
                ToolStripMenuItem newItem = _miArrayTableFiltered;
                if (newItem != null)
                {
                    newItem.Click += clickHandler;
                }
            }
        }
        internal virtual ToolStripMenuItem miArrayFromForm
        {
            get => _miArrayFromForm;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler clickHandler = miArrayFromForm_Click;
                ToolStripMenuItem oldItem = _miArrayFromForm;
                if (oldItem != null)
                {
                    oldItem.Click -= clickHandler;
                }

                _miArrayFromForm = value;
                ToolStripMenuItem newItem = _miArrayFromForm;
                if (newItem != null)
                {
                    newItem.Click += clickHandler;
                }
            }
        }
        internal virtual Button buttonUpdateLegend
        {
            get => _buttonUpdateLegend;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler clickHandler = btUpdateLegend_Click;
                Button oldBtn = _buttonUpdateLegend;
                if (oldBtn != null)
                {
                    oldBtn.Click -= clickHandler;
                }

                _buttonUpdateLegend = value;
                Button newBtn = _buttonUpdateLegend;
                if (newBtn != null)
                {
                    newBtn.Click += clickHandler;
                }
            }
        }
        internal virtual Button buttonExport2Excel
        {
            get => _buttonExport2Excel;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler clickHandler = btExport2Excel_Click;
                Button oldBtn = _buttonExport2Excel;
                if (oldBtn != null)
                {
                    oldBtn.Click -= clickHandler;
                }

                _buttonExport2Excel = value;
                Button newBtn = _buttonExport2Excel;
                if (newBtn != null)
                {
                    newBtn.Click += clickHandler;
                }
            }
        }
        public virtual DataGridView dgData
        {
            get => _dgData;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                DataGridViewCellEventHandler cellDoubleClickHandler = dgData_CellDoubleClick;
                DataGridViewRowsAddedEventHandler rowsAddedHandler = dgData_RowsAdded;
                DataGridViewRowsRemovedEventHandler rowsRemovedHandler = dgData_RowsRemoved;
                DataGridViewColumnEventHandler columnAddedHandler = dgData_ColumnAdded;
                DataGridViewCellEventHandler cellContentClickHandler = dgData_CellContentClick;
                EventHandler selectionChangedHandler = dgData_SelectionChanged;
                var oldGrid = _dgData;
                if (oldGrid != null)
                {
                    oldGrid.CellDoubleClick -= cellDoubleClickHandler;
                    oldGrid.RowsAdded -= rowsAddedHandler;
                    oldGrid.RowsRemoved -= rowsRemovedHandler;
                    oldGrid.ColumnAdded -= columnAddedHandler;
                    oldGrid.CellContentClick -= cellContentClickHandler;
                    oldGrid.SelectionChanged -= selectionChangedHandler;
                }

                _dgData = value;
                var newGrid = _dgData;
                if (newGrid != null)
                {
                    newGrid.CellDoubleClick += cellDoubleClickHandler;
                    newGrid.RowsAdded += rowsAddedHandler;
                    newGrid.RowsRemoved += rowsRemovedHandler;
                    newGrid.ColumnAdded += columnAddedHandler;
                    newGrid.CellContentClick += cellContentClickHandler;
                    newGrid.SelectionChanged += selectionChangedHandler;
                }
            }
        }
        internal virtual ToolStripMenuItem miRemoveFilter
        {
            get => _miRemoveFilter;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler clickHandler = RemoveFilterToolStripMenuItem_Click;
                ToolStripMenuItem oldItem = _miRemoveFilter;
                if (oldItem != null)
                {
                    oldItem.Click -= clickHandler;
                }

                _miRemoveFilter = value;
                ToolStripMenuItem newItem = _miRemoveFilter;
                if (newItem != null)
                {
                    newItem.Click += clickHandler;
                }
            }
        }
        internal virtual Button buttonConfigureGrouping
        {
            get => _buttonConfigureGrouping;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler clickHandler = btConfigureGrouping_Click;
                Button oldBtn = _buttonConfigureGrouping;
                if (oldBtn != null)
                {
                    oldBtn.Click -= clickHandler;
                }

                _buttonConfigureGrouping = value;
                Button newBtn = _buttonConfigureGrouping;
                if (newBtn != null)
                {
                    newBtn.Click += clickHandler;
                }
            }
        }
        internal virtual Button buttonOK
        {
            get => _buttonOK;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler clickHandler = btCancel_Click;
                Button oldBtn = _buttonOK;
                if (oldBtn != null)
                {
                    oldBtn.Click -= clickHandler;
                }

                _buttonOK = value;
                Button newBtn = _buttonOK;
                if (newBtn != null)
                {
                    newBtn.Click += clickHandler;
                }
            }
        }
        internal virtual ToolStripMenuItem miSelectElements
        {
            get => _miSelectElements;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler clickHandler = miSelectElements_Click;
                ToolStripMenuItem oldItem = _miSelectElements;
                if (oldItem != null)
                {
                    oldItem.Click -= clickHandler;
                }

                _miSelectElements = value;
                ToolStripMenuItem newItem = _miSelectElements;
                if (newItem != null)
                {
                    newItem.Click += clickHandler;
                }
            }
        }
        internal virtual ToolStripMenuItem miShowSelectedElements
        {
            get => _miShowSelectedElements;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler clickHandler = miShowSelectedElements_Click;
                ToolStripMenuItem oldItem = _miShowSelectedElements;
                if (oldItem != null)
                {
                    oldItem.Click -= clickHandler;
                }

                _miShowSelectedElements = value;
                ToolStripMenuItem newItem = _miShowSelectedElements;
                if (newItem != null)
                {
                    newItem.Click += clickHandler;
                }
            }
        }
        internal virtual ToolStripMenuItem miIsolateSelected
        {
            get => _miIsolateSelected;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler clickHandler = miIsolateSelected_Click;
                ToolStripMenuItem oldItem = _miIsolateSelected;
                if (oldItem != null)
                {
                    oldItem.Click -= clickHandler;
                }

                _miIsolateSelected = value;
                ToolStripMenuItem newItem = _miIsolateSelected;
                if (newItem != null)
                {
                    newItem.Click += clickHandler;
                }
            }
        }
        internal virtual ToolStripMenuItem miUnhideElements
        {
            get => _miUnhideElements;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler clickHandler = miUnhideElements_Click;
                ToolStripMenuItem oldItem = _miUnhideElements;
                if (oldItem != null)
                {
                    oldItem.Click -= clickHandler;
                }

                _miUnhideElements = value;
                ToolStripMenuItem newItem = _miUnhideElements;
                if (newItem != null)
                {
                    newItem.Click += clickHandler;
                }
            }
        }
        internal virtual ToolStripMenuItem miSelectColumn
        {
            get => _miSelectColumn;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler clickHandler = miSelectColumn_Click;
                ToolStripMenuItem oldItem = _miSelectColumn;
                if (oldItem != null)
                {
                    oldItem.Click -= clickHandler;
                }

                _miSelectColumn = value;
                ToolStripMenuItem newItem = _miSelectColumn;
                if (newItem != null)
                {
                    newItem.Click += clickHandler;
                }
            }
        }
        internal virtual SplitContainer SplitContainer1
        {
            get => _SplitContainer1;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _SplitContainer1 = value;
        }
        internal virtual TableLayoutPanel TableLayoutPanel1
        {
            get => _TableLayoutPanel1;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _TableLayoutPanel1 = value;
        }
        internal virtual TableLayoutPanel TableLayoutPanel2
        {
            get => _TableLayoutPanel2;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _TableLayoutPanel2 = value;
        }
        internal virtual TableLayoutPanel TableLayoutPanel3
        {
            get => _TableLayoutPanel3;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _TableLayoutPanel3 = value;
        }
        internal virtual TableLayoutPanel TableLayoutPanel4
        {
            get => _TableLayoutPanel4;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _TableLayoutPanel4 = value;
        }
        internal virtual Panel Panel1
        {
            get => _Panel1;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _Panel1 = value;
        }
        internal virtual Panel topPanel
        {
            get => _topPanel;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _topPanel = value;
        }
        internal virtual Label labelElements
        {
            get => _labelElements;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _labelElements = value;
        }
        internal virtual ToolStripMenuItem miRefreshView
        {
            get => _miRefreshView;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler clickHandler = miRefreshView_Click;
                ToolStripMenuItem oldItem = _miRefreshView;
                if (oldItem != null)
                {
                    oldItem.Click -= clickHandler;
                }

                _miRefreshView = value;
                ToolStripMenuItem newItem = _miRefreshView;
                if (newItem != null)
                {
                    newItem.Click += clickHandler;
                }
            }
        }
        internal virtual Button buttonDrawTable
        {
            get => _buttonDrawTable;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler clickHandler = btDrawTable_Click;
                Button oldBtn = _buttonDrawTable;
                if (oldBtn != null)
                {
                    oldBtn.Click -= clickHandler;
                }

                _buttonDrawTable = value;
                Button newBtn = _buttonDrawTable;
                if (newBtn != null)
                {
                    newBtn.Click += clickHandler;
                }
            }
        }
        internal virtual TableLayoutPanel tlpTop
        {
            get => _tlpTop;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _tlpTop = value;
        }
        internal virtual Label labelNumberOfRows
        {
            get => _labelNumberOfRows;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _labelNumberOfRows = value;
        }
        internal virtual Label labeNumberOfRowsValue
        {
            get => _labeNumberOfRowsValue;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _labeNumberOfRowsValue = value;
        }
        internal virtual CheckBox checkBoxDynamicSectionBox
        {
            get => _checkBoxDynamicSectionBox;

            [MethodImpl(MethodImplOptions.Synchronized)]
            set => _checkBoxDynamicSectionBox = value;
        }

        [AccessedThroughProperty("tvFilterData")]
        private TreeView _tvFilterData;
        [AccessedThroughProperty("cmFilter")]
        private ContextMenuStrip _cmFilter;
        [AccessedThroughProperty("miFilterBySelectedData")]
        private ToolStripMenuItem _miFilterBySelectedData;
        [AccessedThroughProperty("miDistinctFilter")]
        private ToolStripMenuItem _miDistinctFilter;
        [AccessedThroughProperty("buttonAdjustView")]
        private Button _buttonAdjustView;
        [AccessedThroughProperty("buttonSelectCategory")]
        private Button _buttonSelectCategory;
        [AccessedThroughProperty("ToolStripSeparator1")]
        private ToolStripSeparator _ToolStripSeparator1;
        [AccessedThroughProperty("cmTest")]
        private ContextMenuStrip _cmTest;
        [AccessedThroughProperty("miArrayFields")]
        private ToolStripMenuItem _miArrayFields;
        [AccessedThroughProperty("ArrayTableToolStripMenuItem")]
        private ToolStripMenuItem _ArrayTableToolStripMenuItem;
        [AccessedThroughProperty("miArrayTableFiltered")]
        private ToolStripMenuItem _miArrayTableFiltered;
        [AccessedThroughProperty("miArrayFromForm")]
        private ToolStripMenuItem _miArrayFromForm;
        [AccessedThroughProperty("buttonUpdateLegend")]
        private Button _buttonUpdateLegend;
        [AccessedThroughProperty("buttonExport2Excel")]
        private Button _buttonExport2Excel;
        [AccessedThroughProperty("dgData")]
        private DataGridView _dgData;
        [AccessedThroughProperty("miRemoveFilter")]
        private ToolStripMenuItem _miRemoveFilter;
        [AccessedThroughProperty("buttonConfigureGrouping")]
        private Button _buttonConfigureGrouping;
        [AccessedThroughProperty("buttonOK")]
        private Button _buttonOK;
        [AccessedThroughProperty("miSelectElements")]
        private ToolStripMenuItem _miSelectElements;
        [AccessedThroughProperty("miShowSelectedElements")]
        private ToolStripMenuItem _miShowSelectedElements;
        [AccessedThroughProperty("miIsolateSelected")]
        private ToolStripMenuItem _miIsolateSelected;
        [AccessedThroughProperty("miUnhideElements")]
        private ToolStripMenuItem _miUnhideElements;
        [AccessedThroughProperty("miSelectColumn")]
        private ToolStripMenuItem _miSelectColumn;
        [AccessedThroughProperty("SplitContainer1")]
        private SplitContainer _SplitContainer1;
        [AccessedThroughProperty("TableLayoutPanel1")]
        private TableLayoutPanel _TableLayoutPanel1;
        [AccessedThroughProperty("TableLayoutPanel2")]
        private TableLayoutPanel _TableLayoutPanel2;
        [AccessedThroughProperty("TableLayoutPanel3")]
        private TableLayoutPanel _TableLayoutPanel3;
        [AccessedThroughProperty("TableLayoutPanel4")]
        private TableLayoutPanel _TableLayoutPanel4;
        [AccessedThroughProperty("Panel1")]
        private Panel _Panel1;
        [AccessedThroughProperty("topPanel")]
        private Panel _topPanel;
        [AccessedThroughProperty("labelElements")]
        private Label _labelElements;
        [AccessedThroughProperty("miRefreshView")]
        private ToolStripMenuItem _miRefreshView;
        [AccessedThroughProperty("buttonDrawTable")]
        private Button _buttonDrawTable;
        [AccessedThroughProperty("tlpTop")]
        private TableLayoutPanel _tlpTop;
        [AccessedThroughProperty("labelNumberOfRows")]
        private Label _labelNumberOfRows;
        [AccessedThroughProperty("labeNumberOfRowsValue")]
        private Label _labeNumberOfRowsValue;
        [AccessedThroughProperty("checkBoxDynamicSectionBox")]
        private CheckBox _checkBoxDynamicSectionBox;
    }
}
