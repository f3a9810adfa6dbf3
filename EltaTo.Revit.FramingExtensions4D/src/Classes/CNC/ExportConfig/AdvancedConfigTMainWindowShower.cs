/*
 * Opens the advanced export configuration window as a modal dialog, tracked by a fixed identifier
 * through TMainWindow2Shower. ShowForm builds and shows the window only when the holder reports it
 * was not already opened. It merges the tab templates, then attaches the document and a config
 * manager, binds the current configuration, sets size and title, and links the window settings to
 * a file. It returns the dialog result, or null when the window is already open or any exception
 * occurs.
 */
using EltaTo.Common.UI;
using EltaTo.CommonControls.UI.TreeConfiguration;
using EltaTo.ElementExtentions;
using System;
using Window = System.Windows.Window;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class AdvancedConfigTMainWindowShower : TMainWindow2Shower<AdvancedConfigTreeWindowVM>
    {
        /// <summary>
        /// Passes the same identifier that ShowForm uses for its holder.
        /// </summary>
        public AdvancedConfigTMainWindowShower(Autodesk.Revit.DB.Document doc, string activateConfiguration = "") : base("5FDF8129-C494-45FB-8EF1-57E175BD377C")
        {
        }

        public static bool? ShowForm(string title, DocumentContainer docH, string helpURl, string configurationsDirectory, AdvancedExportSettingsFiltersVms advancedExportSettingsFiltersVms, AdvancedExportSettingsVisibility advancedExportSettingsVisibilitySettings)
        {
            try
            {
                TMainWindow2Shower<AdvancedConfigTreeWindowVM> holder = new TMainWindow2Shower<AdvancedConfigTreeWindowVM>("5FDF8129-C494-45FB-8EF1-57E175BD377C");
                // When the window is already open, nothing is built and the method returns null.
                if (!holder.WasAlreadyOpened)
                {

                    var resourceDictionary = new System.Windows.ResourceDictionary();
                    // Loads the tab templates from this assembly through a WPF pack URI.
                    resourceDictionary.Source = new Uri("pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component/Classes/CNC/ExportConfig/AdvancedSettingsTabTemplates.xaml", UriKind.RelativeOrAbsolute);
                    holder.Form.Resources.MergedDictionaries.Add(resourceDictionary);
                    holder.Form.DocHolder = docH;
                    holder.ConfigManager = new AdvancedExportConfigConfigManager(holder.Form, docH, configurationsDirectory, advancedExportSettingsFiltersVms, advancedExportSettingsVisibilitySettings);
                    // The config manager has to be assigned first, because it supplies the
                    // configuration that gets bound.
                    holder.Form.BindCurrentConfig(holder.ConfigManager.GetCurentConfigVM());

                    holder.Form.Width = 1151;
                    holder.Form.Height = 720;
                    holder.Form.HelpUrl = helpURl;
                    holder.Form.Title = title;
                    // The window settings file is bound after the size is set.
                    ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(holder.Form, "AdvancedConfigWindowSettings.xml", true, true);
                    // Blocks until the dialog closes and returns its result.
                    return holder.Form.ShowDialog();
                }
            }
            catch (Exception)
            {
            }

            return null;
        }
    }
}
