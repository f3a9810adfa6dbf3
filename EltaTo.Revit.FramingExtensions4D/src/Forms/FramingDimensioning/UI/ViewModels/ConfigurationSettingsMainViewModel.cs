/*
 * Hosts the settings editor for one measure configuration in a dialog and commits or rolls back
 * its edits when the dialog closes. It listens on the event aggregator for
 * MeasureConfigurationChangeEvent. For each incoming configuration it migrates the text-note tags,
 * moves the validation-error subscription to the new settings and hands them to the inner
 * ConfigurationSettingsViewModel. OK is enabled only while the current settings are valid; the
 * Close event then accepts the changes after OK and rejects them after Cancel.
 */
namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    using System;
    using System.ComponentModel;
    
    using Prism.Events;

    using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
    using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events;
    using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
    using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;

    using EltaTo.Wpf.Extensions.Base;

    public class ConfigurationSettingsMainViewModel : ViewModelBaseForDetails
    {
        #region  Fields

        private readonly IEventAggregator _eventAggregator;

        #endregion

        #region  Constructors

        public ConfigurationSettingsMainViewModel(
            ConfigurationSettingsViewModel configurationSettingsViewModel,
            IEventAggregator eventAggregator)
        {
            ConfigurationSettingsViewModel = configurationSettingsViewModel;
            _eventAggregator = eventAggregator;

            Initialize();
        }

        #endregion

        #region Properties

        public ConfigurationSettingsViewModel ConfigurationSettingsViewModel { get; private set; }

        #region Commands

        public RelayCommand OkCommand { get; private set; }

        public RelayCommand CancelCommand { get; private set; }

        #endregion

        #endregion

        #region CommandMethods

        private void ExecutOkCommand(object obj)
        {
            CloseView(true);
        }

        /// <summary>
        /// Returns false until a configuration has arrived through the change event, so OK stays
        /// disabled before the first one.
        /// </summary>
        private bool CanExecutOkCommand(object obj)
        {
            if (ConfigurationSettingsViewModel.ConfigurationSettings == null)
            {
                return false;
            }
            return ConfigurationSettingsViewModel.ConfigurationSettings.IsValid;
        }
        private void ExecuteCancelCommand(object obj)
        {
            CloseView(false);
        }

        #endregion

        #region HelperMethods

        /// <summary>
        /// The new settings are subscribed before the old ones are unsubscribed. The old wrapper is
        /// still the inner view model's current settings at that point, because it is replaced only
        /// on the last line.
        /// </summary>
        private void ChangeConfigurationSettings(MeasureConfigurationWrapper configuration)
        {
            // Migration runs on every incoming configuration before its settings are shown.
            configuration.Model.MigrateCreateTextNotesTagsFromOldToNew();
            configuration.Settings.ErrorsChanged += UpdateCanExecute;
            if (ConfigurationSettingsViewModel.ConfigurationSettings != null)
            {
                ConfigurationSettingsViewModel.ConfigurationSettings.ErrorsChanged -= UpdateCanExecute;
            }
            ConfigurationSettingsViewModel.ChangeConfigurationSettings(configuration.Settings,configuration);
        }

        private void UpdateCanExecute(object sender, DataErrorsChangedEventArgs e)
        {
            OkCommand.OnCanExecuteChanged();
        }

        /// <summary>
        /// Runs on the Close event with the dialog result: true accepts the edits on the current
        /// settings wrapper, false rolls them back.
        /// </summary>
        private void CancelChanges(bool save)
        {
            if (save)
            {
                ConfigurationSettingsViewModel.ConfigurationSettings.AcceptChanges();
            }
            else
            {
                ConfigurationSettingsViewModel.ConfigurationSettings.RejectChanges();
            }
        }

        #endregion

        #region PrivateMethods

        private void Initialize()
        {
            // Attached first, so closing settles pending edits whichever command closed the view.
            Close+= CancelChanges;
            SubscribeEvents();
            InitializeCommands();
        }

        private void SubscribeEvents()
        {
            _eventAggregator.GetEvent<MeasureConfigurationChangeEvent>().Subscribe(ChangeConfigurationSettings);
        }

        private void InitializeCommands()
        {
            OkCommand = new RelayCommand(ExecutOkCommand, CanExecutOkCommand);
            CancelCommand = new RelayCommand(ExecuteCancelCommand);
        }

        #endregion
    }
}
