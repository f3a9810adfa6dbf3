/*
 * Dialog that loads an OmniClass classification text file through UniformatEntry.ReadOmniClassFile
 * and shows its entries in a tree. The user can narrow the entries by Revit category and by search
 * text, then confirm a selection. The window is its own DataContext, and its bound properties
 * raise PropertyChanged so the view refreshes. On load it looks for the taxonomy file in the Revit
 * version's application data folder, and a menu command can read another file instead. Each read
 * replaces _omniClassListAll, rebuilds the category list and selects a category; the selection
 * handler and the search command both filter from that full list into OmniClassList.
 */
using Ac.Mui;
using Localization = Ac.Mui.Localization;
using EltaTo.Revit.Extentions.UniformatClasificationReader.KeyNote;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.TreeListViewControl;
using EltaTo.Utilities;
using EltaTo.Utilities.Extensions;
using EltaTo.Wpf.Extensions.Base;
using EltaTo.Wpf.Preload;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Application = Autodesk.Revit.ApplicationServices.Application;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBox = System.Windows.Forms.MessageBox;

namespace EltaTo.Revit.Extentions.UniformatClasificationReader.WPF
{
    /// <summary>
    ///     Interaction logic for OmniClassTreeWindow.xaml
    /// </summary>
    public partial class OmniClassTreeWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Supplies the application version for the default file path and is passed to the file
        /// reader.
        /// </summary>
        private Document _doc;
        /// <summary>
        /// Category name to preselect after a read, matched against NameAndCategory.Name.
        /// </summary>
        private string _initialCategory = "";

        /// <summary>
        /// Every entry from the last successful read; every filter starts from this list, never
        /// from the displayed one.
        /// </summary>
        private List<UniformatEntry> _omniClassListAll;
        /// <summary>
        /// The subset currently shown in the tree.
        /// </summary>
        private List<UniformatEntry> _omniClassList;
        private List<NameAndCategory> _categoriesFromFile;
        private bool _propertyIsSelected;
        private System.Windows.Input.ICommand m_textChangedCommand;

        public List<UniformatEntry> OmniClassList
        {
            get { return _omniClassList; }
            set
            {
                _omniClassList = value;
                OnPropertyChanged(nameof(OmniClassList));
            }
        }

        public List<NameAndCategory> CategoriesFromFile
        {
            get => _categoriesFromFile;
            set
            {
                _categoriesFromFile = value;
                OnPropertyChanged(nameof(CategoriesFromFile));
            }
        }

        /// <summary>
        /// True only while the selected tree item is a UniformatEntry.
        /// </summary>
        public bool PropertyIsSelected
        {
            get { return _propertyIsSelected; }
            set
            {
                _propertyIsSelected = value;
                OnPropertyChanged(nameof(PropertyIsSelected));
            }
        }

        /// <summary>
        /// Created on first access and cached; it forwards its parameter to TextChanged_Executed.
        /// The setter can replace it.
        /// </summary>
        public System.Windows.Input.ICommand TextChangedCommand
        {
            get
            {
                if (m_textChangedCommand == null)
                {
                    m_textChangedCommand = new RelayCommandWithRS(
                        delegate (object param) { TextChanged_Executed(param); });
                }

                return m_textChangedCommand;
            }

            set => m_textChangedCommand = value;
        }

        #region Implement INotify

        /// <summary>
        ///     Occurs when a property value changes.
        /// </summary>
#pragma warning disable 67
        public event PropertyChangedEventHandler PropertyChanged;
#pragma warning restore 67

        /// <summary>
        ///     Raises the <see cref="PropertyChanged" /> event.
        /// </summary>
        /// <param name="name">The name.</param>
        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        #endregion

        /// <summary>
        ///     value of selected item of treeListViewProperties
        /// </summary>
        public UniformatEntry SelectedPropertyValue
        {
            // Null when nothing is selected or when the selected item is not a UniformatEntry.
            get
            {
                UniformatEntry ret = null;
                if (treeListViewProperties.SelectedItem != null)
                {
                    ret = treeListViewProperties.SelectedItem as UniformatEntry;
                }

                return ret;
            }
        }

        public OmniClassTreeWindow(Document doc, string categoryName)
        {
            // Both calls run before InitializeComponent, so what they set up is in place when the
            // XAML loads; the TreeListViewItem instance itself is discarded.
            Preloader.Load();

            new TreeListViewItem();

            _doc = doc;
            _initialCategory = categoryName;
            InitializeComponent();

            DataContext = this;
        }

        private void treeListViewProperties_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (treeListViewProperties.SelectedItem != null &&
                treeListViewProperties.SelectedItem is UniformatEntry)
            {
                PropertyIsSelected = true;
            }
            else
            {
                PropertyIsSelected = false;
            }
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            // The value set here is what ShowDialog returns; OK and Cancel differ only in this
            // flag.
            DialogResult = false;
            Close();
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Resolves to the roaming application data folder plus
                // Autodesk\Revit\<VersionName>\OmniClassTaxonomy.txt. If the file is missing, only
                // a message naming the path appears, and the tree stays empty until a file is
                // opened from the menu.
                var omniFileName = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                omniFileName = Path.Combine(omniFileName, "Autodesk", "Revit", _doc.Application.VersionName,
                    "OmniClassTaxonomy.txt");

                if (File.Exists(omniFileName))
                {
                    ReadOmniClassFile(omniFileName);
                }
                else
                {
                    MessageBoxUtilities.ShowMessage1(
                        string.Format(Localization.GetString("messageOmniClassFileNotFoundPleaseSelect"), omniFileName),
                        MessageBoxIcon.Information, true, false);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        ///     Execution of the text search
        /// </summary>
        /// <param name="parameter">object[]{ TextBox }</param>
        private void TextChanged_Executed(object parameter)
        {
            try
            {
                // Search does nothing until a file has been read. It searches the selected
                // category's entries; a blank or whitespace string restores that list.
                if (CollectionUtils.IsNullOrEmptyIList(_omniClassListAll) == false)
                {
                    // A null or non-array parameter makes this line throw; the catch below
                    // swallows it, so the search silently does nothing.
                    var tb = (parameter as object[])[0] as TextBox;
                    if (tb != null)
                    {
                        var searchString = tb.Text;
                        var source = _omniClassListAll;
                        var selCategory = comboBoxCategories.SelectedItem as NameAndCategory;
                        // The all-categories entry has a null Cat, so it skips this filter and
                        // searches every entry.
                        if (selCategory != null && selCategory.Cat != null)
                        {
                            source = UniformatEntry.FilterNodesByCategory(_omniClassListAll, selCategory.Cat.Id.IntOrLong());
                        }

                        if (string.IsNullOrWhiteSpace(searchString))
                        {
                            OmniClassList = source;
                        }
                        else
                        {
                            searchString = searchString.ToLower();
                            OmniClassList = UniformatEntry.FilterNodesByString(source, searchString);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        private void menuItemOpenFile_Click(object sender, RoutedEventArgs e)
        {
            // Uses the WinForms dialog with .txt as the default filter. Cancelling, or picking a
            // file that no longer exists, leaves the current data untouched.
            var openFileDialog = new OpenFileDialog
                { Filter = @"txt files (*.txt)|*.txt|All files (*.*)|*.*", FilterIndex = 1, RestoreDirectory = true };
            openFileDialog.Multiselect = false;

            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var fileName = openFileDialog.FileName;
                if (string.IsNullOrEmpty(fileName) == false)
                {
                    if (File.Exists(fileName))
                    {
                        ReadOmniClassFile(fileName);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the data only when the reader returns entries. An empty read keeps the previous
        /// list, categories and title, and the starting categories list is replaced by the out
        /// value.
        /// </summary>
        private void ReadOmniClassFile(string omniFile)
        {
            var categories = new List<Category>();
            var omniClassFromFile = UniformatEntry.ReadOmniClassFile(_doc, omniFile, out categories);
            if (CollectionUtils.IsNullOrEmptyIList(omniClassFromFile) == false)
            {
                var categoriesFromFile = new List<NameAndCategory>();
                // The first entry has a localized name and a null Cat, which FilterByCategory
                // treats as "show everything".
                categoriesFromFile.Add(new NameAndCategory() { Name = Localization.GetString("labelAllCategories") });

                if (CollectionUtils.IsNullOrEmptyIList(categories) == false)
                {
                    // The rest are the categories the reader reported, sorted by name.
                    categories = categories.OrderBy(x => x.Name).ToList();

                    categories.ForEach(x => { categoriesFromFile.Add(new NameAndCategory() { Cat = x }); });
                }

                CategoriesFromFile = categoriesFromFile;
                // Both fields must be set before SelectedItem changes below, because that change
                // raises SelectionChanged and FilterByCategory reads them.
                _omniClassListAll = omniClassFromFile;

                // The initial category is used only if an entry has exactly that Name; otherwise
                // the all-categories entry at index 0 is chosen.
                if (string.IsNullOrWhiteSpace(_initialCategory) == false &&
                    categoriesFromFile.Any(x => x.Name == _initialCategory))
                {
                    comboBoxCategories.SelectedItem = categoriesFromFile.Find(x => x.Name == _initialCategory);
                }
                else
                {
                    comboBoxCategories.SelectedItem = categoriesFromFile[0];
                }

                Title = Localization.GetString("FormOmniClassTable") + @" - " + omniFile;
            }
        }

        private void comboBoxCategories_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            FilterByCategory();
        }

        /// <summary>
        /// Ignores the search box, so changing category shows the whole category until the search
        /// command runs again.
        /// </summary>
        private void FilterByCategory()
        {
            if (CollectionUtils.IsNullOrEmptyIList(_categoriesFromFile) == false &&
                comboBoxCategories.SelectedItem != null)
            {
                var sel = comboBoxCategories.SelectedItem as NameAndCategory;
                if (sel.Cat == null)
                {
                    // Shows a new list that holds the same entries, rather than the stored list
                    // itself.
                    OmniClassList = _omniClassListAll.Select(x => x).ToList();
                    return;
                }

                // Keeps the entries for the selected category, identified by its element id as a
                // number via IntOrLong.
                OmniClassList = UniformatEntry.FilterNodesByCategory(_omniClassListAll, sel.Cat.Id.IntOrLong());
            }
        }
    }
}
