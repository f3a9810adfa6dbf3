using System.Windows.Forms;
using Ac.Mui;

namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls
{
    /// <summary>
    /// Bar of stored configurations: the combo box to pick one and the buttons to save it, save it
    /// under a new name, rename or delete it. The form that holds the bar handles the buttons.
    /// </summary>
    public class SMConfigurationControl : UserControl
    {
        public ComboBox comboBoxConfigurations;
        public Button buttonSaveAs;
        public Button buttonSave;
        public Button buttonRename;
        public Button buttonDelete;

        public SMConfigurationControl()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            comboBoxConfigurations = new ComboBox { Name = "comboBoxConfigurations", DropDownStyle = ComboBoxStyle.DropDownList, Width = 200, Anchor = AnchorStyles.Left };
            buttonSaveAs = CreateButton("buttonSaveAs", "globalCaptionSaveAs");
            buttonSave = CreateButton("buttonSave", "globalCaptionSave");
            buttonRename = CreateButton("buttonRename", "globalCaptionRename");
            buttonDelete = CreateButton("buttonDelete", "globalCaptionDelete");

            var layout = new FlowLayoutPanel { Name = "flowLayoutPanel", AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false, Dock = DockStyle.Fill, Margin = new Padding(0) };
            layout.Controls.AddRange(new Control[] { comboBoxConfigurations, buttonSaveAs, buttonSave, buttonRename, buttonDelete });
            Name = "SMConfigurationControl";
            AutoSize = true;
            Controls.Add(layout);
        }

        private static Button CreateButton(string name, string mlCode)
        {
            return new Button { Name = name, Text = Localization.GetString(mlCode), AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
        }
    }
}
