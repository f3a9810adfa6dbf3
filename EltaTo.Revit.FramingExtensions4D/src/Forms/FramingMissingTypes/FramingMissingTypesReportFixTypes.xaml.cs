/*
 * Shows the items of a RepairMissingTypesVM in a data grid. One button closes the window with
 * DialogResult true, and the other runs the Refresh callback when one is set.
 */
namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingMissingTypes
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using EltaTo.Wpf.Preload;
    using FixTypes;

    /// <summary>
    /// Interaction logic for FramingMissingTypesReportFixTypes.xaml
    /// </summary>
    public partial class FramingMissingTypesReportFixTypes : Window
    {
        public Action Refresh;
        private FramingMissingTypesLogerVm vm;
        private string GroupingHeader = "LocationOnForm";

        public FramingMissingTypesReportFixTypes(RepairMissingTypesVM vm)
        {
            Preloader.Load();
            this.InitializeComponent();
            this.InitData(vm);
        }
        public void InitData(RepairMissingTypesVM vm)
        {
            this.DataContext = null;
            this.DataContext = vm;
            this.dataGridItems.ItemsSource = vm.Items;
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.Refresh != null)
            {
                this.Refresh();
            }
        }

        /// <summary>
        /// Setting DialogResult throws if the window was not opened with ShowDialog; the catch lets
        /// Close still run in that case.
        /// </summary>
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                this.DialogResult = true;
            }
            catch
            {
            }
            this.Close();
        }

    }
}
