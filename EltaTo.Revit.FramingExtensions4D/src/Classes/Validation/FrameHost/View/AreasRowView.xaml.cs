/*
 * Code-behind for the area report rows. Clicking a column header re-sorts the list by the property
 * path bound to that column. The path is read from the column's DisplayMemberBinding, so templated
 * or unbound columns are ignored.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View
{
    /// <summary>
    /// Interaction logic for AreasRowView.xaml
    /// </summary>
    public partial class AreasRowView : UserControl
    {
        /// <summary>
        /// Holds the path of the last clicked column; it is not applied until a header is clicked.
        /// </summary>
        private string GroupingHeader = "AssemblyName";

        public AreasRowView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The sort is always ascending, so clicking the same header again does not reverse the
        /// order. Any exception, including from the CollectionView cast, is swallowed.
        /// </summary>
        private void OnGridViewColumnHeaderClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var s = ((e.OriginalSource as GridViewColumnHeader)?.Column.DisplayMemberBinding as Binding)?.Path.Path;
                if (!string.IsNullOrWhiteSpace(s))
                {
                    GroupingHeader = s;
                    // Detaching and then reattaching the same source rebinds the list before the
                    // new sort is applied to its default view.
                    var binding = ListView.ItemsSource;
                    ListView.ItemsSource = null;
                    ListView.ItemsSource = binding;
                    var dataView = (CollectionView)CollectionViewSource.GetDefaultView(ListView.ItemsSource);
                    // Earlier descriptions are cleared, so the clicked column is the only sort key.
                    dataView.SortDescriptions.Clear();
                    dataView.SortDescriptions.Add(new SortDescription(GroupingHeader, ListSortDirection.Ascending));
                }
            }
            catch
            {
                // ignored
            }
        }
    }
}
