/*
 * Hosts the girder insertion view model in a modal WPF window and wires Prism hide and show events
 * to it. On the first Loaded event the window calls the view model's ViewLoaded once and then
 * unhooks. When the user closes the window, it asks the view model whether it can close and
 * cancels otherwise. A Close raised by the view model sets DialogResult and closes the window.
 */
using System.Windows;
using System.Windows.Controls;
using EltaTo.Common.UI.PrismEvents;
using EltaTo.Wpf.Extensions.Base;
using EltaTo.Wpf.Preload;
using Prism.Events;
using RoutedEventArgs = System.Windows.RoutedEventArgs;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Views
{
    /// <summary>
    /// Interaction logic for GirderInsertionView.xaml
    /// </summary>
    public partial class GirderInsertionView : Window
    {
        private IEventAggregator _eventAggregator;

        public GirderInsertionView(IEventAggregator eventAggregator, ViewModels.GirderInsertionViewModel viewModel)
        {
            _eventAggregator = eventAggregator;

            this.DataContext = viewModel;


            this.Closing += ViewClosing;

            this.Loaded += MainView_Loaded; ;

            viewModel.Close += CloseView;


            // Preloader.Load runs before InitializeComponent, so it finishes before the XAML is
            // parsed.
            Preloader.Load();
            InitializeComponent();
            SubscribeEvents();
        }

        private void SubscribeEvents()
        {
            _eventAggregator.GetEvent<HideEvent>().Subscribe(HideForm);
            _eventAggregator.GetEvent<ShowEvent>().Subscribe(ShowForm);
        }

        private void ShowForm()
        {
           // ShowDialog blocks the caller until the window is closed or hidden.
           this.ShowDialog();
        }

        private void HideForm()
        {
            this.Hide();
        }


        private void MainView_Loaded(object sender, RoutedEventArgs e)
        {
            ((ViewModelBase)this.DataContext).ViewLoaded();

            // Unsubscribing keeps ViewLoaded from running again if Loaded fires after a hide and
            // show.
            this.Loaded -= MainView_Loaded; ;
        }

        private void ViewClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var vm = (ViewModelBaseWithUIValidation)this.DataContext;
            
           

            if (vm.CanClose(default))
            {
                vm.Close -= CloseView;
                // The handler is removed first, so any Close event raised by CloseView(true) does
                // not call back into a window that is already closing.
                vm.CloseView(true);
            }
            else
            {
                e.Cancel = true;
            }
        }

        private void CloseView(bool b)
        {
            // Setting DialogResult on a window shown with ShowDialog also ends the dialog with
            // that result.
            this.DialogResult = b;
            ((ViewModels.GirderInsertionViewModel)DataContext).Close -= CloseView;
            this.Close();
        }
    }
}
