/*
 * Builds the workshop drawing configuration window for the Revit document given to the
 * constructor. InitWorkshopDrawingForm creates a MainWindow for the frame host type and attaches
 * the help URL. It wires a dimensioning callback into the visibility settings before passing them
 * to Init. After Init it applies localized captions, a fixed size and hidden configuration panels.
 * Window settings are bound to a file last.
 */
using System.Windows;
using Ac.Mui;
using EltaTo.Revit.FramingExtensions4D.Classes.Dimensions;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.Views;
using EltaTo.Revit.FramingExtensions4D.Forms;
using Autodesk.Revit.DB;
using Path = System.IO.Path;
using EltaTo.Common.UI;
using EltaTo.Utilities.AppDomainUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.FramingDimensionConfig;

public class FramingWorkshopConfigShower
{
    #region Attributes
    private Document _doc;
    #endregion

    #region Constructors
    public FramingWorkshopConfigShower(Document doc)
    {
        _doc = doc;
    }
    #endregion
    #region Methods
    public MainWindow InitWorkshopDrawingForm(string currentConfigurationName, bool isEditConfiguration)
    {
        MainWindow wnd=new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE);
        wnd.HelpURl = ConfigAppDomain.GetHelpUrl("");
        var wndVisibility = AssemblyViewConfigVisibility.GetSmartAssembliesSettings();
        // The callback is set before Init, so Init receives visibility settings that can already
        // open the dimensioning configuration window.
        wndVisibility.ShowDimensionigWindow = new FramingAssemblyDimensionConfigurationsShower().ShowDimensioningConfigWindow;

        wnd.Init(wndVisibility, _doc, currentConfigurationName);
        wnd.Title=Localization.GetString("cWorkshopDrawingConfig");
        wnd.labelConfiguration.Content= Localization.GetString("cWorkshopDrawingConfig");
        wnd.SaveAsMenuItem.Content=Localization.GetString("buttonDuplicate");
        wnd.RenameMenuItem.Content= Localization.GetString("buttonRename");
       wnd.btSaveA.Visibility=Visibility.Visible;
       wnd.buttonCancel.Content = Localization.GetString("buttonCancel", "Cancel");
       wnd.buttonCancel.Visibility = Visibility.Collapsed;
       wnd.Width = 1640;
       wnd.Height=611;
       wnd.buttonOk.Content=Localization.GetString("globalCaptionSaveAndClose");
       wnd.configGrid.Visibility=Visibility.Collapsed;
       wnd.configBorder.Visibility=Visibility.Collapsed;
       // In edit mode the configuration combo box and the rename, duplicate and delete items are
       // disabled, so only the configuration named by currentConfigurationName can be worked on.
       if(isEditConfiguration)
       { 
           wnd.RenameMenuItem.IsEnabled=false;
        wnd.SaveAsMenuItem.IsEnabled=false;
        wnd.DeleteMenuItem.IsEnabled=false;
        wnd.cbConfigsA.IsEnabled=false;
       }
        wnd.ProjectDocument=_doc;
        
       ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(wnd,"WorkShopWindowSettings.xml",true,true);
        // The window is returned without being shown; the caller decides how to display it.
        return wnd;
    }
    #endregion
}
