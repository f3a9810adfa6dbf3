/*
 * Shows a configuration-selection dialog bound to the given view model. The dialog closes with the
 * result the view model reports through its Close event, and it detaches from that event whichever
 * way it closes.
 */
using System.ComponentModel;
using System.Windows;
using EltaTo.Common.UI.ViewInitialization;
using EltaTo.Common.UI.ViewInitialization.ViewInitiliazers;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using EltaTo.Wpf.Preload;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;

public partial class ConfigurationSelectionMainView : Window
{
    public ConfigurationSelectionMainView(ViewModelBaseForDetails viewModel)
        : this(viewModel, new EmptyViewInitializer())
    {
    }

    public ConfigurationSelectionMainView(ViewModelBaseForDetails viewModel, IViewInitializer viewInitializer)
    {
        Preloader.Load();
        
        InitializeComponent();

        viewInitializer.InitializeView(this);

        DataContext = viewModel;
        viewModel.Close += CloseView;
        Closing += ViewClosing;
    }
    
    private void ViewClosing(object sender, CancelEventArgs e)
    {
        // Assumes the view model passed in is a ConfigurationSelectionMainViewModel; otherwise
        // this cast throws.
        var viewModel = (ConfigurationSelectionMainViewModel) DataContext;
        viewModel.Close -= CloseView;
    }
    
    private void CloseView(bool result)
    {
        var viewModel = (ConfigurationSelectionMainViewModel)DataContext;
        viewModel.Close -= CloseView;
        
        // Close() below also raises Closing, so ViewClosing runs and repeats the unsubscribe.
        DialogResult = result;
        Close();
    }
}
