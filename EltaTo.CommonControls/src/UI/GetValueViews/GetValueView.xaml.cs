/*
 * Generic dialog host for any IClosableViewModel. The initializer adjusts the window after the
 * XAML is built, and then the view model becomes the DataContext. Its Close event sets
 * DialogResult and closes the window. The one-argument constructor uses an EmptyViewInitializer.
 */
using System.Windows;
using EltaTo.Common.UI.ViewInitialization;
using EltaTo.Common.UI.ViewInitialization.ViewInitiliazers;
using EltaTo.Wpf.Preload;

namespace EltaTo.CommonControls.UI.GetValueViews;

/// <summary>
///     Interaction logic for GetValueView.xaml
/// </summary>
public partial class GetValueView
{
    public GetValueView(IClosableViewModel viewModel)
        : this(viewModel, new EmptyViewInitializer())
    {
    }

    public GetValueView(IClosableViewModel viewModel, IViewInitializer viewInitializer)
    {
        Preloader.Load();

        InitializeComponent();
        viewInitializer.InitializeView(this);
        DataContext = viewModel;
        viewModel.Close += CloseView;
    }

    private void CloseView(bool value)
    {
        DialogResult = value;
        Close();
    }
}
