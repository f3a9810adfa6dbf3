/*
 * Shows the log items of a SmartDetailsErrorLogerVM in a list grouped by one item property path,
 * which starts as "ElementIdInteger" or the constructor argument and changes when a column header
 * is clicked. Export copies the list into a one-page FixedDocument, writes it as a temporary XPS
 * file in the tools folder, converts that file to PDF with Spire.Pdf and deletes it. The close
 * buttons set both the window's DialogResult and the static DResult. A row button selects the
 * row's element in Revit and shows it.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Xps.Packaging;
using EltaTo.ElementUtils;
using Window = System.Windows.Window;
using System.Windows.Data;
using System.Windows.Markup;
using System.Xml;
using Spire.Pdf;
using FileFormat = Spire.Pdf.FileFormat;
using Thickness = System.Windows.Thickness;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using WinForms = System.Windows.Forms;
using Autodesk.Revit.UI;
using EltaTo.Utilities;
using Microsoft.Win32;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View.SmartDetailsErrorLogItem;

public partial class SmartDetailsReport : Window
{
    /// <summary>
    /// Static, so every instance shares it and each close button overwrites it; it keeps the last
    /// choice after the window has closed.
    /// </summary>
    public static System.Windows.Forms.DialogResult DResult = System.Windows.Forms.DialogResult.OK;
    /// <summary>
    /// Property path handed to PropertyGroupDescription; it must name a property of the log items
    /// for rows to group by it.
    /// </summary>
    string GroupingHeader = "ElementIdInteger";
    SmartDetailsErrorLogerVM vm;
    public SmartDetailsReport(string groupingHeader ="")
    {
        // A null, empty or whitespace argument keeps the default path.
        if (!string.IsNullOrWhiteSpace(groupingHeader))
        {
            GroupingHeader = groupingHeader;
        }
        InitializeComponent();
        vm = new SmartDetailsErrorLogerVM();
        DataContext = vm;
        ListView.ItemsSource = vm.LogItems;
        // Takes the default view of the item collection that the list displays, so the group
        // description added here groups the rows on screen.
        var view = (CollectionView)CollectionViewSource.GetDefaultView(ListView.ItemsSource);
        PropertyGroupDescription groupDescription = new PropertyGroupDescription(this.GroupingHeader);
        view.GroupDescriptions.Add(groupDescription);
    }

    #region [Event Handelers]


    private void results_Click(object sender, RoutedEventArgs e) // Header click
    {
        try
        {
            // Uses the binding path of the clicked header's column, for example a column bound to
            // "ElementIdInteger". If the header has no column or no Binding, the cast or member
            // access throws, and the empty catch leaves the grouping unchanged.
            string valuePropery =
                                ((System.Windows.Data.Binding)(e.OriginalSource as System.Windows.Controls.GridViewColumnHeader).Column.DisplayMemberBinding).Path.Path;
            if (!string.IsNullOrWhiteSpace(valuePropery))
            {
                this.GroupingHeader = valuePropery;
                ListView.ItemsSource = null;
                ListView.ItemsSource = vm.LogItems;
                var view = (CollectionView)CollectionViewSource.GetDefaultView(ListView.ItemsSource);
                // Clears the old grouping first, because each added description adds one more
                // nested group level.
                view.GroupDescriptions.Clear();
                PropertyGroupDescription groupDescription = new PropertyGroupDescription(this.GroupingHeader);

                view.GroupDescriptions.Add(groupDescription);

            }
        }
        catch
        {

        }
    }
    /// <summary>
    /// Builds a single-page document with the title, file label, a heading and a copy of the list;
    /// rows past one page are not paginated, the page is made as tall as the list instead.
    /// </summary>
    public FixedDocument ReturnFixedDoc()
    {

        // Create the Fixed Document
        FixedDocument myfixedDocument = new FixedDocument();

        // Create a Page Content Element and define it to be the Fixed Page
        PageContent myPageContent = new PageContent();
        FixedPage myfixedPage = new FixedPage();

        // When using a ListView, its properties are not carried over to new instances
        // Therefore, need to serialize the XAML and generate a new ListView with full properties
        ListView newlistView = XamlReader.Load(XmlReader.Create(new StringReader(XamlWriter.Save(ListView)))) as ListView;
        // Runs layout on the cloned list before its column width is set below.
        newlistView.UpdateLayout();
        // Copies the rendered width of the third column from the on-screen list. With fewer than
        // three columns or a view that is not a GridView, the catch keeps the width that was saved
        // in the XAML.
        try
        {
            ((GridView)(newlistView.View)).Columns[2].Width = ((GridView)(ListView.View)).Columns[2].ActualWidth;

        }
        catch
        {

        }
        // Set new ListView to be the same as the original
        ListView listView = newlistView;
        Label myTitle = new Label();
        myTitle.Content = this.Title;
        myTitle.HorizontalContentAlignment = HorizontalAlignment.Center;
        myTitle.HorizontalAlignment = HorizontalAlignment.Center;
        myTitle.FontWeight = FontWeights.Bold;
        myTitle.FontSize = 20;
        myTitle.Margin = new Thickness(0, 50, 0, 20);
        myTitle.UpdateLayout();

        Label myFile = new Label();
        // Fills the group box's header string format with its header, so a format "File: {0}" with
        // header "A" gives "File: A".
        myFile.Content = System.String.Format(groupboxInfo.HeaderStringFormat, groupboxInfo.Header);
        myFile.HorizontalContentAlignment = HorizontalAlignment.Left;
        myFile.FontWeight = FontWeights.Bold;
        myFile.FontSize = 14;
        myFile.Margin = new Thickness(2);
        myFile.UpdateLayout();

        Label myRelated = new Label();
        myRelated.Content = "Related Warnings: ";
        myRelated.HorizontalContentAlignment = HorizontalAlignment.Left;
        myRelated.FontWeight = FontWeights.Bold;
        myRelated.FontSize = 14;
        myRelated.Margin = new Thickness(2);
        myRelated.UpdateLayout();

        // Create a StackPanel to contain the Title and ListView
        StackPanel myStackPanel = new StackPanel();
        myStackPanel.Children.Add(myTitle);
        myStackPanel.Children.Add(myFile);
        myStackPanel.Children.Add(myRelated);
        myStackPanel.Children.Add(listView);
        myfixedPage.Children.Add(myStackPanel);
        // Measuring with unbounded size gives the full content height instead of a height clipped
        // to any page.
        myStackPanel.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
        // The page is at least the paginator's page height and grows to fit the content. With
        // content 1500 tall and a page height of 1056, the page becomes 1500 tall, so it is one
        // long page.
        myfixedPage.Height = Math.Max(myfixedDocument.DocumentPaginator.PageSize.Height, myStackPanel.DesiredSize.Height);

        ((IAddChild)myPageContent).AddChild(myfixedPage);
        myfixedDocument.Pages.Add(myPageContent);

        return myfixedDocument;

    }
    /// <summary>
    /// Builds a one-page document that holds only a fixed line of text.
    /// </summary>
    public FixedDocument RenderDocument()
    {

        // Create the Fixed Document
        FixedDocument myfixedDocument = new FixedDocument();

        // Create a Page Content Element and define it to be the Fixed Page
        PageContent myPageContent = new PageContent();
        FixedPage myfixedPage = new FixedPage();


        TextBlock testText = new TextBlock();
        testText.Text = "This is some test text";
        myfixedPage.Children.Add(testText);

        myPageContent.Child = myfixedPage;
        myfixedDocument.Pages.Add(myPageContent);


        return myfixedDocument;

    }
    /// <summary>
    /// Asks for a target file, writes the report through a temporary XPS file, and converts that
    /// file to PDF. Cancelling the dialog does nothing, and any exception is shown as a message.
    /// </summary>
    public void ExportToPDF()
    {
        try
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.FileName = "SmartDetailsReport";
            dialog.DefaultExt = ".pdf";
            dialog.Filter = "PDF Documents (.pdf)|*.pdf";


            bool? result = dialog.ShowDialog();

            // Process save file dialog box results
            if (result == true)
            {
                // Save document
                string filename = dialog.FileName;

                // The XPS file is named after the chosen file name but placed in the tools folder,
                // not beside the PDF.
                var fileNameXps = AppDomainUtils.ApplicationData.GetFileNameInToolsFolder(dialog.SafeFileName, true);
                FixedDocument fixedDoc = this.ReturnFixedDoc();
                XpsDocument xpsd = new XpsDocument(fileNameXps, FileAccess.Write);
                System.Windows.Xps.XpsDocumentWriter xw = XpsDocument.CreateXpsDocumentWriter(xpsd);
                xw.Write(fixedDoc);
                // Closes the package so the XPS file is complete before Spire loads it.
                xpsd.Close();

                using (var pdfDoc = new Spire.Pdf.PdfDocument())
                {
                    pdfDoc.LoadFromXPS(fileNameXps);
                    pdfDoc.SaveToFile(filename, FileFormat.PDF);
                }
                // Removes the temporary XPS file once the PDF has been saved.
                File.Delete(fileNameXps);
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    #endregion

    private void buttonExport_Click(object sender, RoutedEventArgs e)
    {
        this.ExportToPDF();
    }

    private void buttonCancel_Click(object sender, RoutedEventArgs e)
    {
        this.DialogResult = false;
        DResult = System.Windows.Forms.DialogResult.Cancel;

    }

    private void buttonOkCancel_Click(object sender, RoutedEventArgs e)
    {
        // Closes with DialogResult false like Cancel, but records Yes in DResult so the two can be
        // told apart after the window closes.
        this.DialogResult = false;
        DResult = System.Windows.Forms.DialogResult.Yes;

    }

    private void Button_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // Acts only when the selected row is a SmartDetailsErrorLogItem whose element can be
            // resolved.
            if( ListView.SelectedItem is SmartDetailsErrorLogItem item)
            {
                var ele = item.GetElementForShowElement();
                if (ele != null)
                {
                    // Builds a UIDocument from the element's own document, selects the element,
                    // then zooms to it; any Revit exception is ignored.
                    var _uiDoc = new UIDocument(ele.Document);
                    SelectionUtils.SelectElementsInDocument(_uiDoc, new List<Element>() { ele }, true);
                    _uiDoc.ShowElements(ele.Id);
                }

            }
        }
        catch
        {
        }
    }

    private void buttonOK_Click(object sender, RoutedEventArgs e)
    {
        // Setting DialogResult closes a window shown as a dialog and returns true to the caller of
        // ShowDialog.
        this.DialogResult = true;
        DResult = System.Windows.Forms.DialogResult.OK;

    }
}
