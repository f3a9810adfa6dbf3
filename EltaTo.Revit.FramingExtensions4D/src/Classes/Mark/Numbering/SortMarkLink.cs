/*
 * Describes where sort-mark configurations are found: either in a fixed user folder or at the path
 * held in the first item. The user folder is filled from the component library on first use.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;
using EltaTo.CollectionExtensions;
using EltaTo.Revit.FramingExtensions4D.Classes.Library;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Utilities;
using EltaTo.Utilities.AppDomainUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.Numbering;

public class SortMarkLink
{
	public List<MultiSelectItemWithBrowseCommandModel> Items { get; set; } = new List<MultiSelectItemWithBrowseCommandModel>();

	[XmlIgnore]
	public string SelectColumnCaption { get; set; } = "";

	[XmlIgnore]
	public string DisplayColumnCaption { get; set; } = FramingLocalizationUtils.GetString("labelSortMarkConfigsPath", "");

	public SortMarkConfigurationsLocation ConfigurationLocationType { get; set; }

	[XmlIgnore]
	public Visibility SelectCheckboxVisibility => Visibility.Collapsed;

	public string GetPath()
	{
		if (ConfigurationLocationType == SortMarkConfigurationsLocation.UserSortMarkFolder)
		{
			return GetUserSortMarkPath();
		}
		// For any location type other than the user folder, the first item's Item string is taken
		// as the path.
		return Items.First().Item;
	}

	public string GetUserSortMarkPath()
	{
		// Built on the folder without the unit prefix, so one SortMark folder serves both unit
		// systems. It is seeded from the library before the path is returned.
		string sortMarkFolder = Path.Combine(NumberingSetupRepository.GetPathToConfigs(addMetricImperial: false), "SortMark");
		CopyUserSortMarkFilesFromLibrary(sortMarkFolder);
		return sortMarkFolder;
	}

	private void CopyUserSortMarkFilesFromLibrary(string path)
	{
		try
		{
			if (!Directory.Exists(path))
			{
				InputOutputUtilities.CreateDirectory(path);
			}
			// Library files are copied only when the folder and all its subfolders hold no files,
			// so existing user files are never overwritten.
			if (!Directory.GetFiles(path, "*", SearchOption.AllDirectories).Any())
			{
				string libraryFolder = Path.Combine(ConfigAppDomain.GetComponentLibaryPathToMetricOrImperial(), "Numbering Setup Configurations", "SortMark");
				if (InputOutputUtilities.DirectoryExists(libraryFolder))
				{
					InputOutputUtilities.CopyDirectoryAndSubDirectories(libraryFolder, path, forceCopy: true);
				}
			}
		}
		catch
		{
		}
	}
}
