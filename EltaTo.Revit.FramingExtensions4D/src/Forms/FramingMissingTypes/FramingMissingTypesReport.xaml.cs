/*
 * Lists missing-type entries grouped and sorted by one property, lets the user regroup by clicking
 * a column header, exports the list to PDF and starts type repair. The constructor stores its
 * options, builds the view model from the entries and sets up grouping. InitData can be called
 * again to load new entries. The repair buttons pass the view model's entries to
 * ReplaceMissingTypes and then invoke the Refresh callback. Export moves the list view out of the
 * window into a fixed document, writes that to XPS and converts it with Spire.PDF.
 */
namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingMissingTypes
{
    using EltaTo.CommonControls;
    using EltaTo.Utilities;
    using EltaTo.Wpf.Preload;
    using Microsoft.Win32;
    using Spire.Pdf;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Documents;
    using System.Windows.Markup;
    using System.Windows.Xps.Packaging;
    using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
    using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
    using FixTypes;

    /// <summary>
    /// Interaction logic for FramingMissingTypesReport.xaml
    /// </summary>
    public partial class FramingMissingTypesReport : Window
    {
        /// <summary>
        /// Callback set by ShowReportFraming; the refresh button and both repair buttons invoke it,
        /// and each skips it when it is null.
        /// </summary>
        public Action Refresh;
        private FramingMissingTypesLogerVm vm;
        /// <summary>
        /// Name of the entry property used as both group key and sort key; the constructor replaces
        /// it unless its argument is blank, and results_Click replaces it on a header click.
        /// </summary>
        private string GroupingHeader = "LocationOnForm";
        private bool _isDetails;
        /// <summary>
        /// When non-null, the fix-in-all-opening-configurations button is shown and hands this data
        /// to the repair.
        /// </summary>
        FrameConfigurationData _openingConfData;
        private readonly CustomConnectionBase _studBlock;

        /// <summary>
        /// InitializeComponent has to run before InitData and InitGrouping because both use named
        /// controls; InitGrouping also relies on the ItemsSource that InitData sets.
        /// </summary>
        public FramingMissingTypesReport(
            List<AssemblyErrorLogItemFraming> logItems,
            string configurationName,
            string groupingHeader = "LocationOnForm",
            bool isDetails = false,
            FrameConfigurationData openingConfData = null,
            CustomConnectionBase studBlock = null)
        {
            this._isDetails = isDetails;
            this._openingConfData = openingConfData;
            this._studBlock = studBlock;
            if (!string.IsNullOrWhiteSpace(groupingHeader))
            {
                this.GroupingHeader = groupingHeader;
            }
            this.InitializeComponent();
            this.InitData(configurationName, logItems);
            this.InitGrouping();
            // The build types button is disabled whenever GLOBAL_STATE reports the steel tool.
            this.buttonBuildTypes.IsEnabled = !GLOBAL_STATE.IsSteelTool();
        }

        /// <summary>
        /// Groups the default collection view of the current items by the GroupingHeader property
        /// and sorts it ascending by the same property.
        /// </summary>
        public void InitGrouping()
        {

            var view = (CollectionView)CollectionViewSource.GetDefaultView(this.ListView.ItemsSource);
            PropertyGroupDescription groupDescription = new PropertyGroupDescription(GroupingHeader);
            view.GroupDescriptions.Add(groupDescription);

            view.SortDescriptions.Add(new
                System.ComponentModel.SortDescription(GroupingHeader, System.ComponentModel.ListSortDirection.Ascending));
        }
        /// <summary>
        /// Wraps the entries in a fresh view model. DataContext and ItemsSource are set to null
        /// first so that the bindings and the list rebind. The opening-configuration button is made
        /// visible here when opening data was given, and is never hidden.
        /// </summary>
        public void InitData(string configurationName, List<AssemblyErrorLogItemFraming> logItems)
        {
            this.vm = new FramingMissingTypesLogerVm(logItems);
            this.vm.ProjectName = configurationName;
            this.DataContext = null;
            this.DataContext = vm;
            this.ListView.ItemsSource = null;
            this.ListView.ItemsSource = vm.LogItems;
            if (this._openingConfData != null)
            {
                this.btFixInAllOpeningConfigurations.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Regroups by the bound property path of the clicked column header. The default view
        /// belongs to the collection, so the old group and sort descriptions are cleared before the
        /// new ones are added. A click that is not on a header, or a column without a
        /// DisplayMemberBinding, throws inside the try and is ignored.
        /// </summary>
        private void results_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var path = ((e.OriginalSource as GridViewColumnHeader).Column.DisplayMemberBinding as Binding).Path.Path;
					
                if (!string.IsNullOrWhiteSpace(path))
                {
                    GroupingHeader = path;

                    this.ListView.ItemsSource = null;
                    this.ListView.ItemsSource = vm.LogItems;
                    var view = (CollectionView)CollectionViewSource.GetDefaultView(this.ListView.ItemsSource);
                    PropertyGroupDescription groupDescription = new PropertyGroupDescription(GroupingHeader);
                    view.GroupDescriptions.Clear();
                    view.GroupDescriptions.Add(groupDescription);

                    view.SortDescriptions.Clear();
                    view.SortDescriptions.Add(new
                        System.ComponentModel.SortDescription(GroupingHeader, System.ComponentModel.ListSortDirection.Ascending));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds a one-page document that holds a title label, a warnings label and the window's
        /// own list view. The list view is first removed from its Grid because a WPF element can
        /// have only one visual parent, so the window stops showing the list from then on.
        /// </summary>
        public FixedDocument ReturnFixedDoc()
        {
            FixedDocument fixedDoc = new FixedDocument();
            PageContent pageContent = new PageContent();
            FixedPage fixedPage = new FixedPage();
            var listView = this.ListView;
            ((Grid)listView.Parent).Children.Remove(this.ListView);

            // Fixes the third column's width at its current rendered width so the layout holds
            // once the list is detached; a view that is not a GridView or has fewer than three
            // columns is skipped.
            try
            {
                (((GridView)listView.View).Columns)[2].Width = (((GridView)this.ListView.View).Columns)[2]
                    .ActualWidth;
            }
            catch
            {
            }

            var reportContainer = listView;

            Label labelHeader = new Label();
            labelHeader.Content = this.Title;
            labelHeader.HorizontalContentAlignment = HorizontalAlignment.Center;
            labelHeader.HorizontalAlignment = HorizontalAlignment.Center;
            labelHeader.FontWeight = FontWeights.Bold;
            labelHeader.FontSize = 20;
            labelHeader.Margin = new Thickness(0, 50, 0, 20);
            labelHeader.UpdateLayout();

            Label labelWarning = new Label();
            labelWarning.Content = "Related Warnings: ";
            labelWarning.HorizontalContentAlignment = HorizontalAlignment.Left;
            labelWarning.FontWeight = FontWeights.Bold;
            labelWarning.FontSize = 14;
            labelWarning.Margin = new Thickness(2);
            labelWarning.UpdateLayout();

            var reportContainerWithLabel = new StackPanel();
            reportContainerWithLabel.Children.Add(labelHeader);

            reportContainerWithLabel.Children.Add(labelWarning);
            reportContainerWithLabel.Children.Add(reportContainer);

            fixedPage.Children.Add(reportContainerWithLabel);
            // Only one page is produced; it is made as tall as the list, so rows below the paper
            // height still appear in the output.
            reportContainerWithLabel.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            // For example, a paper height of 1000 and content that measures 1500 give a page 1500
            // tall, while content of 600 keeps the page at 1000.
            fixedPage.Height = Math.Max(fixedDoc.DocumentPaginator.PageSize.Height, reportContainerWithLabel.DesiredSize.Height);
            ((IAddChild)pageContent).AddChild(fixedPage);
            fixedDoc.Pages.Add(pageContent);
            return fixedDoc;
        }

        /// <summary>
        /// Writes an XPS file into the tools folder under the chosen file name, converts it with
        /// Spire.PDF to the path the user picked, then deletes the intermediate file. Any failure
        /// is reported, and the window closes if the list view was already detached.
        /// </summary>
        public void ExportToPDF()
        {
            try
            {
                var saveFileDialog = new SaveFileDialog();
                saveFileDialog.FileName = "FramingMissingTypesReport";
                saveFileDialog.DefaultExt = ".pdf";
                saveFileDialog.Filter = "PDF Documents (.pdf)|*.pdf";
                // ShowDialog returns a nullable bool, and any result other than true, including
                // cancel, leaves without writing anything.
                var result = saveFileDialog.ShowDialog();
                if (result == true)
                {
                    var pdfPath = saveFileDialog.FileName;
                    // The intermediate XPS file takes the name of the chosen file but lives in the
                    // tools folder.
                    var xpsPath = AppDomainUtils.ApplicationData.GetFileNameInToolsFolder(
                        saveFileDialog.SafeFileName,
                        true);

                    var fixedDoc = ReturnFixedDoc();
                    XpsDocument xpsDocument = new XpsDocument(xpsPath, FileAccess.Write);
                    var writer = XpsDocument.CreateXpsDocumentWriter(xpsDocument);
                    writer.Write(fixedDoc);
                    // The XPS package is closed here so its contents are written out before
                    // Spire.PDF loads the file.
                    xpsDocument.Close();

                    using (PdfDocument pdfDocument = new PdfDocument())
                    {
                        pdfDocument.LoadFromXPS(xpsPath);
                        pdfDocument.SaveToFile(pdfPath, Spire.Pdf.FileFormat.PDF);
                    }

                    File.Delete(xpsPath);
                    // Closes the window after a successful export because its list view now
                    // belongs to the exported page.
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, this.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                if (!(this.ListView.Parent is Grid))
                {
                    this.Close();
                }
            }
        }

        private void buttonExport_Click(object sender, RoutedEventArgs e)
        {
            this.ExportToPDF();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.Refresh != null)
            {
                this.Refresh();
            }
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Repairs with the entries and the details flag only, passing null for opening data and
        /// stud block.
        /// </summary>
        private void ButtonFixReplaceTypesClicked(object sender, RoutedEventArgs e)
        {
            var repair = new ReplaceMissingTypes(GLOBAL_SETTINGS.DocumentStatic);
            repair.PromptToRepair(this.vm.LogItems, this._isDetails, null, null);
            if (this.Refresh != null)
            {
                this.Refresh();
            }
        }
        /// <summary>
        /// Repairs like ButtonFixReplaceTypesClicked but also passes the stored opening
        /// configuration data and stud block.
        /// </summary>
        private void BtFixInAllOpeningConfigurations_OnClick(object sender, RoutedEventArgs e)
        {
            var repair = new ReplaceMissingTypes(GLOBAL_SETTINGS.DocumentStatic);
            repair.PromptToRepair(
                this.vm.LogItems,
                this._isDetails,
                this._openingConfData,
                this._studBlock);
            if (this.Refresh != null)
            {
                this.Refresh();
            }
        }
    }
}
