/*
 * Shows the configuration settings dialog and keeps it in step with its view model on close. When
 * the view model closes it, the view model's result becomes the dialog result. When the window is
 * closed directly, false is reported back to the view model and the binding context is cleared.
 */
using System.ComponentModel;
using System.Windows;
using EltaTo.Common.UI.ViewInitialization;
using EltaTo.Common.UI.ViewInitialization.ViewInitiliazers;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;

public partial class ConfigurationSettingsMainView : Window
{
    public ConfigurationSettingsMainView(ConfigurationSettingsMainViewModel viewModel)
        : this(viewModel, new EmptyViewInitializer())
    {
    }

    public ConfigurationSettingsMainView(ConfigurationSettingsMainViewModel viewModel, IViewInitializer viewInitializer)
    {
        InitializeComponent();
            
        viewInitializer.InitializeView(this);

        DataContext = viewModel;
        viewModel.Close += CloseView;
        Closing += ViewClosing;
    }
    
    private void ViewClosing(object sender, CancelEventArgs e)
    {
        // Unsubscribing here first, and detaching Close before calling viewModel.CloseView(false),
        // stops the two close paths from re-entering each other.
        Closing -= ViewClosing;

        var viewModel = (ConfigurationSettingsMainViewModel) DataContext;
        viewModel.Close -= CloseView;
        viewModel.CloseView(false);
    
        DialogResult = false;
        DataContext  = null;
    }
    
    private void CloseView(bool result)
    {
        // Removed before Close() so that ViewClosing does not run and overwrite the result with
        // false.
        Closing -= ViewClosing;
        
        var viewModel = (ConfigurationSettingsMainViewModel)DataContext;
        viewModel.Close -= CloseView;
        
        DialogResult = result;
        Close();
    }
}
