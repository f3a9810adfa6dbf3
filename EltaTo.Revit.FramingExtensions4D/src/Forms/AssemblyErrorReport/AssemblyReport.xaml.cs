using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.ElementUtils;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Wpf.Preload;
using System.Linq;
using Microsoft.Win32;
using Spire.Pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Xps.Packaging;
using System.Xml;


namespace EltaTo.Revit.FramingExtensions4D.Forms.AssemblyErrorReport
{
    /// <summary>
    /// Interaction logic for AssemblyReport.xaml
    /// </summary>
    public partial class AssemblyReport : Window
    {
        private AssemblyErrorLogerVM vm;

        string GroupingHeader = "AssemblyName";
        /// <summary>
        /// The grouping property name must match an AssemblyErrorLogItem property, for example
        /// "ViewName".
        /// </summary>
        public AssemblyReport(string groupingHeader = "")
        {
            if (!string.IsNullOrWhiteSpace(groupingHeader))
            {
                GroupingHeader = groupingHeader;
            }

            // Runs before InitializeComponent so the XAML can load.
            Preloader.Load();

            InitializeComponent();

            // Create the view-model and expose it to the bindings of this window
            vm = new AssemblyErrorLogerVM();
            this.DataContext = vm;

            this.ListView.ItemsSource = vm.LogItems;
            var cv = (CollectionView)CollectionViewSource.GetDefaultView(ListView.ItemsSource);
            var groupDescription = new PropertyGroupDescription(GroupingHeader);
            cv.GroupDescriptions.Add(groupDescription);
        }
        private void results_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // regroup list view by the clicked column
                string sortBy = (((System.Windows.Data.Binding)(e.OriginalSource as GridViewColumnHeader).Column.DisplayMemberBinding).Path).Path;

                if (!string.IsNullOrWhiteSpace(sortBy))
                {
                    GroupingHeader = sortBy;

                    // Resetting the source rebuilds the default collection view before the
                    // grouping is replaced.
                    this.ListView.ItemsSource = null;
                    this.ListView.ItemsSource = vm.LogItems;

                    var cv = (CollectionView)CollectionViewSource.GetDefaultView(ListView.ItemsSource);

                    var groupDescription = new PropertyGroupDescription(GroupingHeader);
                    cv.GroupDescriptions.Clear();
                    cv.GroupDescriptions.Add(groupDescription);
                }



            }
            catch
            {

            }


        }
        public FixedDocument ReturnFixedDoc()
        {
            // Create fixed document
            FixedDocument doc = new FixedDocument();
            // Create first page of document
            PageContent pageContent = new PageContent();
            //A "page" in FlowDocument terms is like a canvas in fromat terms
            //You will be able to add all your items to this canvas
            FixedPage page = new FixedPage();

            //You will need to deep copy the listview
            //if you don't, you will keep the listview that exist on the form on the current page, not the new one that you are about to create.
            var lv = (ListView)XamlReader.Load(XmlReader.Create(new StringReader(XamlWriter.Save(ListView))));

            //Treat the listview as any other control in all you need to do is tell the framework that it needs to layout
            //This will make sure that it is sized correctly before it is added to the childran collection
            lv.UpdateLayout();

            //Example how to change specific colum width.
            try
            {
                ((GridView)lv.View).Columns[2].Width = ((GridView)ListView.View).Columns[2].ActualWidth;
            }
            catch { }

            ListView listView = lv;
            //End Copy

            Label titleLable = new Label
            {
                Content = this.Title,
                HorizontalContentAlignment = HorizontalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center,
                FontWeight = FontWeights.Bold,
                FontSize = 20,
                Margin = new Thickness(0, 50, 0, 20)
            };

            titleLable.UpdateLayout();

            Label groupLable = new Label
            {
                Content = string.Format(this.groupboxInfo.HeaderStringFormat, this.groupboxInfo.Header),
                HorizontalContentAlignment = HorizontalAlignment.Left,
                FontWeight = FontWeights.Bold,
                FontSize = 14,
                Margin = new Thickness(2)
            };

            groupLable.UpdateLayout();

            Label reportLable = new Label
            {
                Content = "Related Warnings: ",
                HorizontalContentAlignment = HorizontalAlignment.Left,
                FontWeight = FontWeights.Bold,
                FontSize = 14,
                Margin = new Thickness(2)
            };

            reportLable.UpdateLayout();

            StackPanel spHead = new StackPanel();

            //Parent Lable
            spHead.Children.Add(titleLable);

            //Lables
            spHead.Children.Add(groupLable);
            spHead.Children.Add(reportLable);



            spHead.Children.Add(listView);

            page.Children.Add(spHead);
            // Everything sits on one fixed page, which is made as tall as the list, so rows beyond
            // the paper height are not cut off.
            spHead.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            page.Height = Math.Max(doc.DocumentPaginator.PageSize.Height, spHead.DesiredSize.Height);
            // Add items to page
            ((IAddChild)pageContent).AddChild(page);
            // Add page to document
            doc.Pages.Add(pageContent);
            return doc;
        }

        /// <summary>
        /// Exports the report to a PDF file chosen by the user.
        /// </summary>
        public void ExportToPDF()
        {
            try
            {
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.FileName = "SmartAssembliesReport";
                dialog.DefaultExt = ".pdf";
                dialog.Filter = "PDF Documents (.pdf)|*.pdf";

                //This conversion is done becuase PdfDocument class cannot convert XPS to pdf, but can create pdf from xps. 
                if (dialog.ShowDialog() == true)
                {
                    var pdfFile = dialog.FileName;

                    // The temporary XPS file uses the chosen PDF file name in the tools folder. If
                    // any step fails, the user is told and the temporary file may stay.
                    var tempXPS = ApplicationData.GetFileNameInToolsFolder(dialog.SafeFileName, true);
                    FixedDocument doc = ReturnFixedDoc();
                    XpsDocument xpsDocument = new XpsDocument(tempXPS, FileAccess.Write);
                    System.Windows.Xps.XpsDocumentWriter writer = XpsDocument.CreateXpsDocumentWriter(xpsDocument);
                    writer.Write(doc);
                    //close the writer to ensure its are disposed and not occupying system
                    xpsDocument.Close();

                    //finally Convert XPS File to PDF File
                    using (PdfDocument pdfDocument = new PdfDocument())
                    {
                        pdfDocument.LoadFromXPS(tempXPS);
                        pdfDocument.SaveToFile(pdfFile, Spire.Pdf.FileFormat.PDF);
                    }

                    //delete xps file
                    File.Delete(tempXPS);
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

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                AssemblyErrorLogItem item = ListView.SelectedItem as AssemblyErrorLogItem;
                if (item != null)
                {
                    // Selects and zooms to the assembly, not to the main element.
                    Element el = item.GetElementForShowElement();

                    if (el != null)
                    {
                        UIDocument uiDoc = new UIDocument(el.Document);
                        SelectionUtils.SelectElementsInDocument(uiDoc, new List<Element>() { el }, true);
                        uiDoc.ShowElements(el.Id);
                    }
                }
            }
            catch { }
        }
    }
}
