/*
 * A user control bound to the async main view model; when a menu item's tooltip opens, it
 * collapses that item's long tooltip.
 */
using System.Windows;
using System.Windows.Controls;
using EltaTo.Revit.FramingDimensioning.Common.Executors;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;

/// <summary>
/// Interaction logic for AsyncView.xaml
/// </summary>
public partial class AsyncView : UserControl
{
    public AsyncView()
    {
        InitializeComponent();
    }
    /// <summary>
    /// Chains to the parameterless constructor, so the XAML is loaded before the DataContext is
    /// assigned.
    /// </summary>
    public AsyncView(AsyncMainViewModel viewModel) : this()
    {
        DataContext = viewModel;
    }

    private void WhenToolTipOpens(object sender, RoutedEventArgs e)
    {
        if (sender is MenuItem mi)
        {
            if (mi.DataContext is TaskAction mivm && mivm.CustomTooltip.HasLongTooltip())
            {
                // Applies only when the item is bound to a TaskAction that reports a long tooltip;
                // visibility is set as a string and announced through the delayed property-change
                // call.
                mivm.CustomTooltip.LongTooltipVisibility = "Collapsed";
                mivm.CustomTooltip.DelayedOnPropertyChanged();
            }
        }
    }
}
