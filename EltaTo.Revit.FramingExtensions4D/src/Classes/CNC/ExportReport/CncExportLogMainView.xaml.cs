/*
 * Collects per-element problems found during a CNC frame export into one shared static list, then
 * shows them in a modal WPF window grouped by a chosen property, with export to PDF.
 * FrameCncExportLogger.Init starts a fresh list, Log appends to it, and ShowReport opens
 * CncExportLogMainView, whose view model takes the list object that exists at that moment. Init
 * must therefore run before the window is built, or the window shows the old list. The window's
 * buttons set both the WPF DialogResult and the static DResult. The PDF is made by copying the
 * list into a FixedDocument, writing it as XPS to a temporary file and converting that file with
 * Spire.Pdf.
 */
using Microsoft.Win32;
using Spire.Pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Xml.Serialization;
using System.Windows.Xps.Packaging;
using EltaTo.Wpf.Preload;
using EltaTo.ElementUtils;
using EltaTo.Utilities.Extensions;
using EltaTo.Common.UI;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportReport
{
    /// <summary>
    /// One logged problem: the live Revit elements are kept for selecting them later, while the
    /// text fields are fixed at construction; the parameterless constructor is for XmlSerializer.
    /// </summary>
    public class CncExportLogItem
    {
        [XmlIgnore]
        private Autodesk.Revit.DB.Element ParentElement { get; set; }
        [XmlIgnore]
        private Autodesk.Revit.DB.Element ProblematicElement { get; set; }
        public String FamilyAndTypeName { get; set; }
        public long ElementIdInteger { get; set; }
        public String Message { get; set; }
        public String ParentCategoryAndId { get; set; }
        public CncExportLogItem()
        { }
        /// <summary>
        /// Both elements are dereferenced here, so neither may be null. A blank family and type
        /// name falls back to name and id, e.g. an element named "Stud" with id 12345 gives "Stud,
        /// Id - 12345"; the parent line reads "&lt;family and type&gt;. Mark - &lt;mark&gt;. Id -
        /// &lt;id&gt;".
        /// </summary>
        public CncExportLogItem(Autodesk.Revit.DB.Element parent, Autodesk.Revit.DB.Element problematicElement)
        {
            this.ParentElement = parent;
            this.ProblematicElement = problematicElement;
            this.FamilyAndTypeName = this.ProblematicElement.GetFamilyAndTypeName(false);
            if (String.IsNullOrWhiteSpace(this.FamilyAndTypeName))
            {
                this.FamilyAndTypeName = $"{ProblematicElement.Name}, Id - {ProblematicElement.Id.IntOrLong()}";
            }
            this.ElementIdInteger = ProblematicElement.Id.IntOrLong();
            this.ParentCategoryAndId = $"{this.ParentElement.GetFamilyAndTypeName(false)}. Mark - {this.ParentElement.GetMark()}. Id - {this.ParentElement.Id.IntOrLong()}";
        }
        public Autodesk.Revit.DB.Element GetParentElement()
        { return this.ParentElement; }
        public Autodesk.Revit.DB.Element GetProblematicElement()
        { return this.ProblematicElement; }
        /// <summary>
        /// Returns the title of the problematic element's document, or "" when the element is null
        /// or reading the title throws; CncExportLogVM uses this to fill ProjectName.
        /// </summary>
        public String GetProjectName()
        {
            try
            {
                if (this.ProblematicElement != null)
                {
                    return this.ProblematicElement.Document.Title;
                }
            }
            catch { }
            return "";
        }
    }
    public static class FrameCncExportLogger
    {
        /// <summary>
        /// CncExportLogVM copies this reference when it is created, so replacing the list
        /// afterwards leaves an open view bound to the old one.
        /// </summary>
        public static List<CncExportLogItem> LogItems = new List<CncExportLogItem>();

        public static void Init()
        {
            LogItems = new List<CncExportLogItem>();
        }
        /// <summary>
        /// Recreates the list if it was set to null, so Log works even without a prior Init.
        /// </summary>
        public static void Log(CncExportLogItem logItem)
        {
            if (LogItems == null)
            {
                LogItems = new List<CncExportLogItem>();
            }
            LogItems.Add(logItem);
        }
        /// <summary>
        /// Passes "" as the grouping header, which keeps the default ParentCategoryAndId grouping,
        /// and ties window settings to ReportWindowSettings.xml. Returns true for OK or Skip and
        /// false for Cancel; CncExportLogMainView.DResult tells OK from Ignore.
        /// </summary>
        public static Boolean ShowReport(Int32 totalCount, Int32 okCount, Int32 problematicCount, Visibility ignoreAllVisble = System.Windows.Visibility.Visible)
        {
            CncExportLogMainView wpf = new CncExportLogMainView(totalCount, okCount, problematicCount, "", ignoreAllVisble);
            wpf.Title = "Exported Frame Members Report";
            ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(wpf, "ReportWindowSettings.xml", true, true);
            wpf.ShowDialog();
            return wpf.DialogResult.Value;
        }
    }
    public partial class CncExportLogMainView : Window
    {
        /// <summary>
        /// Static, so callers can read it after the dialog closes; each constructor resets it to
        /// Cancel so it reflects only the latest window.
        /// </summary>
        public static System.Windows.Forms.DialogResult DResult = System.Windows.Forms.DialogResult.Cancel;

        /// <summary>
        /// Name of the CncExportLogItem property that rows are grouped by.
        /// </summary>
        private String GroupingHeader = "ParentCategoryAndId";
        private CncExportLogVM vm;

        /// <summary>
        /// Preloader.Load runs before InitializeComponent. An empty groupingHeader keeps
        /// ParentCategoryAndId.
        /// </summary>
        public CncExportLogMainView(Int32 totalCount, Int32 okCount, Int32 problematicCount, String groupingHeader = "", Visibility ignoreAllVisble = System.Windows.Visibility.Visible)
        {
            Preloader.Load();

            DResult = System.Windows.Forms.DialogResult.Cancel;
            this.InitializeComponent();
            if (!String.IsNullOrWhiteSpace(groupingHeader))
            {
                this.GroupingHeader = groupingHeader;
            }
            vm = new CncExportLogVM()
            {
                TotalCount = totalCount,
                OkCount = okCount,
                WarningCount = problematicCount,
                IgnoreAllBtVisible = ignoreAllVisble
            };
            this.DataContext = vm;
            ListViewLogItems.ItemsSource = vm.LogItems;
            // Grouping is set on the default collection view for the source list, the view the
            // ListView displays.
            var cv = (CollectionView)CollectionViewSource.GetDefaultView(ListViewLogItems.ItemsSource);
            PropertyGroupDescription groupDescription = new PropertyGroupDescription(this.GroupingHeader);
            cv.GroupDescriptions.Add(groupDescription);
        }
        /// <summary>
        /// Clicking a column header regroups by that column's binding path, e.g. a column bound to
        /// Message groups rows by identical message text. Resetting ItemsSource and clearing the
        /// old description leaves exactly one grouping. A column without a Binding throws on the
        /// cast, which is swallowed, so the grouping stays as it was.
        /// </summary>
        private void results_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                GridViewColumnHeader column = e.OriginalSource as GridViewColumnHeader;
                if (column != null)
                {
                    String bindingPath = ((System.Windows.Data.Binding)column.Column.DisplayMemberBinding).Path.Path;
                    if (!String.IsNullOrWhiteSpace(bindingPath))
                    {
                        this.GroupingHeader = bindingPath;
                        ListViewLogItems.ItemsSource = null;
                        ListViewLogItems.ItemsSource = vm.LogItems;
                        var cv = (CollectionView)CollectionViewSource.GetDefaultView(ListViewLogItems.ItemsSource);
                        PropertyGroupDescription groupDescription = new PropertyGroupDescription(this.GroupingHeader);
                        cv.GroupDescriptions.Clear();
                        cv.GroupDescriptions.Add(groupDescription);
                    }
                }
            }
            catch
            { }
        }

        public FixedDocument ReturnFixedDoc()
        {
            var doc = new FixedDocument();
            var pageContent = new PageContent();
            var page = new FixedPage();
            // A XAML round trip makes a separate copy of the list, so the live control is not
            // moved out of the window, since an element can have only one visual parent.
            ListView detachedList = (ListView)XamlReader.Parse(XamlWriter.Save(this.ListViewLogItems));
            detachedList.UpdateLayout();
            // The copy's second column takes the live column's rendered width; if that fails, the
            // copy keeps its own width.
            try
            {
                ((GridView)detachedList.View).Columns[1].Width = ((GridView)ListViewLogItems.View).Columns[1].ActualWidth;
            }
            catch
            { }
            Label lbl = new Label();
            lbl.Content = this.Title;
            lbl.HorizontalContentAlignment = HorizontalAlignment.Center;
            lbl.HorizontalAlignment = HorizontalAlignment.Center;
            lbl.FontWeight = FontWeights.Bold;
            lbl.FontSize = 20;
            lbl.Margin = new Thickness(0, 50, 0, 20);
            lbl.UpdateLayout();
            Label lblDesc = new Label();
            // Uses the same text format as the window's info group box header.
            lblDesc.Content = string.Format(groupboxInfo.HeaderStringFormat, groupboxInfo.Header);
            lblDesc.HorizontalContentAlignment = HorizontalAlignment.Left;
            lblDesc.FontWeight = FontWeights.Bold;
            lblDesc.FontSize = 14;
            lblDesc.Margin = new Thickness(2);
            lblDesc.UpdateLayout();
            Label lblRelWarn = new Label();
            lblRelWarn.Content = "Related Warnings: ";
            lblRelWarn.HorizontalContentAlignment = HorizontalAlignment.Left;
            lblRelWarn.FontWeight = FontWeights.Bold;
            lblRelWarn.FontSize = 14;
            lblRelWarn.Margin = new Thickness(2);
            lblRelWarn.UpdateLayout();
            StackPanel stckPan = new StackPanel();
            stckPan.Children.Add(lbl);
            stckPan.Children.Add(lblDesc);
            stckPan.Children.Add(lblRelWarn);
            stckPan.Children.Add(detachedList);
            page.Children.Add(stckPan);
            // The one page is made as tall as the list, so rows past the paper height are not cut off.
            stckPan.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            page.Height = Math.Max(doc.DocumentPaginator.PageSize.Height, stckPan.DesiredSize.Height);
            (pageContent as IAddChild).AddChild(page);
            doc.Pages.Add(pageContent);
            return doc;
        }
        /// <summary>
        /// Asks for a target path, writes the report as XPS to the tools folder under the chosen
        /// file's name, converts it to PDF at the chosen path, then deletes the XPS. Cancelling the
        /// dialog does nothing; any error is shown in a message box.
        /// </summary>
        public void ExportToPDF()
        {
            try
            {
                Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
                dlg.FileName = "CncExportReport"; // Default file name
                dlg.DefaultExt = ".pdf"; // Default file extension
                dlg.Filter = "PDF Documents (.pdf)|*.pdf"; // Filter files by extension
                Nullable<bool> result = dlg.ShowDialog();
                if (result == true)
                {
                    string filePath = dlg.FileName;
                    string xpsPath = AppDomainUtils.ApplicationData.GetFileNameInToolsFolder(dlg.SafeFileName, true);
                    var doc = ReturnFixedDoc();
                    XpsDocument xpsd = new XpsDocument(xpsPath, FileAccess.Write);
                    System.Windows.Xps.XpsDocumentWriter xw = XpsDocument.CreateXpsDocumentWriter(xpsd);

                    xw.Write(doc);
                    // The XPS package is closed before Spire.Pdf reads it, so its content is fully
                    // written.
                    xpsd.Close();

                    using (PdfDocument pdfdoc = new PdfDocument())
                    {
                        pdfdoc.LoadFromXPS(xpsPath);
                        pdfdoc.SaveToFile(filePath, FileFormat.PDF);
                    }
                    // Runs only when conversion succeeds; if an exception is thrown, the user is
                    // told and the temporary file stays behind.
                    File.Delete(xpsPath);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void buttonExport_Click(object sender, RoutedEventArgs e)
        {
            this.ExportToPDF();
        }

        /// <summary>
        /// Selects and shows in Revit the problematic element of the selected row, using a
        /// UIDocument built from that element's document; with no row selected or no element
        /// nothing happens, and errors are swallowed.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var item = ListViewLogItems.SelectedItem as CncExportLogItem;
                if (item != null)
                {
                    var elm = item.GetProblematicElement();
                    if (elm != null)
                    {
                        Autodesk.Revit.UI.UIDocument uidoc = new Autodesk.Revit.UI.UIDocument(elm.Document);
                        List<Autodesk.Revit.DB.Element> elms = new List<Autodesk.Revit.DB.Element>();
                        elms.Add(elm);
                        SelectionUtils.SelectElementsInDocument(uidoc, elms, true);
                        uidoc.ShowElements(elm.Id);
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// OK and Skip both close the dialog with true and differ only in DResult (OK vs Ignore).
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            DResult = System.Windows.Forms.DialogResult.OK;
        }
        private void buttonSkip_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            DResult = System.Windows.Forms.DialogResult.Ignore;
        }
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            DResult = System.Windows.Forms.DialogResult.Cancel;
        }
    }
    /// <summary>
    /// Binding source for the counts, the Ignore All button visibility and the project name.
    /// </summary>
    public class CncExportLogVM
    {
        public Visibility IgnoreAllBtVisible { get; set; }
        public String ProjectName { get; set; }
        public Int32 TotalCount { get; set; }
        public Int32 WarningCount { get; set; }
        public Int32 OkCount { get; set; }
        public List<CncExportLogItem> LogItems = FrameCncExportLogger.LogItems;
        public CncExportLogVM()
        {
            if (LogItems != null)
            {
                // ProjectName comes from the first item whose project name is not blank; with none
                // it stays null.
                var itm = LogItems.FirstOrDefault(x => !String.IsNullOrWhiteSpace(x.GetProjectName()));
                if (itm != null)
                {
                    this.ProjectName = itm.GetProjectName();
                }
            }
        }
    }
}
