/*
 * Opens the hip and valley configuration tree window as a modal dialog. Setup runs only when the
 * shower reports that the window was not already open. It then attaches the configuration manager
 * for the active document, a document container, layout, help, title and saved window settings.
 * The method returns the dialog result, or null when the window was already open or setup threw.
 */
using Ac.WpfControls;
using EltaTo.Common.UI;
using EltaTo.CommonControls.UI.TreeConfiguration;
using EltaTo.ElementExtentions;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Utilities.AppDomainUtils;
using Autodesk.Revit.UI;
using System;
using System.Windows;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    public class TMainWindow2ipValleyVmShower : TMainWindow2Shower<HipValleyVmTreeWindowVM>
    {
        private const string WindowGuid = "9EEE26CF-EA1A-41F1-9FC4-C0588043B109";

        public TMainWindow2ipValleyVmShower() : base(WindowGuid)
        {
        }

        public static bool? ShowForm(UIApplication uiApp)
        {
            // Builds the generic shower with the same window guid, not an instance of this
            // subclass.
            var shower = new TMainWindow2Shower<HipValleyVmTreeWindowVM>(WindowGuid);
            try
            {
                if (!shower.WasAlreadyOpened)
                {
                    new IntegerUpDown();
                    TreeConfigWindowHelper.SetTemplateDictionaries(shower.Form);
                    shower.ConfigManager = new HipValleyConfigVmConfigManager(shower.Form, uiApp.ActiveUIDocument.Document, "");
                    shower.Form.DocHolder = new DocumentContainer(uiApp, false, true);
                    // The first column gets zero width and the splitter is disabled, so only the
                    // remaining panel is visible and it cannot be resized.
                    shower.Form.grid.ColumnDefinitions[0].Width = new GridLength(0d);
                    shower.Form.GridSplitter.IsEnabled = false;
                    shower.Form.BindCurrentConfig(shower.ConfigManager.GetCurentConfigVM());
                    shower.Form.Width = 880d;
                    shower.Form.Height = 600d;
                    shower.Form.HelpUrl = ConfigAppDomain.GetHelpUrl("");
                    shower.Form.Title = FramingLocalizationUtils.GetString("globalCaptionHipValleyConfiguration", "");
                    // Window settings are bound to their file before ShowDialog, which blocks
                    // until the window closes.
                    ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(shower.Form, "HipValleyConfigurationWindowSettings.xml", true, true);
                    return shower.Form.ShowDialog();
                }
            }
            catch (Exception)
            {
            }
            // Reached when the window was already open or an exception occurred during setup.
            return null;
        }
    }
}
