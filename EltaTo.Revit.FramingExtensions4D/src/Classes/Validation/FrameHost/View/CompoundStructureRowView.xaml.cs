/*
 * Code-behind for the layer report rows. Clicking a column header regroups the list by the
 * property that column displays. Only columns whose DisplayMemberBinding is a Binding with a
 * non-blank path react; any other column, or any exception, is ignored.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View
{
    /// <summary>
    /// Interaction logic for CompoundStructureRowView.xaml
    /// </summary>
    public partial class CompoundStructureRowView : UserControl
    {
        /// <summary>
        /// Holds the path of the last clicked column; the initial value is only replaced, never
        /// applied, in this code.
        /// </summary>
        private string GroupingHeader = "AssemblyName";

        public CompoundStructureRowView()
        {
            InitializeComponent();
        }

        private void OnGridViewColumnHeaderClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var s = ((e.OriginalSource as GridViewColumnHeader)?.Column.DisplayMemberBinding as Binding)?.Path.Path;
                if (!string.IsNullOrWhiteSpace(s))
                {
                    GroupingHeader = s;
                    var binding = ListView.ItemsSource;
                    ListView.ItemsSource = null;
                    ListView.ItemsSource = binding;
                    var dataView = (CollectionView)CollectionViewSource.GetDefaultView(ListView.ItemsSource);
                    var groupDescription = new PropertyGroupDescription(GroupingHeader);
                    // Clearing first keeps a single grouping level instead of nesting a new group
                    // under earlier ones.
                    dataView.GroupDescriptions.Clear();
                    dataView.GroupDescriptions.Add(groupDescription);
                }
            }
            catch
            {
                // ignored
            }
        }
    }
}
