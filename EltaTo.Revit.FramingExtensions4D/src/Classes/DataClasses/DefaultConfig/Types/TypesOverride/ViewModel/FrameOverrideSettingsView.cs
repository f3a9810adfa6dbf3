/*
 * Opens the frame override settings dialog modally for the active Revit document. ShowForm merges
 * the override templates into the form resources and attaches the configuration manager and
 * document container. It then hides the tree view, binds the current configuration's view model,
 * sizes the window and binds its settings to a file. Only after all that does it show the dialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using EltaTo.CommonControls.UI.TreeConfiguration;
using EltaTo.Common.UI;
using EltaTo.ElementExtentions;
using EltaTo.Utilities.AppDomainUtils;
using Ac.Gui.Forms;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel
{
    public class FrameOverrideSettingsView : TMainWindow2Shower<FrameOverrideSettingsTreeWindowVm>
    {
        public FrameOverrideSettingsView() : base("B6B08A2C-1B28-4F72-875B-40965A8DE127")
        {

        }

        public static bool? ShowForm(Autodesk.Revit.UI.UIApplication uiApp, string caption)
        {
            var window = new FrameOverrideSettingsView();

            try
            {
                // The templates are merged before the manager and view models are created.
                SetTemplateDictionaries(window.Form);

                // The manager must exist before BindCurrentConfig asks it for the current
                // configuration view model. No configuration name is passed, so the default
                // activateConfiguration value is used.
                window.ConfigManager = new FrameOverrideSettingsConfigurationManager(window.Form, uiApp.ActiveUIDocument.Document);
                window.Form.DocHolder = new DocumentContainer(uiApp);

                window.HideTreeView();

                window.Form.BindCurrentConfig(window.ConfigManager.GetCurentConfigVM());
                // The minimum width equals the initial width, 1040, so the window cannot be made
                // narrower. Height starts at 700 with no minimum set here.
                window.Form.Width = window.Form.MinWidth = 1040;
                window.Form.Height = 700;
                window.Form.HelpUrl = ConfigAppDomain.GetHelpUrl();
                window.Form.Title = caption;

                ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(window.Form, 
                    "FrameOverridesWindowSettings.xml", 
                    initializeViewFromGlobalSettings: true);

                // The dialog result is returned. Null is returned only when setup or the dialog
                // throws, after the error is shown and WasAlreadyOpened is reset to false.
                return window.Form.ShowDialog();

            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(ex);
                window.WasAlreadyOpened = false;
            }

            return null;
        }

        // Need for DataGrid style design-time support
        private static void SetTemplateDictionaries(TreeConfigMainWindow window)
        {
            // The dictionary is loaded through a pack URI that points into this assembly.
            var initValues = new ResourceDictionary {Source = new Uri("pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component\\Classes\\DataClasses\\DefaultConfig\\Types\\TypesOverride\\View\\FrameOverrideTemplates.xaml", UriKind.RelativeOrAbsolute)};
            window.Resources.MergedDictionaries.Add(initValues);
        }
    }
}
