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
    /// Shows the dialog modally with the tree and the configuration controls hidden, so only the
    /// current configuration's tables are visible. Returns the ShowDialog result, or null after an
    /// error has been shown.
    /// </summary>
    public static bool? ShowForm(UIApplication uiApp, string caption)
    {
        var vClassObject = new TMainWindow2Shower<TrussMemberMarkTreeWindowVm>("F303A599-FD3A-4066-B4C3-1CCDA289093B");
        try
        {
            TreeConfigWindowHelper.SetTemplateDictionaries(vClassObject.Form);
            TreeConfigWindowHelper.SetTrussNumberingTemplateDictionaries(vClassObject.Form);
            // Needs an open document: with none, ActiveUIDocument is null and the exception path
            // runs.
            vClassObject.ConfigManager = new TrussMemberMarkConfigurationManager(vClassObject.Form, uiApp.ActiveUIDocument.Document);
            vClassObject.Form.DocHolder = new DocumentContainer(uiApp);
            vClassObject.HideTreeView();
            vClassObject.HideConfigurationControls(); 
            // Must come after ConfigManager is assigned, because the current configuration VM is
            // taken from it.
            vClassObject.Form.BindCurrentConfig(vClassObject.ConfigManager.GetCurentConfigVM());
            vClassObject.Form.Width = 840;  
            vClassObject.Form.Height = 200;
            vClassObject.Form.HelpUrl = ConfigAppDomain.GetHelpUrl();
            vClassObject.Form.Title = caption;
            ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(vClassObject.Form, "TrussMemberMarkWindowSettings.xml");
            return vClassObject.Form.ShowDialog();
        }
        catch (Exception vE)
        {
            Ac.Gui.Forms.ExceptionHandler.Show(vE);
            vClassObject.WasAlreadyOpened = false;
        }
        return null;
    }
}                               
