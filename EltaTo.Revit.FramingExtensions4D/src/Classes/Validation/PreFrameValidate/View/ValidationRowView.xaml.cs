using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.PreFrameValidate.View;

/// <summary>
/// Interaction logic for ValidationRowView.xaml
/// </summary>
public partial class ValidationRowView
{
	private string GroupingHeader = "AssemblyName";

	public ValidationRowView()
	{
		InitializeComponent();
	}

	private void OnGridViewColumnHeaderClick(object sender, RoutedEventArgs e)
	{
		try
		{
			// Throws when the header is not a column header or the column uses no Binding; the
			// catch below swallows it and nothing changes.
			string path = ((Binding)(e.OriginalSource as GridViewColumnHeader).Column.DisplayMemberBinding).Path.Path;

			if (!String.IsNullOrWhiteSpace(path))
			{
				// use the binding path of the clicked column
				GroupingHeader = path;

				// Soft refresh of the contents, probably there is a better way
				var collection = ListView.ItemsSource;
				// Resetting ItemsSource forces the ListView to rebuild its items before the new
				// grouping is applied.
				ListView.ItemsSource = null;
				ListView.ItemsSource = collection;

				// Do the actual grouping, indicate GroupingHeader for the PropertyGroupDescription Name
				CollectionView collectionView = (CollectionView)CollectionViewSource.GetDefaultView(ListView.ItemsSource);
				PropertyGroupDescription groupDescription = new PropertyGroupDescription(GroupingHeader);
				// Clearing first keeps grouping to one level, by the column clicked last.
				collectionView.GroupDescriptions.Clear();
				collectionView.GroupDescriptions.Add(groupDescription);
			}
		}
		catch
		{
		}
	}
}
