using System.Windows;
using Ac.Mui;
using EltaTo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using EltaTo.Wpf.Extensions.Base;
using System.ComponentModel;

namespace EltaTo.CommonControls.UI.RepositoriesUI.RepositoryManager.Views;

/// <summary>
/// AvailableConfigurationViewModels selection view shower.
/// </summary>
public class ConfigSelectionViewShower<T>
{
   private ConfigSelectionMainView _view;

   /// <summary>
   /// Shows the configuration selection.
   /// </summary>
   /// <param name="viewModel"> The view model.</param>
   /// <param name="title">The window title.</param>
   /// <returns></returns>
   public ViewModelResult ShowConfigSelection(IConfigurationSelectionViewModel<T> viewModel, string title)
   {
      // A new window on each call, so the handlers below are attached to a fresh view.
      _view = new ConfigSelectionMainView();
      if (!string.IsNullOrWhiteSpace(title))
      {
         _view.Title = title;
      }
      else
      {
         _view.Title = Localization.GetString("labelSelectConfiguration");
      }

      _view.Closing +=  ViewClosing;
      _view.Loaded += MainView_Loaded;
      viewModel.Close += CloseView;
      _view.DataContext = viewModel;
      // Even after a true dialog result, the outcome is taken from the view model's VmResult, and
      // Cancel if the DataContext is not a ViewModelBase.
      if (_view.ShowDialog() == true)
      {
         return (_view.DataContext as ViewModelBase)?.VmResult ?? ViewModelResult.Cancel;   
      }

      return ViewModelResult.Cancel;
   }


   /// <summary>
   /// Unsubscribes after the first run so ViewLoaded fires only once.
   /// </summary>
   private void MainView_Loaded(object sender, RoutedEventArgs e)
   {
       ((IConfigurationSelectionViewModel<T>)_view.DataContext).ViewLoaded();
        _view.Loaded -= MainView_Loaded;
   }

   /// <summary>
   /// AvailableConfigurationViewModels view closing.
   /// </summary>
   /// <param name="sender">The sender.</param>
   /// <param name="e">The e.</param>
   private void ViewClosing(object sender, CancelEventArgs e)
   {
      IConfigurationSelectionViewModel<T> vm = (IConfigurationSelectionViewModel<T>)_view.DataContext;
      if (!vm.CanClose(null))
      {
         e.Cancel = true;
         return;
      }

      // Unhooks before calling back so the view model's close request cannot re-enter CloseView.
      vm.Close -= CloseView;
      vm.CloseView(true);
   }


   /// <summary>
   /// Closes the WPF view.
   /// </summary>
   /// <param name="b">if set to <see langword="true" /> [b].</param>
   private void CloseView(bool b)
   {
      // Unhooks first because Close raises Closing, which would otherwise see the handler still
      // attached.
      _view.DialogResult = b;
      ((IConfigurationSelectionViewModel<T>)_view.DataContext).Close -= CloseView;
      _view.Close();
      
   }
}
