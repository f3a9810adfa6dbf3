using Ac.Mui;

namespace EltaTo.Revit.Extentions.Common.Controls
{
    partial class FamilySearchControl1
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.comboBoxSearchType = new System.Windows.Forms.ComboBox();
            this.comboBoxFilterTerm = new System.Windows.Forms.ComboBox();
            this.textBoxSearch = new System.Windows.Forms.TextBox();
            this.buttonFilter = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxFilterBy = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBoxFilterBy.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBoxSearchType
            // 
            this.comboBoxSearchType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSearchType.FormattingEnabled = true;
            this.comboBoxSearchType.Location = new System.Drawing.Point(3, 3);
            this.comboBoxSearchType.Name = "comboBoxSearchType";
            this.comboBoxSearchType.Size = new System.Drawing.Size(200, 21);
            this.comboBoxSearchType.TabIndex = 19;
            // 
            // comboBoxFilterTerm
            // 
            this.comboBoxFilterTerm.DropDownHeight = 170;
            this.comboBoxFilterTerm.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFilterTerm.FormattingEnabled = true;
            this.comboBoxFilterTerm.IntegralHeight = false;
            this.comboBoxFilterTerm.Location = new System.Drawing.Point(3, 30);
            this.comboBoxFilterTerm.Name = "comboBoxFilterTerm";
            this.comboBoxFilterTerm.Size = new System.Drawing.Size(200, 21);
            this.comboBoxFilterTerm.TabIndex = 20;
            // 
            // textBoxSearch
            // 
            this.textBoxSearch.Location = new System.Drawing.Point(3, 57);
            this.textBoxSearch.Name = "textBoxSearch";
            this.textBoxSearch.Size = new System.Drawing.Size(200, 20);
            this.textBoxSearch.TabIndex = 21;
            // 
            // buttonFilter
            // 
            this.buttonFilter.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.buttonFilter.AutoSize = true;
            this.buttonFilter.Location = new System.Drawing.Point(128, 83);
            this.buttonFilter.MinimumSize = new System.Drawing.Size(75, 23);
            this.buttonFilter.Name = "buttonFilter";
            this.buttonFilter.Size = new System.Drawing.Size(75, 23);
            this.buttonFilter.TabIndex = 25;
            this.buttonFilter.Text = "Filter";
            this.buttonFilter.UseVisualStyleBackColor = true;
            this.buttonFilter.Click += new System.EventHandler(this.buttonSearch_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.buttonFilter, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxFilterTerm, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.textBoxSearch, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxSearchType, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 16);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(206, 109);
            this.tableLayoutPanel1.TabIndex = 26;
            // 
            // groupBoxFilterBy
            // 
            this.groupBoxFilterBy.AutoSize = true;
            this.groupBoxFilterBy.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupBoxFilterBy.Controls.Add(this.tableLayoutPanel1);
            this.groupBoxFilterBy.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxFilterBy.Location = new System.Drawing.Point(0, 0);
            this.groupBoxFilterBy.Name = "groupBoxFilterBy";
            this.groupBoxFilterBy.Size = new System.Drawing.Size(212, 128);
            this.groupBoxFilterBy.TabIndex = 27;
            this.groupBoxFilterBy.TabStop = false;
            this.groupBoxFilterBy.Text = Localization.GetString("groupBoxFilterBy", "Filter by :");
            // 
            // FamilySearchControl1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.groupBoxFilterBy);
            this.Name = "FamilySearchControl1";
            this.Size = new System.Drawing.Size(212, 128);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.groupBoxFilterBy.ResumeLayout(false);
            this.groupBoxFilterBy.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button buttonFilter;
        private System.Windows.Forms.ComboBox comboBoxSearchType;
        private System.Windows.Forms.TextBox textBoxSearch;
        private System.Windows.Forms.ComboBox comboBoxFilterTerm;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.GroupBox groupBoxFilterBy;
    }
}
