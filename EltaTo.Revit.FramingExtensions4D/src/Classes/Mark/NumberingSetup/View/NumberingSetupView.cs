/*
 * Opens the numbering setup as a modal tree configuration window for the active Revit document.
 * The tree view is hidden, so only the current configuration's tabs show.
 */
using System;
using EltaTo.CommonControls.UI.TreeConfiguration;
using EltaTo.Common.UI;
using EltaTo.ElementExtentions;
using EltaTo.Utilities.AppDomainUtils;
using Autodesk.Revit.UI;
using Ac.Gui.Forms;


namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View
{
    public class NumberingSetupView : TMainWindow2Shower<NumberingSetupTreeWindowVm>
    {
        public NumberingSetupView()
            : base("B6B08A2C-1B28-4F72-875B-40965A8DE127")
        {
        }

        public static bool? ShowForm(UIApplication uiApp, string caption)
        {
            var m = new TMainWindow2Shower<NumberingSetupTreeWindowVm>("B6B08A2C-1B28-4F72-875B-40965A8DE127");
            try
            {
                TreeConfigWindowHelper.SetTemplateDictionaries(m.Form);
                m.ConfigManager = new NumberingSetupConfigurationManager(m.Form, uiApp.ActiveUIDocument.Document, "");
                m.Form.DocHolder = new DocumentContainer(uiApp, false);
                m.HideTreeView();
                
                m.Form.BindCurrentConfig(m.ConfigManager.GetCurentConfigVM());

                m.Form.Width = 780;
                m.Form.Height = 920;
                m.Form.HelpUrl = ConfigAppDomain.GetHelpUrl();
                m.Form.Title = caption;

                // Any change of list selection switches the tab control to index 2. An exception
                // from that switch is ignored so the selection change itself still completes.
                m.Form.listBox.SelectionChanged += (sender, args) =>
                {
                    try
                    {
                        m.Form.tc.SelectedIndex = 2;
                    }
                    catch
                    {
                    }
                };

                // Window settings are bound to a file named NumberingSetupWindowSettings.xml
                // before the dialog opens.
                ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(m.Form, "NumberingSetupWindowSettings.xml");
                return m.Form.ShowDialog();
            }
            catch (Exception ex)
            {
                // On any failure while building or showing the window, the error is shown,
                // WasAlreadyOpened is reset and the method returns null instead of a dialog
                // result.
                ExceptionHandler.Show(ex);
                m.WasAlreadyOpened = false;
            }
            return null;
        }
    }
}
