/*
 * Sets up and shows the dimensioning-rule window for a Revit document. ShowSmartAssemblies builds
 * a configuration manager from either a supplied settings list or a configuration name, binds its
 * current configuration into the window, applies captions, size and help link, and ties the
 * window's settings to a file before showing it modal or modeless.
 */
using System;
using System.Collections.Generic;
using EltaTo.CommonControls.UI.TreeConfiguration;
using EltaTo.Common.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Forms
{
  public class TMainWindow2SmartAssembliesShower : TMainWindow2Shower<SmartAssembliesTreeWindowVM>
  {
    public TMainWindow2SmartAssembliesShower(Document doc, string activateConfiguration = "")
      : base("3C281D73-D0B0-4C44-A24B-3CFC23FD0836")
    {
    }

    public static bool? ShowSmartAssemblies(string title, Document document, string helpURl, bool modeless,
      string configurationName, Tuple<List<SmartAssembliesSettingsVM>, int> activeConfigurations = null)
    {
      var form = new TMainWindow2Shower<SmartAssembliesTreeWindowVM>(
        "3C281D73-D0B0-4C44-A24B-3CFC23FD0836");
      // When a window with this identifier is reported as already open, the call ends with null
      // before any configuration manager is built.
      if (form.WasAlreadyOpened)
        return null;

      TreeConfigWindowHelper.SetTemplateDictionaries(form.Form);

      // Item1 holds the settings list and Item2 the index passed with it; without the tuple the
      // manager is built from configurationName.
      if (activeConfigurations != null)
        form.ConfigManager = new ConfigManagerWorkShop(form.Form, document, activeConfigurations.Item1,
          activeConfigurations.Item2);
      else
        form.ConfigManager = new ConfigManagerWorkShop(form.Form, document, configurationName);

      form.Form.BindCurrentConfig(form.ConfigManager.GetCurentConfigVM());
      form.Form.labelConfiguration.Content = Ac.Mui.Localization.GetString("globalCaptionDimensioningRule", "Dimensioning Rule");
      form.Form.Title = title;
      form.Form.Width = 1200;
      form.Form.Height = 700;
      form.Form.HelpUrl = helpURl;
      form.Form.buttonOk.Content = Ac.Mui.Localization.GetString("globalCaptionSaveAndClose", "Save&Close");

      ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(
        form.Form,
        "DimensioningWindowSettings.xml", true, true);
      // The modeless window stays on top and the call returns null at once; the modal path returns
      // the ShowDialog result instead.
      if (modeless)
      {
        form.Form.Topmost = true;
        form.Form.Show();
      }
      else
      {
        return form.Form.ShowDialog();
      }

      return null;
    }
  }
}
