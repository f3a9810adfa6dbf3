/*
 * User control that shows a chosen file's path in a read-only, disabled text box, along with the
 * file's last-write date, plus a button to pick another file. Clicking the button either hands
 * control to SelectNewFileExternalEvent subscribers or opens a browse dialog using Filter. The
 * path is updated only if the chosen file exists, and then AfterSelect is raised. SetInitialPath
 * and the dialog both go through SetFilePathAndDate, which ignores paths that do not exist.
 */
using Ac.Mui;

using EltaTo.Utilities;
using EltaTo.Utilities.FileUtils;
using EltaTo.Revit.Extentions.Utilities;

using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace EltaTo.Revit.Extentions.Common.Forms
{

    public class UCSelectedFile : UserControl
    {

        private IContainer components;

        public event EventHandler AfterSelect;

        public event EventHandler SelectNewFileExternalEvent;

        /// <summary>
        /// Trimmed text of the box; it stays empty until an existing file has been set.
        /// </summary>
        public string SelectedPath => textBoxFilePath.Text.Trim();

        /// <summary>
        /// Pairs of description and pattern separated by "|", in the standard file dialog filter
        /// format.
        /// </summary>
        public string Filter = "HTML|*.html|HTM|*.htm|All Files|*";
        private TableLayoutPanel tableLayoutPanelControls;
        private Label labelDateValue;
        public Label labelFile;
        public Label labelDate;
        public TextBox textBoxFilePath;
        public Button buttonSelectNewFile;

        public UCSelectedFile()
        {
            InitializeComponent();

            // Control texts are localized only at run time, not in the designer.
            if (!DesignMode)
            {
                Localization.SetControlsText(this);
            }
        }

        public void buttonSelectNewFile_Click(object sender,EventArgs e)
        {
            // When anyone subscribes, the built-in dialog is skipped entirely. The subscriber must
            // then set the path itself, for example through SetInitialPath, and AfterSelect is not
            // raised.
            if(SelectNewFileExternalEvent != null)
            {
                SelectNewFileExternalEvent(sender, e);
                return;
            }

            var filePath = BrowseUtilities.BrowseForFilePath(textBoxFilePath.Text.Trim(), Filter, false, true, "");

            // If the returned path does not name an existing file, the shown path and date stay as
            // they were and AfterSelect is not raised.
            if(InputOutputUtilities.FileExists(filePath))
            {
                SetFilePathAndDate(filePath);

                if (AfterSelect != null)
                {
                    AfterSelect(sender, e);
                }
            }
        }

        /// <summary>
        /// Exceptions are swallowed, and a path that does not exist leaves the previous path and
        /// date unchanged.
        /// </summary>
        public void SetInitialPath(string path)
        {
            try
            {
                // Try simply set it

                SetFilePathAndDate(path);
            }
            catch 
            { 
            }
        }

        private void SetFilePathAndDate(string path)
        {
            if (InputOutputUtilities.FileExists(path))
            {
                textBoxFilePath.Text = path;
                // The date is shown as the year, the full month name and the day without padding.
                labelDateValue.Text = FileInfoUtils.GetFileLastWriteTime(path, "yyyy MMMM d");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanelControls = new System.Windows.Forms.TableLayoutPanel();
            this.labelFile = new System.Windows.Forms.Label();
            this.labelDate = new System.Windows.Forms.Label();
            this.labelDateValue = new System.Windows.Forms.Label();
            this.textBoxFilePath = new System.Windows.Forms.TextBox();
            this.buttonSelectNewFile = new System.Windows.Forms.Button();
            this.tableLayoutPanelControls.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelControls
            // 
            this.tableLayoutPanelControls.AutoSize = true;
            this.tableLayoutPanelControls.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelControls.ColumnCount = 4;
            this.tableLayoutPanelControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelControls.Controls.Add(this.labelFile, 0, 0);
            this.tableLayoutPanelControls.Controls.Add(this.labelDate, 0, 1);
            this.tableLayoutPanelControls.Controls.Add(this.labelDateValue, 1, 1);
            this.tableLayoutPanelControls.Controls.Add(this.textBoxFilePath, 2, 0);
            this.tableLayoutPanelControls.Controls.Add(this.buttonSelectNewFile, 3, 0);
            this.tableLayoutPanelControls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelControls.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelControls.Name = "tableLayoutPanelControls";
            this.tableLayoutPanelControls.RowCount = 2;
            this.tableLayoutPanelControls.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelControls.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelControls.Size = new System.Drawing.Size(638, 48);
            this.tableLayoutPanelControls.TabIndex = 0;
            // 
            // labelFile
            // 
            this.labelFile.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelFile.AutoSize = true;
            this.tableLayoutPanelControls.SetColumnSpan(this.labelFile, 2);
            this.labelFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelFile.Location = new System.Drawing.Point(3, 8);
            this.labelFile.Name = "labelFile";
            this.labelFile.Size = new System.Drawing.Size(210, 13);
            this.labelFile.TabIndex = 0;
            this.labelFile.Text = "Interference Check Project Report :";
            this.labelFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelDate
            // 
            this.labelDate.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelDate.AutoSize = true;
            this.labelDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDate.Location = new System.Drawing.Point(3, 32);
            this.labelDate.Name = "labelDate";
            this.labelDate.Size = new System.Drawing.Size(59, 13);
            this.labelDate.TabIndex = 0;
            this.labelDate.Text = "Created :";
            // 
            // labelDateValue
            // 
            this.labelDateValue.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelDateValue.AutoSize = true;
            this.labelDateValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDateValue.Location = new System.Drawing.Point(68, 32);
            this.labelDateValue.Name = "labelDateValue";
            this.labelDateValue.Size = new System.Drawing.Size(0, 13);
            this.labelDateValue.TabIndex = 0;
            // 
            // textBoxFilePath
            // 
            this.textBoxFilePath.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxFilePath.Enabled = false;
            this.textBoxFilePath.Location = new System.Drawing.Point(219, 5);
            this.textBoxFilePath.Margin = new System.Windows.Forms.Padding(3, 4, 3, 3);
            this.textBoxFilePath.Name = "textBoxFilePath";
            this.textBoxFilePath.ReadOnly = true;
            this.textBoxFilePath.Size = new System.Drawing.Size(319, 20);
            this.textBoxFilePath.TabIndex = 1;
            // 
            // buttonSelectNewFile
            // 
            this.buttonSelectNewFile.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonSelectNewFile.AutoSize = true;
            this.buttonSelectNewFile.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonSelectNewFile.Location = new System.Drawing.Point(544, 3);
            this.buttonSelectNewFile.MinimumSize = new System.Drawing.Size(80, 23);
            this.buttonSelectNewFile.Name = "buttonSelectNewFile";
            this.buttonSelectNewFile.Size = new System.Drawing.Size(91, 23);
            this.buttonSelectNewFile.TabIndex = 2;
            this.buttonSelectNewFile.Text = "Select New File";
            this.buttonSelectNewFile.UseVisualStyleBackColor = true;
            this.buttonSelectNewFile.Click += new System.EventHandler(this.buttonSelectNewFile_Click);
            // 
            // UCSelectedFile
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanelControls);
            this.Name = "UCSelectedFile";
            this.Size = new System.Drawing.Size(638, 48);
            this.tableLayoutPanelControls.ResumeLayout(false);
            this.tableLayoutPanelControls.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }

}
