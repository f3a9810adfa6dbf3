/*
 * Shared base for configuration managers: it holds the Revit document, the main window, the folder
 * of configuration files, the default configuration name and the combo box that lists
 * configurations. The constructor sets only the document and window, so callers must set
 * PathToConfigs before DeleteFile is used. DeleteFile swallows every error.
 */
using EltaTo.CommonControls.UI.TreeConfiguration;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.Revit.FramingExtensions4D.Forms;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using EltaTo.Utilities;
using Autodesk.Revit.DB;
using System.IO;
using System.Windows.Controls;
using ApplicationData = EltaTo.Utilities.AppDomainUtils.ApplicationData;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers
{
    public class ConfigManagerBaseW
    {

        public ConfigManagerBaseW(Document doc, MainWindow form)
        {
            Doc = doc;
            Window = form;
        }

        public Document Doc { get; set; }
        
        public MainWindow Window { get; set; }
        public string PathToConfigs { get; set; }

        public string DefaultConfigName { get; set; }

        public ComboBox CbConfigs { get; set; }

        public void DeleteFile(string fileName)
        {

            try
            {

                // The full path is the folder plus the bare name plus ".xml". For example, folder
                // "C:\cfg" and name "Walls" give "C:\cfg\Walls.xml".
                ApplicationData.DeleteFileByFullPath(Path.Combine(PathToConfigs, fileName) + ".xml");
            }
            catch { }
        }



    }
}
