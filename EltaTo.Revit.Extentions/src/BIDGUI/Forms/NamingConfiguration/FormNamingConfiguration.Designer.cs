namespace EltaTo.Revit.Extentions.BIDGUI.Forms.NamingConfiguration
{
    partial class FormNamingConfiguration
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources
                        = new System.ComponentModel.ComponentResourceManager(typeof(FormNamingConfiguration));

            tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            buttonOk = new System.Windows.Forms.Button();
            buttonCancel = new System.Windows.Forms.Button();
            dataGridViewMark = new System.Windows.Forms.DataGridView();
            DataGridViewTextBoxColumnParameterName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumnPrefix = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumnSuffix = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumnParameter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            listBoxParameters = new System.Windows.Forms.ListBox();
            buttonRemoveItem = new System.Windows.Forms.Button();
            buttonAddItem = new System.Windows.Forms.Button();
            LabelAvailableParameters = new System.Windows.Forms.Label();
            TableLayoutPanelMove = new System.Windows.Forms.TableLayoutPanel();
            buttonMoveUp = new System.Windows.Forms.Button();
            buttonMoveDown = new System.Windows.Forms.Button();
            dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            groupBoxConfigurations = new System.Windows.Forms.GroupBox();
            smConfigurationControl = new EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls.SMConfigurationControl();
            tableLayoutPanelMain.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridViewMark).BeginInit();
            TableLayoutPanelMove.SuspendLayout();
            groupBoxConfigurations.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanelMain
            // 
            tableLayoutPanelMain.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tableLayoutPanelMain.ColumnCount = 3;
            tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 35F));
            tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 65F));
            tableLayoutPanelMain.Controls.Add(tableLayoutPanel1, 2, 7);
            tableLayoutPanelMain.Controls.Add(dataGridViewMark, 2, 2);
            tableLayoutPanelMain.Controls.Add(listBoxParameters, 0, 2);
            tableLayoutPanelMain.Controls.Add(buttonRemoveItem, 1, 4);
            tableLayoutPanelMain.Controls.Add(buttonAddItem, 1, 3);
            tableLayoutPanelMain.Controls.Add(LabelAvailableParameters, 0, 1);
            tableLayoutPanelMain.Controls.Add(TableLayoutPanelMove, 2, 6);
            tableLayoutPanelMain.Controls.Add(groupBoxConfigurations, 0, 0);
            tableLayoutPanelMain.Location = new System.Drawing.Point(12, 12);
            tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            tableLayoutPanelMain.RowCount = 8;
            tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanelMain.Size = new System.Drawing.Size(672, 263);
            tableLayoutPanelMain.TabIndex = 25;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel1.Controls.Add(buttonOk, 0, 0);
            tableLayoutPanel1.Controls.Add(buttonCancel, 1, 0);
            tableLayoutPanel1.Location = new System.Drawing.Point(500, 234);
            tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            tableLayoutPanel1.Size = new System.Drawing.Size(172, 29);
            tableLayoutPanel1.TabIndex = 26;
            // 
            // buttonOk
            // 
            buttonOk.Anchor = System.Windows.Forms.AnchorStyles.None;
            buttonOk.AutoSize = true;
            buttonOk.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            buttonOk.Location = new System.Drawing.Point(3, 3);
            buttonOk.MaximumSize = new System.Drawing.Size(0, 21);
            buttonOk.MinimumSize = new System.Drawing.Size(80, 23);
            buttonOk.Name = "buttonOk";
            buttonOk.Size = new System.Drawing.Size(80, 23);
            buttonOk.TabIndex = 16;
            buttonOk.Text = "OK";
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += buttonOk_Click;
            // 
            // buttonCancel
            // 
            buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.None;
            buttonCancel.AutoSize = true;
            buttonCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            buttonCancel.Location = new System.Drawing.Point(89, 3);
            buttonCancel.MaximumSize = new System.Drawing.Size(0, 21);
            buttonCancel.MinimumSize = new System.Drawing.Size(80, 23);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(80, 23);
            buttonCancel.TabIndex = 17;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += buttonCancel_Click;
            // 
            // dataGridViewMark
            // 
            dataGridViewMark.AllowUserToAddRows = false;
            dataGridViewMark.AllowUserToDeleteRows = false;
            dataGridViewMark.AllowUserToResizeRows = false;
            dataGridViewMark.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            dataGridViewMark.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewMark.BackgroundColor = System.Drawing.SystemColors.Window;
            dataGridViewMark.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewMark.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { DataGridViewTextBoxColumnParameterName, DataGridViewTextBoxColumnPrefix, DataGridViewTextBoxColumnSuffix, DataGridViewTextBoxColumnParameter });
            dataGridViewMark.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            dataGridViewMark.Location = new System.Drawing.Point(294, 76);
            dataGridViewMark.MultiSelect = false;
            dataGridViewMark.Name = "dataGridViewMark";
            dataGridViewMark.RowHeadersVisible = false;
            tableLayoutPanelMain.SetRowSpan(dataGridViewMark, 4);
            dataGridViewMark.RowTemplate.Height = 19;
            dataGridViewMark.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            dataGridViewMark.ShowCellToolTips = false;
            dataGridViewMark.Size = new System.Drawing.Size(375, 126);
            dataGridViewMark.TabIndex = 24;
            dataGridViewMark.CellDoubleClick += dataGridViewMark_CellDoubleClick;
            // 
            // DataGridViewTextBoxColumnParameterName
            // 
            DataGridViewTextBoxColumnParameterName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            DataGridViewTextBoxColumnParameterName.DataPropertyName = "ParameterName";
            DataGridViewTextBoxColumnParameterName.HeaderText = "Parameter Name";
            DataGridViewTextBoxColumnParameterName.Name = "DataGridViewTextBoxColumnParameterName";
            DataGridViewTextBoxColumnParameterName.ReadOnly = true;
            DataGridViewTextBoxColumnParameterName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // DataGridViewTextBoxColumnPrefix
            // 
            DataGridViewTextBoxColumnPrefix.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            DataGridViewTextBoxColumnPrefix.DataPropertyName = "Prefix";
            DataGridViewTextBoxColumnPrefix.HeaderText = "Prefix";
            DataGridViewTextBoxColumnPrefix.Name = "DataGridViewTextBoxColumnPrefix";
            DataGridViewTextBoxColumnPrefix.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            DataGridViewTextBoxColumnPrefix.Width = 39;
            // 
            // DataGridViewTextBoxColumnSuffix
            // 
            DataGridViewTextBoxColumnSuffix.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            DataGridViewTextBoxColumnSuffix.DataPropertyName = "Suffix";
            DataGridViewTextBoxColumnSuffix.HeaderText = "Suffix";
            DataGridViewTextBoxColumnSuffix.Name = "DataGridViewTextBoxColumnSuffix";
            DataGridViewTextBoxColumnSuffix.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            DataGridViewTextBoxColumnSuffix.Width = 39;
            // 
            // DataGridViewTextBoxColumnParameter
            // 
            DataGridViewTextBoxColumnParameter.DataPropertyName = "Parameter";
            DataGridViewTextBoxColumnParameter.HeaderText = "Parameter";
            DataGridViewTextBoxColumnParameter.Name = "DataGridViewTextBoxColumnParameter";
            DataGridViewTextBoxColumnParameter.ReadOnly = true;
            DataGridViewTextBoxColumnParameter.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            DataGridViewTextBoxColumnParameter.Visible = false;
            // 
            // listBoxParameters
            // 
            listBoxParameters.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            listBoxParameters.IntegralHeight = false;
            listBoxParameters.Location = new System.Drawing.Point(3, 76);
            listBoxParameters.Name = "listBoxParameters";
            tableLayoutPanelMain.SetRowSpan(listBoxParameters, 4);
            listBoxParameters.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            listBoxParameters.Size = new System.Drawing.Size(199, 126);
            listBoxParameters.Sorted = true;
            listBoxParameters.TabIndex = 16;
            listBoxParameters.Click += listBoxParameters_Click;
            listBoxParameters.DoubleClick += listBoxParameters_DoubleClick;
            // 
            // buttonRemoveItem
            // 
            buttonRemoveItem.Anchor = System.Windows.Forms.AnchorStyles.None;
            buttonRemoveItem.AutoSize = true;
            buttonRemoveItem.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            buttonRemoveItem.Location = new System.Drawing.Point(208, 142);
            buttonRemoveItem.MaximumSize = new System.Drawing.Size(0, 21);
            buttonRemoveItem.MinimumSize = new System.Drawing.Size(80, 23);
            buttonRemoveItem.Name = "buttonRemoveItem";
            buttonRemoveItem.Size = new System.Drawing.Size(80, 23);
            buttonRemoveItem.TabIndex = 15;
            buttonRemoveItem.Text = "<-- Remove";
            buttonRemoveItem.UseVisualStyleBackColor = true;
            buttonRemoveItem.Click += buttonRemoveItem_Click;
            // 
            // buttonAddItem
            // 
            buttonAddItem.Anchor = System.Windows.Forms.AnchorStyles.None;
            buttonAddItem.AutoSize = true;
            buttonAddItem.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            buttonAddItem.Location = new System.Drawing.Point(208, 113);
            buttonAddItem.MaximumSize = new System.Drawing.Size(0, 21);
            buttonAddItem.MinimumSize = new System.Drawing.Size(80, 23);
            buttonAddItem.Name = "buttonAddItem";
            buttonAddItem.Size = new System.Drawing.Size(80, 23);
            buttonAddItem.TabIndex = 14;
            buttonAddItem.Text = "Add -->";
            buttonAddItem.UseVisualStyleBackColor = true;
            buttonAddItem.Click += buttonAddItem_Click;
            // 
            // LabelAvailableParameters
            // 
            LabelAvailableParameters.Anchor = System.Windows.Forms.AnchorStyles.Left;
            LabelAvailableParameters.AutoSize = true;
            LabelAvailableParameters.Location = new System.Drawing.Point(3, 60);
            LabelAvailableParameters.Name = "LabelAvailableParameters";
            LabelAvailableParameters.Size = new System.Drawing.Size(108, 13);
            LabelAvailableParameters.TabIndex = 17;
            LabelAvailableParameters.Text = "Available parameters:";
            // 
            // TableLayoutPanelMove
            // 
            TableLayoutPanelMove.Anchor = System.Windows.Forms.AnchorStyles.Left;
            TableLayoutPanelMove.AutoSize = true;
            TableLayoutPanelMove.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            TableLayoutPanelMove.ColumnCount = 2;
            TableLayoutPanelMove.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            TableLayoutPanelMove.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            TableLayoutPanelMove.Controls.Add(buttonMoveUp, 0, 0);
            TableLayoutPanelMove.Controls.Add(buttonMoveDown, 1, 0);
            TableLayoutPanelMove.Location = new System.Drawing.Point(291, 205);
            TableLayoutPanelMove.Margin = new System.Windows.Forms.Padding(0);
            TableLayoutPanelMove.Name = "TableLayoutPanelMove";
            TableLayoutPanelMove.RowCount = 1;
            TableLayoutPanelMove.RowStyles.Add(new System.Windows.Forms.RowStyle());
            TableLayoutPanelMove.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            TableLayoutPanelMove.Size = new System.Drawing.Size(172, 29);
            TableLayoutPanelMove.TabIndex = 0;
            // 
            // buttonMoveUp
            // 
            buttonMoveUp.Anchor = System.Windows.Forms.AnchorStyles.None;
            buttonMoveUp.AutoSize = true;
            buttonMoveUp.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            buttonMoveUp.Location = new System.Drawing.Point(3, 3);
            buttonMoveUp.MaximumSize = new System.Drawing.Size(0, 21);
            buttonMoveUp.MinimumSize = new System.Drawing.Size(80, 23);
            buttonMoveUp.Name = "buttonMoveUp";
            buttonMoveUp.Size = new System.Drawing.Size(80, 23);
            buttonMoveUp.TabIndex = 16;
            buttonMoveUp.Text = "Move Up";
            buttonMoveUp.UseVisualStyleBackColor = true;
            buttonMoveUp.Click += buttonMoveUp_Click;
            // 
            // buttonMoveDown
            // 
            buttonMoveDown.Anchor = System.Windows.Forms.AnchorStyles.None;
            buttonMoveDown.AutoSize = true;
            buttonMoveDown.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            buttonMoveDown.Location = new System.Drawing.Point(89, 3);
            buttonMoveDown.MaximumSize = new System.Drawing.Size(0, 21);
            buttonMoveDown.MinimumSize = new System.Drawing.Size(80, 23);
            buttonMoveDown.Name = "buttonMoveDown";
            buttonMoveDown.Size = new System.Drawing.Size(80, 23);
            buttonMoveDown.TabIndex = 17;
            buttonMoveDown.Text = "Move Down";
            buttonMoveDown.UseVisualStyleBackColor = true;
            buttonMoveDown.Click += buttonMoveDown_Click;
            // 
            // dataGridViewTextBoxColumn1
            // 
            dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewTextBoxColumn1.DataPropertyName = "ParameterName";
            dataGridViewTextBoxColumn1.HeaderText = "Parameter Name";
            dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            dataGridViewTextBoxColumn1.ReadOnly = true;
            dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn2
            // 
            dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            dataGridViewTextBoxColumn2.DataPropertyName = "Prefix";
            dataGridViewTextBoxColumn2.HeaderText = "Prefix";
            dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            dataGridViewTextBoxColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn3
            // 
            dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            dataGridViewTextBoxColumn3.DataPropertyName = "Suffix";
            dataGridViewTextBoxColumn3.HeaderText = "Suffix";
            dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            dataGridViewTextBoxColumn3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn4
            // 
            dataGridViewTextBoxColumn4.DataPropertyName = "Parameter";
            dataGridViewTextBoxColumn4.HeaderText = "Parameter";
            dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            dataGridViewTextBoxColumn4.ReadOnly = true;
            dataGridViewTextBoxColumn4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            dataGridViewTextBoxColumn4.Visible = false;
            // 
            // groupBoxConfigurations
            // 
            tableLayoutPanelMain.SetColumnSpan(groupBoxConfigurations, 3);
            groupBoxConfigurations.Controls.Add(smConfigurationControl);
            groupBoxConfigurations.Location = new System.Drawing.Point(3, 3);
            groupBoxConfigurations.Name = "groupBoxConfigurations";
            groupBoxConfigurations.Size = new System.Drawing.Size(666, 54);
            groupBoxConfigurations.TabIndex = 27;
            groupBoxConfigurations.TabStop = false;
            groupBoxConfigurations.Text = "Configurations";
            // 
            // smConfigurationControl
            // 
            smConfigurationControl.AutoSize = true;
            smConfigurationControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            smConfigurationControl.Location = new System.Drawing.Point(7, 20);
            smConfigurationControl.Margin = new System.Windows.Forms.Padding(0);
            smConfigurationControl.Name = "smConfigurationControl";
            smConfigurationControl.Size = new System.Drawing.Size(524, 27);
            smConfigurationControl.TabIndex = 0;
            // 
            // FormNamingConfiguration
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(696, 280);
            Controls.Add(tableLayoutPanelMain);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Name = "FormNamingConfiguration";
            Text = "Type Naming Configuration";
            Load += FormNamingConfiguration_Load;
            tableLayoutPanelMain.ResumeLayout(false);
            tableLayoutPanelMain.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridViewMark).EndInit();
            TableLayoutPanelMove.ResumeLayout(false);
            TableLayoutPanelMove.PerformLayout();
            groupBoxConfigurations.ResumeLayout(false);
            groupBoxConfigurations.PerformLayout();
            ResumeLayout(false);
        }

        #endregion Windows Form Designer generated code

        internal System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        internal System.Windows.Forms.DataGridView dataGridViewMark;
        private System.Windows.Forms.DataGridViewTextBoxColumn DataGridViewTextBoxColumnParameterName;
        private System.Windows.Forms.DataGridViewTextBoxColumn DataGridViewTextBoxColumnPrefix;
        private System.Windows.Forms.DataGridViewTextBoxColumn DataGridViewTextBoxColumnSuffix;
        private System.Windows.Forms.DataGridViewTextBoxColumn DataGridViewTextBoxColumnParameter;
        internal System.Windows.Forms.ListBox listBoxParameters;
        internal System.Windows.Forms.Button buttonRemoveItem;
        internal System.Windows.Forms.Button buttonAddItem;
        internal System.Windows.Forms.Label LabelAvailableParameters;
        internal System.Windows.Forms.TableLayoutPanel TableLayoutPanelMove;
        internal System.Windows.Forms.Button buttonMoveUp;
        internal System.Windows.Forms.Button buttonMoveDown;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        internal System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        internal System.Windows.Forms.Button buttonOk;
        internal System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.GroupBox groupBoxConfigurations;
        private EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls.SMConfigurationControl smConfigurationControl;
    }
}
