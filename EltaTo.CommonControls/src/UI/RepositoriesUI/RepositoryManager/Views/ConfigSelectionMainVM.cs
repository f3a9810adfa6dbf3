using System.Collections.Generic;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.CommonControls.UI.RepositoriesUI.RepositoryManager.Views;

/// <summary>
/// AvailableConfigurationViewModels selection main view model.
/// </summary>
public class ConfigSelectionMainVM<T>
{
   /// <summary>
   /// Holds the window so the commands can set its dialog result and close it.
   /// </summary>
   private  ConfigSelectionMainView _view;

   /// <summary>
   /// Initializes a new instance of the <see cref="ConfigSelectionMainVM{T}" /> class.
   /// </summary>
   /// <param name="view"> The view.</param>
   public ConfigSelectionMainVM(ConfigSelectionMainView view)
   {
      _view = view;
      OkCommand = new RelayCommandWithRS(ExecuteOkCommand);
      CloseCommand = new RelayCommandWithRS(ExecuteCloseCommand);
   }

   /// <summary>
   /// Gets or sets available configurations.
   /// </summary>
   /// <value>
   /// The available configurations.
   /// </value>
   public IEnumerable<T> AvailableConfigurations { get; set; }

   /// <summary>
   /// Gets or sets the current configuration.
   /// </summary>
   /// <value>
   /// The current configuration.
   /// </value>
   public T CurrentConfig { get; set; }

   public RelayCommandWithRS OkCommand { get; private set; }
   public RelayCommandWithRS CloseCommand { get; private set; }

   /// <summary>
   /// OK and Cancel differ only in the dialog result; the chosen item is already in CurrentConfig
   /// through the binding.
   /// </summary>
   private void ExecuteOkCommand(object obj)
   {
      CloseView(true);
   }

   /// <summary>
   /// Executes the close command.
   /// </summary>
   /// <param name="obj"> The object.</param>
   private void ExecuteCloseCommand(object obj)
   {
      CloseView(false);
   }

   /// <summary>
   /// Closes the view.
   /// </summary>
   /// <param name="result"> if set to <see langword="true" /> [result].</param>
   private void CloseView(bool result)
   {
      // Setting DialogResult is valid only while the window was opened with ShowDialog.
      _view.DialogResult = result;
      _view.Close();
   }
}
