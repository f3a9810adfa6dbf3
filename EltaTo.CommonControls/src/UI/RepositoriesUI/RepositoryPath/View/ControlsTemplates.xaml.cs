/*
 * Code-behind for the configuration-paths window. It binds the window to the main view model,
 * persists window settings to a named file, and attaches a help command when a URL is present.
 * Closing can start from either side. When the view model raises Close, CloseView sets
 * DialogResult and closes the window. When the user closes the window, ViewClosing first asks the
 * view model's CanClose and cancels the close if it refuses.
 */
#region Imports

using System.Windows;
using System.Windows.Controls;
using EltaTo.Common.UI;
using EltaTo.Wpf.Extensions.Base;

#endregion

namespace EltaTo.CommonControls.UI.RepositoriesUI.RepositoryPath.View
{
    public partial class ConfigurationPathsView
    {
        #region Constructor

        public string HelpURl = "http://www.vendor-tools.example/help/";
        
        internal ConfigurationPathsView( ModelView.ConfigurePathsMainViewModel mainViewModel, string helpUrl)
        {
            Wpf.Preload.Preloader.Load();

            DataContext = mainViewModel;

            // A null or whitespace argument keeps the default URL already in the field.
            if (!string.IsNullOrWhiteSpace(helpUrl))
            {
                HelpURl = helpUrl;
            }

            Closing += ViewClosing;
            Loaded += OptionsMainView_Loaded;

            // This subscription lets the view model close the window. CloseView and ViewClosing
            // both remove it again.
            mainViewModel.Close += CloseView;

            InitializeComponent();

            // This file name keys the saved window settings, so changing it drops previously
            // stored settings.
            var tag = "ConfigurePathsWindowSettingsNew.xml";

            ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(this, tag, true, true);
            
            // set help action 
            if (!string.IsNullOrWhiteSpace(HelpURl))
            {
                
                WindowHelpCommand.SetWindowHelpCommand(this, HelpURl);
            }
        }

        void OptionsMainView_Loaded(object sender, RoutedEventArgs e)
        {
            ((ModelView.ConfigurePathsMainViewModel) DataContext).ViewLoaded();

            // The handler unsubscribes itself, so ViewLoaded runs only once even if Loaded fires
            // again.
            Loaded -= OptionsMainView_Loaded;
        }

        #endregion

        #region Methods

        void ViewClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var vm = (ViewModelBaseWithUIValidation) DataContext;

            if (!vm.CanClose(null))
            {
                // Cancelling keeps the window open when the view model reports that it cannot
                // close.
                e.Cancel = true;

                return;
            }

            // The handler is detached before vm.CloseView(true). If the view model then raises
            // Close, this window does not run CloseView again while it is already closing.
            vm.Close -= CloseView;
            vm.CloseView(true);
        }

        void CloseView(bool b)
        {
            // DialogResult is set before Close so that ShowDialog returns it, and
            // ConfigurePathsShower maps that result to its bool.
            DialogResult = b;
            ((ModelView.ConfigurePathsMainViewModel) DataContext).Close -= CloseView;
            Close();
        }

        #endregion
    }
}
