/*
 * Opens the truss member mark configuration as a modal dialog. ShowForm builds a
 * tree-configuration window around a TrussMemberMarkConfigurationManager for the active document.
 * It hides the tree and the configuration selection controls so that only the current
 * configuration's tabs are visible, then binds that configuration and shows the window.
 */
using System;
using System.Windows;
using EltaTo.Common.UI;
using EltaTo.CommonControls.UI.TreeConfiguration;
using EltaTo.CommonControls.UI.TreeConfiguration.Configuration;
using EltaTo.ElementExtentions;
using EltaTo.Utilities.AppDomainUtils;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.FramingExtensions4D.TrussRT.TrussMemberMark.View;

public class TrussMemberMarkView : TMainWindow2Shower<TrussMemberMarkTreeWindowVm>
{
    public TrussMemberMarkView()
        : base("F303A599-FD3A-4066-B4C3-1CCDA289093B")
    {
    }

    /// <summary>
    /// Returns the dialog result. If any step throws, the error is reported, WasAlreadyOpened is
    /// reset to false, and null is returned.
    /// </summary>
    public static bool? ShowForm(UIApplication uiApp, string caption)
    {
        var shower = new TMainWindow2Shower<TrussMemberMarkTreeWindowVm>("F303A599-FD3A-4066-B4C3-1CCDA289093B");
        try
        {
            TreeConfigWindowHelper.SetTemplateDictionaries(shower.Form);
            TreeConfigWindowHelper.SetTrussNumberingTemplateDictionaries(shower.Form);
            shower.ConfigManager = new TrussMemberMarkConfigurationManager(shower.Form, uiApp.ActiveUIDocument.Document);
            shower.Form.DocHolder = new DocumentContainer(uiApp);
            shower.HideTreeView();
            shower.HideConfigurationControls(); 
            // Binding comes after the manager is assigned, because it reads the current
            // configuration from that manager.
            shower.Form.BindCurrentConfig(shower.ConfigManager.GetCurentConfigVM());
            shower.Form.Width = 840;  
            shower.Form.Height = 200;
            shower.Form.HelpUrl = ConfigAppDomain.GetHelpUrl();
            shower.Form.Title = caption;
            ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(shower.Form, "TrussMemberMarkWindowSettings.xml");
            return shower.Form.ShowDialog();
        }
        catch (Exception ex)
        {
            Ac.Gui.Forms.ExceptionHandler.Show(ex);
            shower.WasAlreadyOpened = false;
        }
        return null;
    }
}                               
