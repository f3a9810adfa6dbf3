/*
 * Holds the Revit document, the owning tree-configuration window, a combo box and a configuration
 * folder shared by configuration handling, and deletes a saved configuration file by name.
 */
using EltaTo.Utilities;
using Autodesk.Revit.DB;
using System.IO;
using System.Windows.Controls;

namespace EltaTo.CommonControls.UI.TreeConfiguration.Configuration;

public class ConfigManagerBase
{
	public string DefaultConfigName { get; set; } = string.Empty;

	public TreeConfigMainWindow Window { get; set; }

	public Document Doc { get; set; }

	public ComboBox CbConfigs { get; set; }

	public string PathToConfigs { get; set; }

	public ConfigManagerBase(Document doc, TreeConfigMainWindow form)
	{
		Doc = doc;
		Window = form;
	}

	public void DeleteFile(string fileName)
	{
		try
		{
			// The name comes without an extension, so "Walls" becomes PathToConfigs/Walls.xml; any
			// failure while deleting is ignored.
			string filePath = Path.Combine(PathToConfigs, fileName) + ".xml";
			AppDomainUtils.ApplicationData.DeleteFileByFullPath(filePath);
		}
		catch
		{
		}
	}
}
