/*
 * Connects a TreeConfigMainWindow to a RepositoryManager. The constructor initializes the
 * repository, binds the window's configuration combo box to the manager's available and current
 * configurations, attaches the manager's save, save-as, delete and rename commands to buttons and
 * menu items, and disables some of them by form state. Prism events link the two sides:
 * RepositoryChangedEvent rebuilds the window's configuration view model from the current
 * configuration, and the three invoked events call SaveConfig, SaveAsConfig or RenameConfig on the
 * window's Nodes when Nodes is a TConfigurationVm. Handlers report failures in a message box or
 * swallow them instead of throwing.
 */
using EltaTo.CommonControls.UI.RepositoriesUI.RepositoryManager.Events;
using EltaTo.CommonControls.UI.RepositoriesUI.RepositoryManager.Views;
using EltaTo.CommonControls.UI.TreeConfiguration;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.CommonControls.UI.TreeConfiguration.Configuration;
using EltaTo.ElementExtentions;
using EltaTo.Repository.Common;
using EltaTo.Repository.Configuration;
using EltaTo.Repository.Configuration.Interfaces;
using Prism.Events;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace EltaTo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;

public class TreeConfigMainWindowWithRepositoryManager<TConfiguration, TConfigurationVm> : ConfigManagerBase,
    IConfigManagerVM<TConfigurationVm>
    where TConfiguration : IConfiguration
    where TConfigurationVm : TreeWindowVM
{
    private readonly DocumentContainer _docH;
    private readonly IEventAggregator _eventAggregator;
    private readonly RepositoryManager<TConfiguration> _repository;
    /// <summary>
    /// Builds the view model handed to the window from the aggregator, the document container and a
    /// configuration, which is default when no configuration can be read.
    /// </summary>
    private readonly Func<IEventAggregator, DocumentContainer, TConfiguration, TConfigurationVm> _currentViewModelFunction;

    public TreeConfigMainWindowWithRepositoryManager(TreeConfigMainWindow form,
        DocumentContainer docH,
        RepositoryManager<TConfiguration> repository,
        IEventAggregator eventAggregator,
        Func<IEventAggregator,DocumentContainer,TConfiguration,TConfigurationVm> currentViewModelFunction,
        Global.FormState formState) : base(docH.Doc, form)
    {
        try
        {
            _docH = docH;
            _eventAggregator = eventAggregator;
            _currentViewModelFunction = currentViewModelFunction;
            // Subscribed before Init, so any RepositoryChangedEvent that Init publishes already
            // reaches BindActiveConfig.
            _eventAggregator.GetEvent<RepositoryChangedEvent<TConfiguration>>().Subscribe(BindActiveConfig);
            _repository = repository;
            _repository.Init();

            // Requires Init to have set CurrentConfig; if it is null this throws, and the catch
            // below hands the exception on to the caller.
            DefaultConfigName = _repository.CurrentConfig.Item.ConfigurationName;

            CbConfigs = Window.cbConfigsA;
            DataTemplate dataTemplate = new();
            FrameworkElementFactory frameworkElementFactoryName = new(typeof(TextBlock));
            // Items are DeserializedObjectFromFile instances, so the displayed text is the path
            // Item.ConfigurationName.
            frameworkElementFactoryName.SetBinding(TextBlock.TextProperty, new Binding(nameof(DeserializedObjectFromFile<TConfiguration>.Item) + "." + nameof(IConfiguration.ConfigurationName)));
            dataTemplate.VisualTree = frameworkElementFactoryName;
            CbConfigs.ItemTemplate = dataTemplate;
            // With the manager as DataContext, the bindings below resolve CurrentConfig and
            // AvailableConfigurations on it; TwoWay means that picking an item writes
            // CurrentConfig back to the manager.
            CbConfigs.DataContext = _repository;
            CbConfigs.SetBinding(Selector.SelectedItemProperty, new Binding(nameof(RepositoryManager<TConfiguration>.CurrentConfig)) { Mode = BindingMode.TwoWay });
            CbConfigs.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(RepositoryManager<TConfiguration>.AvailableConfigurations)));
            Window.btSaveA.Command = _repository.SaveCommand;
            Window.btSaveA.CommandParameter = Window.btSaveA;
            Window.TreeConfigSaveAsMenuItem.Command = _repository.SaveAsCommand;
            Window.TreeConfigSaveAsMenuItem.CommandParameter = Window.TreeConfigSaveAsMenuItem;
            Window.TreeConfigDeleteMenuItem.Command = _repository.DeleteCommand;
            Window.TreeConfigDeleteMenuItem.CommandParameter = Window.TreeConfigDeleteMenuItem;
            Window.TreeConfigRenameMenuItem.Command = _repository.RenameCommand;
            Window.TreeConfigRenameMenuItem.CommandParameter = Window.TreeConfigRenameMenuItem;
            // Read disables save, save-as, delete and rename and hides OK; ReadOnly does the same
            // but keeps OK visible; Edit leaves Save enabled and disables the other three; any
            // other state changes nothing.
            switch (formState)
            {
                case Global.FormState.Read:
                    form.btSaveA.IsEnabled = false;
                    Window.TreeConfigSaveAsMenuItem.IsEnabled = false;
                    Window.TreeConfigDeleteMenuItem.IsEnabled = false;
                    Window.TreeConfigRenameMenuItem.IsEnabled = false;
                    Window.buttonOk.Visibility = Visibility.Hidden;
                    break;
                case Global.FormState.ReadOnly:
                    form.btSaveA.IsEnabled = false;
                    Window.TreeConfigSaveAsMenuItem.IsEnabled = false;
                    Window.TreeConfigDeleteMenuItem.IsEnabled = false;
                    Window.TreeConfigRenameMenuItem.IsEnabled = false;
                    break;
                case Global.FormState.Edit:
                    Window.TreeConfigSaveAsMenuItem.IsEnabled = false;
                    Window.TreeConfigDeleteMenuItem.IsEnabled = false;
                    Window.TreeConfigRenameMenuItem.IsEnabled = false;
                    break;
            }
            // These subscriptions are the only paths in this class to the private SaveConfig,
            // SaveAsConfig and RenameConfig methods.
            _eventAggregator.GetEvent<RepositorySaveInvokedEvent>().Subscribe(SaveConfig);
            _eventAggregator.GetEvent<RepositorySaveAsInvokedEvent>().Subscribe(SaveAsConfig);
            _eventAggregator.GetEvent<RepositoryRenameInvokedEvent>().Subscribe(RenameConfig);
        }
        catch (Exception e)
        {
            // Rethrows the original exception unchanged, so construction fails for the caller.
            throw;
        }
    }

    public TConfiguration GetCurentConfig()
    {
        // Any exception, such as one from a null CurrentConfig, yields default(TConfiguration)
        // instead.
        try
        {
            return _repository.CurrentConfig.Item;
        }
        catch 
        {}
        return default;
    }

    private void BindActiveConfig(TConfiguration obj)
    {
        try
        {
            // The published payload is ignored and the view model is rebuilt from the manager's
            // current configuration; any failure is swallowed.
            Window.BindCurrentConfig(GetCurentConfigVM());
        }
        catch {}
    }

    public TConfigurationVm GetCurentConfigVM()
    {
        // There is no guard here: when no configuration is current, the factory receives
        // default(TConfiguration).
        return _currentViewModelFunction.Invoke(_eventAggregator, _docH, GetCurentConfig());
    }

    /// <summary>
    /// Returns false, after showing the error, when saving throws.
    /// </summary>
    public bool SaveAndSetDefaultConfig()
    {
        try
        {
            // An exception of any type becomes a message box and a false result.
            _repository.SaveAndSetCurrentRepWithEvent();
        }
        catch (Exception e)
        {
            MessageBox.Show(e.Message);
            return false;
        }
        return true;
    }

    private void SaveConfig()
    {
        // When Nodes is not a TConfigurationVm, the as-cast yields null and the call is silently
        // skipped; an error from the save appears in a message box.
        try
        {
            (Window.Nodes as TConfigurationVm)?.SaveConfig();
        }
        catch (Exception e)
        {
            MessageBox.Show(e.Message);
        }
    }
    
    private void SaveAsConfig()
    {
        // Same pattern as SaveConfig, calling SaveAsConfig on Nodes.
        try
        {
            (Window.Nodes as TConfigurationVm)?.SaveAsConfig();
        }
        catch (Exception e)
        {
            MessageBox.Show(e.Message);
        }
    }
    
    private void RenameConfig()
    {
        // Same pattern as SaveConfig, calling RenameConfig on Nodes.
        try
        {
            (Window.Nodes as TConfigurationVm)?.RenameConfig();
        }
        catch (Exception e)
        {
            MessageBox.Show(e.Message);
        }
    }
}
