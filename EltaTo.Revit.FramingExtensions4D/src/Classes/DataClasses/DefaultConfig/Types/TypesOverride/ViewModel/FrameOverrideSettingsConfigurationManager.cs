/*
 * Drives the tree-configuration dialog for frame type overrides. It builds a view model for each
 * configuration read from the document's override repository and keeps the Save, Save As and OK
 * buttons and a warning label in step with whether the current configuration is valid. Validation
 * runs once the form has rendered and again on each configuration change. Each pass goes through
 * the validator first, then the warning label and OK button, then the save controls. Before a
 * save, the configuration's types are refreshed against the document.
 */
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using EltaTo.CommonControls.UI.TreeConfiguration;
using EltaTo.CommonControls.UI.TreeConfiguration.Configuration;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.Model;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
using EltaTo.Wpf.Styles;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel
{
    public class FrameOverrideSettingsConfigurationManager : GenericConfigManager<FrameTypesOverrideSettings, FrameOverrideSettingsTreeWindowVm>
    {
        private readonly OverridesMissingTypesValidator _validator;
        private Label _labelWarning;

        public FrameOverrideSettingsConfigurationManager(TreeConfigMainWindow form, Document doc, string activateConfiguration = "") 
            : base(FrameOverrideSettingsRepository.GetRepository(doc),
                x => new FrameOverrideSettingsTreeWindowVm(x, doc, form), 
                form, doc, activateConfiguration)
        {
            // The validator is handed form.Close wrapped in a WeakAction, which gives it a way to
            // close the dialog; its third argument is passed as null.
            _validator = new OverridesMissingTypesValidator(form,
                doc,
                null,
                new WeakAction(form.Close));
            // The label is created here, before the first validation on ContentRendered, because
            // ShowHideWarnings sets this label's visibility.
            InitInsertLabel(form);
            // Need to verify estimation button only when data is ready
            form.ContentRendered += (sender, args) =>
                {
                    Validate(GetCurentConfig());
                };
        }

        // Need to verify estimation button when configuration changed
        protected override void OnConfigurationChanged(FrameTypesOverrideSettings configuration)
        {
            Validate(configuration);
        }

        /// <summary>
        /// A null configuration is left as it is.
        /// </summary>
        protected override void BeforeConfigurationSave(FrameTypesOverrideSettings configuration)
        {
            if (configuration != null)
            {
                // updates names in case they are priorily changed
                configuration.RefreshTypesBeforeSave(_doc);
            }
        }

        protected override void RefreshControls()
        {
            var config = GetCurentConfig();
            // Validity is applied to the save controls first, then the base class refreshes its
            // own controls.
            DisableSaveIfConfigurationInvalid(config);
            base.RefreshControls();
        }

        private void DisableSaveIfConfigurationInvalid(FrameTypesOverrideSettings config)
        {
            // With a null configuration both save controls keep whatever enabled state they
            // already had.
            if (config != null)
            {
                _form.btSaveA.IsEnabled = config.IsValid;
                _form.TreeConfigSaveAsMenuItem.IsEnabled = config.IsValid;
            }
        }

        private void Validate(FrameTypesOverrideSettings configuration)
        {
            // Any exception from the validator or the UI updates is caught and ignored, so a step
            // that throws also skips the steps after it.
            try
            {
                _validator?.ConfigurationChanged(configuration);
                ShowHideWarnings(configuration);
                // will only disable save/save as - ui
                DisableSaveIfConfigurationInvalid(configuration);
            }
            catch { }
        }

        /// <summary>
        /// Behaviour of Ok/Cancel/Estimation
        /// </summary>
        /// <param name="config"></param>
        public void ShowHideWarnings(FrameTypesOverrideSettings config)
        {
            // If config is null, reading IsValid throws before either control is touched, and the
            // catch leaves the OK button and the label as they were.
            try
            {
                // Another behaviour for Ok button
                _form.buttonOk.IsEnabled = config.IsValid;
                // The Warning must be informative for user
                _labelWarning.Visibility = config?.IsValid == true ? Visibility.Collapsed : Visibility.Visible;
            }
            catch
            {
                // ignored
            }
        }

        // Add label to the form that will state that types were missing
        private void InitInsertLabel(TreeConfigMainWindow form)
        {
            // The text comes from localization with an English fallback. The label starts
            // collapsed and is inserted at index 0, so it becomes the first child of dockPanel1.
            _labelWarning = new Label()
            {
                Content = Localization.GetString("warningSomeTypesInConfNotFound", "Some types in the configuration were not found in the current project."),
                Visibility = Visibility.Collapsed,
                Margin = (Thickness)Theme.GetResource(ThemeResourceKey.ThemeMargin),
                Style = form.FindResource("ErrorLabelBold") as Style,

            };
            // Insert label on top of the form
            form.dockPanel1.Children.Insert(0, _labelWarning);
        }
    }
}
