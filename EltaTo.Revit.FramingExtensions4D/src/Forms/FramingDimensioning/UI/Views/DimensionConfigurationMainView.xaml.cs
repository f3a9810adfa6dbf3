/*
 * Shows the dimension configuration dialog and calls the view model's Load once the window has
 * loaded. A close from the view model sets the dialog result it gives. A direct window close
 * reports false to the view model and clears the DataContext.
 */
using System.ComponentModel;
using System.Windows;
using EltaTo.Common.UI.ViewInitialization;
using EltaTo.Common.UI.ViewInitialization.ViewInitiliazers;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using EltaTo.Wpf.Preload;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;

public partial class DimensionConfigurationMainView : Window
{
    public DimensionConfigurationMainView(DimensionConfigurationMainViewModel viewModel)
        : this(viewModel, new EmptyViewInitializer())
    {
    }

    public DimensionConfigurationMainView(DimensionConfigurationMainViewModel viewModel, IViewInitializer viewInitializer)
    {
        Preloader.Load();
        
        InitializeComponent();
            
        viewInitializer.InitializeView(this);

        DataContext = viewModel;

        Loaded += Load;

        viewModel.Close += CloseView;
        Closing += ViewClosing;
    }

    private void ViewClosing(object sender, CancelEventArgs e)
    {
        Closing -= ViewClosing;

        var viewModel = (DimensionConfigurationMainViewModel) DataContext;
        viewModel.Close -= CloseView;
        viewModel.CloseView(false);

        // Setting DialogResult requires the window to have been opened with ShowDialog.
        DialogResult = false;
        DataContext = null;
    }

    private void CloseView(bool result)
    {
        // Without this removal, Close() would run ViewClosing and replace the result with false.
        Closing -= ViewClosing;

        var viewModel = (DimensionConfigurationMainViewModel) DataContext;
        viewModel.Close -= CloseView;
        DialogResult = result;

        Close();
    }

    private void Load(object sender, System.EventArgs args)
    {
        // Detached first so that the view model's Load runs only once, even if Loaded is raised
        // again.
        Loaded -= Load;
        var viewModel = (DimensionConfigurationMainViewModel) DataContext;
        viewModel.Load();
    }
}
