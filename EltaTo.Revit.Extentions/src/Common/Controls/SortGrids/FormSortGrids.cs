using System;
using System.Data;
using System.Windows.Forms;

using Ac.Mui;

using EltaTo.Utilities.AppDomainUtils;

namespace EltaTo.Revit.Extentions.Common.Controls.SortGrids
{
    /// <summary>
    /// Shows the grids with their names and lets the user give them new names: typed into the
    /// table, or numbered from a start mark in the order of the chosen direction group (A all, H
    /// horizontal by Y, V vertical by X, D diagonal, C arcs). OK asks for the renaming (MarkNeed)
    /// and keeps the chosen group, its start mark and the automatic sorting choice in the settings
    /// file that the automatic sort reads.
    /// </summary>
    public class FormSortGrids : Form
    {
        public const string XmlFileName = "SortGridsSettings.xml";

        private static readonly string[] ConfigurationCodes = { "A", "H", "V", "D", "C" };

        public DataTable dtGridData;
        public bool MarkNeed;
        public bool triggerEnabled;
        public CheckBox checkBoxAutoSortGrids;

        private SortGridsXmlObject _settings;

        public FormSortGrids(DataSet dsData)
        {
            InitializeComponent();

            if (!DesignMode)
            {
                Localization.SetControlsText(this);
            }

            dtGridData = dsData.Tables["dtGridData"];
            dataGridViewGrids.DataSource = dtGridData.DefaultView;

            _settings = LoadSettings();
            checkBoxAutoSortGrids.Checked = _settings.automaticallySortGrids;
            comboBoxConfiguration.Items.AddRange(ConfigurationCodes);
            comboBoxConfiguration.SelectedItem = Array.IndexOf(ConfigurationCodes, _settings.previouslySelectedSettings) >= 0
                ? _settings.previouslySelectedSettings
                : "A";
        }

        public bool HideTriger { get; set; }

        public string Caption
        {
            get { return Text; }
            set { Text = value; }
        }

        private string SelectedCode => comboBoxConfiguration.SelectedItem as string ?? "A";

        private SortGridsSettings SelectedSettings
        {
            get
            {
                if (!_settings.settings.ContainsKey(SelectedCode))
                {
                    _settings.Add(SelectedCode, new SortGridsSettings(SelectedCode, "1", false, false, true));
                }
                return _settings.settings[SelectedCode];
            }
        }

        /// <summary>
        /// Shows only the grids of the chosen group, in the order the group is numbered in.
        /// </summary>
        private void comboBoxConfiguration_SelectedIndexChanged(object sender, EventArgs e)
        {
            var settings = SelectedSettings;
            textBoxStartMark.Text = settings.startMarkValue;

            string filter = "";
            string sort = "X0";
            switch (SelectedCode)
            {
                case "H":
                    filter = "Orientation='Horizontal'";
                    sort = "Y0";
                    break;
                case "V":
                    filter = "Orientation='Vertical'";
                    break;
                case "D":
                    filter = "Orientation='Diagonal'";
                    break;
                case "C":
                    filter = "CurveType='Arc'";
                    break;
            }

            if (filter != "")
            {
                if (settings.showDiagonal && SelectedCode != "D")
                    filter = filter + " OR Orientation='Diagonal'";
                if (settings.showArc && SelectedCode != "C")
                    filter = filter + " OR CurveType='Arc'";
            }

            dtGridData.DefaultView.RowFilter = filter;
            dtGridData.DefaultView.Sort = sort;
        }

        /// <summary>
        /// Numbers the shown grids from the start mark: the mark's last run of digits or letters
        /// counts up, what stands before it is kept as prefix and what follows a punctuation sign as
        /// postfix (A1 gives A2, A3...; 1.B gives 2.B...; Z gives AA).
        /// </summary>
        private void buttonMark_Click(object sender, EventArgs e)
        {
            string startMarkValue = textBoxStartMark.Text.Trim();
            if (startMarkValue == "")
                return;

            int prefixIndex = -1;
            string postfix = "";
            AutoSortGrids.GetMarkAlgorithm(startMarkValue, ref prefixIndex, ref postfix);
            // A mark with more than one change between digits and letters cannot be numbered.
            if (prefixIndex == -2)
                return;

            string prefix = "";
            string text = startMarkValue;
            if (prefixIndex > 0)
            {
                prefix = startMarkValue.Substring(0, prefixIndex);
                text = startMarkValue.Substring(prefixIndex);
            }
            if (!string.IsNullOrEmpty(postfix))
            {
                text = text.Substring(0, text.IndexOf(postfix));
            }

            AlphabetInfo alphabetInfo = AlphabetInfo.GetAlphabetInfoFromCharacter(text);
            bool isUppercase = text != text.ToLower();
            bool isNumberMark = int.TryParse(text, out int number);
            if (!isNumberMark)
            {
                number = isUppercase
                    ? MyFunc.LetterToNumber(text.ToUpper(), alphabetInfo)
                    : MyFunc.LetterToNumberLower(text.ToLower(), alphabetInfo);
            }

            foreach (DataRowView row in dtGridData.DefaultView)
            {
                string mark = isNumberMark
                    ? number.ToString()
                    : isUppercase ? MyFunc.NumberToLetter(number, alphabetInfo) : MyFunc.NumberToLetterLower(number, alphabetInfo);
                row["NewName"] = prefix + mark + postfix;
                number++;
            }

            SelectedSettings.startMarkValue = startMarkValue;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            dataGridViewGrids.EndEdit();
            MarkNeed = true;
            triggerEnabled = checkBoxAutoSortGrids.Checked;

            if (!HideTriger)
            {
                _settings.automaticallySortGrids = triggerEnabled;
            }
            _settings.previouslySelectedSettings = SelectedCode;
            SaveSettings(_settings);

            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            MarkNeed = false;
            DialogResult = DialogResult.Cancel;
            Close();
        }

        #region Settings

        private static void GetSettingsFolders(out string product, out string subProduct)
        {
            product = ConfigAppDomain.GetValue("ApplicationData_ProductG51", Properties.Resources.ApplicationData_ProductG51);
            var subProductVariables = ConfigAppDomain.GetValue("ApplicationData_SubProductG51", Properties.Resources.ApplicationData_SubProductG51);
            subProduct = subProductVariables;

            // Settings written by earlier versions stand under the automatic sort's own keys.
            if (string.IsNullOrEmpty(subProductVariables))
            {
                var productVariables = product;
                product = ConfigAppDomain.GetValue("AutoSortGrids_ApplicationData_ProductG51", productVariables);
                subProduct = ConfigAppDomain.GetValue("AutoSortGrids_ApplicationData_SubProductG51", subProductVariables);
            }
        }

        /// <summary>
        /// The stored settings, read as the automatic sort reads them (defaults written when none are stored).
        /// </summary>
        private static SortGridsXmlObject LoadSettings()
        {
            return AutoSortGrids.DeserializeSettings();
        }

        private static void SaveSettings(SortGridsXmlObject settings)
        {
            GetSettingsFolders(out string product, out string subProduct);
            ApplicationData.SerializeXml(settings, XmlFileName, product, subProduct);
        }

        #endregion

        #region Windows Form Designer generated code

        private TableLayoutPanel tableLayoutPanelMain;
        private FlowLayoutPanel flowLayoutPanelMark;
        private FlowLayoutPanel flowLayoutPanelButtons;
        private Label labelConfiguration;
        private ComboBox comboBoxConfiguration;
        private Label labelStartMark;
        private TextBox textBoxStartMark;
        private Button buttonMark;
        private DataGridView dataGridViewGrids;
        private Button buttonOK;
        private Button buttonCancel;

        private void InitializeComponent()
        {
            this.tableLayoutPanelMain = new TableLayoutPanel();
            this.flowLayoutPanelMark = new FlowLayoutPanel();
            this.flowLayoutPanelButtons = new FlowLayoutPanel();
            this.labelConfiguration = new Label();
            this.comboBoxConfiguration = new ComboBox();
            this.labelStartMark = new Label();
            this.textBoxStartMark = new TextBox();
            this.buttonMark = new Button();
            this.dataGridViewGrids = new DataGridView();
            this.checkBoxAutoSortGrids = new CheckBox();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.tableLayoutPanelMain.SuspendLayout();
            this.flowLayoutPanelMark.SuspendLayout();
            this.flowLayoutPanelButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewGrids)).BeginInit();
            this.SuspendLayout();
            //
            // tableLayoutPanelMain
            //
            this.tableLayoutPanelMain.ColumnCount = 1;
            this.tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanelMark, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.dataGridViewGrids, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.checkBoxAutoSortGrids, 0, 2);
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanelButtons, 0, 3);
            this.tableLayoutPanelMain.Dock = DockStyle.Fill;
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 4;
            this.tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            //
            // flowLayoutPanelMark
            //
            this.flowLayoutPanelMark.AutoSize = true;
            this.flowLayoutPanelMark.Controls.Add(this.labelConfiguration);
            this.flowLayoutPanelMark.Controls.Add(this.comboBoxConfiguration);
            this.flowLayoutPanelMark.Controls.Add(this.labelStartMark);
            this.flowLayoutPanelMark.Controls.Add(this.textBoxStartMark);
            this.flowLayoutPanelMark.Controls.Add(this.buttonMark);
            this.flowLayoutPanelMark.Dock = DockStyle.Fill;
            this.flowLayoutPanelMark.Name = "flowLayoutPanelMark";
            //
            // labelConfiguration
            //
            this.labelConfiguration.AutoSize = true;
            this.labelConfiguration.Name = "labelConfiguration";
            this.labelConfiguration.Text = "Grids";
            //
            // comboBoxConfiguration
            //
            this.comboBoxConfiguration.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxConfiguration.Name = "comboBoxConfiguration";
            this.comboBoxConfiguration.SelectedIndexChanged += new EventHandler(this.comboBoxConfiguration_SelectedIndexChanged);
            //
            // labelStartMark
            //
            this.labelStartMark.AutoSize = true;
            this.labelStartMark.Name = "labelStartMark";
            this.labelStartMark.Text = "Start mark";
            //
            // textBoxStartMark
            //
            this.textBoxStartMark.Name = "textBoxStartMark";
            //
            // buttonMark
            //
            this.buttonMark.Name = "buttonMark";
            this.buttonMark.Text = "Mark";
            this.buttonMark.Click += new EventHandler(this.buttonMark_Click);
            //
            // dataGridViewGrids
            //
            this.dataGridViewGrids.AllowUserToAddRows = false;
            this.dataGridViewGrids.AllowUserToDeleteRows = false;
            this.dataGridViewGrids.Dock = DockStyle.Fill;
            this.dataGridViewGrids.Name = "dataGridViewGrids";
            //
            // checkBoxAutoSortGrids
            //
            this.checkBoxAutoSortGrids.AutoSize = true;
            this.checkBoxAutoSortGrids.Name = "checkBoxAutoSortGrids";
            this.checkBoxAutoSortGrids.Text = "Sort grids automatically";
            //
            // flowLayoutPanelButtons
            //
            this.flowLayoutPanelButtons.AutoSize = true;
            this.flowLayoutPanelButtons.Controls.Add(this.buttonCancel);
            this.flowLayoutPanelButtons.Controls.Add(this.buttonOK);
            this.flowLayoutPanelButtons.Dock = DockStyle.Fill;
            this.flowLayoutPanelButtons.FlowDirection = FlowDirection.RightToLeft;
            this.flowLayoutPanelButtons.Name = "flowLayoutPanelButtons";
            //
            // buttonOK
            //
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            //
            // buttonCancel
            //
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            //
            // FormSortGrids
            //
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(560, 480);
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Name = "FormSortGrids";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Sort Grids";
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            this.flowLayoutPanelMark.ResumeLayout(false);
            this.flowLayoutPanelMark.PerformLayout();
            this.flowLayoutPanelButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewGrids)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
