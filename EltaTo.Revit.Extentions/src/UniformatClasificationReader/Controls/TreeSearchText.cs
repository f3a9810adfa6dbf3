using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EltaTo.Revit.Extentions.Common.Controls;

namespace EltaTo.Revit.Extentions.UniformatClasificationReader.Controls
{
    /// <summary>
    /// Search box over a browser's classification tree: the chosen column names the level of the
    /// tree searched, the text offers that level's node names, and the first node of that level
    /// whose name holds the text is selected, which fills the browser's grid.
    /// </summary>
    public class TreeSearchText : UserControl
    {
        public BidBrowserModify2 BidBrowser;

        /// <summary>
        /// Data column name and the tree level searched when that column is chosen.
        /// </summary>
        public Dictionary<string, Definition> Categories = new Dictionary<string, Definition>();

        /// <summary>
        /// Names of the tree's nodes by their level.
        /// </summary>
        public Dictionary<Definition, List<string>> DefinitionNodes = new Dictionary<Definition, List<string>>();

        /// <summary>
        /// The tree searched; its nodes carry their level in Tag.
        /// </summary>
        public TreeView TreeView;

        public ComboBox comboBoxCategory;
        public TextBox textBoxSearch;
        private TableLayoutPanel tableLayoutPanel;

        public TreeSearchText()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the column choice from Categories, first column chosen.
        /// </summary>
        public void InitializeControl()
        {
            comboBoxCategory.Items.Clear();
            foreach (string column in Categories.Keys)
            {
                comboBoxCategory.Items.Add(column);
            }
            if (comboBoxCategory.Items.Count > 0)
            {
                comboBoxCategory.SelectedIndex = 0;
            }
        }

        private void comboBoxCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            textBoxSearch.AutoCompleteCustomSource.Clear();
            if (SelectedDefinition(out Definition definition) && DefinitionNodes != null && DefinitionNodes.ContainsKey(definition))
            {
                textBoxSearch.AutoCompleteCustomSource.AddRange(DefinitionNodes[definition].ToArray());
            }
            SearchNode();
        }

        private void textBoxSearch_TextChanged(object sender, EventArgs e)
        {
            SearchNode();
        }

        private bool SelectedDefinition(out Definition definition)
        {
            definition = Definition.CLASS;
            string column = comboBoxCategory.SelectedItem as string;
            return column != null && Categories != null && Categories.TryGetValue(column, out definition);
        }

        /// <summary>
        /// Selects the first node, in tree order, of the chosen level whose name holds the text,
        /// case aside; an empty text or no match leaves the selection as it is.
        /// </summary>
        private void SearchNode()
        {
            string text = textBoxSearch.Text.Trim();
            if (TreeView == null || string.IsNullOrEmpty(text) || !SelectedDefinition(out Definition definition))
            {
                return;
            }
            TreeNode found = FindNode(TreeView.Nodes, definition, text);
            if (found != null)
            {
                TreeView.SelectedNode = found;
                found.EnsureVisible();
            }
        }

        private static TreeNode FindNode(TreeNodeCollection nodes, Definition definition, string text)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Tag is Definition nodeDefinition && nodeDefinition == definition
                    && node.Text.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return node;
                }
                TreeNode found = FindNode(node.Nodes, definition, text);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private void InitializeComponent()
        {
            tableLayoutPanel = new TableLayoutPanel { Name = "tableLayoutPanel", Dock = DockStyle.Fill, AutoSize = true, ColumnCount = 2, RowCount = 1 };
            comboBoxCategory = new ComboBox { Name = "comboBoxCategory", DropDownStyle = ComboBoxStyle.DropDownList, Width = 180 };
            textBoxSearch = new TextBox
            {
                Name = "textBoxSearch",
                Width = 240,
                AutoCompleteMode = AutoCompleteMode.SuggestAppend,
                AutoCompleteSource = AutoCompleteSource.CustomSource
            };
            tableLayoutPanel.Controls.Add(comboBoxCategory, 0, 0);
            tableLayoutPanel.Controls.Add(textBoxSearch, 1, 0);
            Controls.Add(tableLayoutPanel);
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Name = "TreeSearchText";

            comboBoxCategory.SelectedIndexChanged += comboBoxCategory_SelectedIndexChanged;
            textBoxSearch.TextChanged += textBoxSearch_TextChanged;
        }
    }
}
