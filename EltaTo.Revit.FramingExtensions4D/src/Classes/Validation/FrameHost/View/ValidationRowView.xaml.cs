/*
 * Code-behind for a list of validation rows that regroups the list by whichever column header is
 * clicked. The click reads the column's DisplayMemberBinding path and reattaches the same items
 * source. It then replaces the default view's grouping with a single group description on that
 * path.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View
{
    /// <summary>
    /// Interaction logic for ValidationRowView.xaml
    /// </summary>
    public partial class ValidationRowView : UserControl
    {
        /// <summary>
        /// Holds the current grouping path. It is applied only after a header click.
        /// </summary>
        private string GroupingHeader = "AssemblyName";

        public ValidationRowView()
        {
            InitializeComponent();
        }

        private void OnGridViewColumnHeaderClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // A header without a column or a DisplayMemberBinding throws here. The catch below
                // swallows it, so such clicks change nothing.
                var gridViewColumn = (e.OriginalSource as GridViewColumnHeader).Column;
                var columnBinding = (gridViewColumn.DisplayMemberBinding as Binding).Path.Path;

                if (!string.IsNullOrWhiteSpace(columnBinding))
                {
                    GroupingHeader = columnBinding;

                    var itemsSource = ListView.ItemsSource;

                    ListView.ItemsSource = null;
                    ListView.ItemsSource = itemsSource;

                    var collectionSource = CollectionViewSource.GetDefaultView(ListView.ItemsSource) as CollectionView;
                    var groupDescription = new PropertyGroupDescription(GroupingHeader);
                    // Clearing first keeps only one grouping level. For example, clicking a column
                    // bound to Message replaces any earlier grouping with grouping by Message.
                    collectionSource.GroupDescriptions.Clear();
                    collectionSource.GroupDescriptions.Add(groupDescription);
                }
            }
            catch
            {
                // ignore
            }


        }
    }
}
