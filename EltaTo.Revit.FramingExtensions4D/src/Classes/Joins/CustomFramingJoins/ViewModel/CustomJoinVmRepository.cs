/*
 * Loads and stores custom join configurations for one join identity, and builds its folder from
 * that identity. GetCustomJoinRepository sets Identity and calls Init. When nothing was loaded, it
 * tries migration from the T folder and otherwise writes a default configuration, then reloads.
 * The path is a join-kind folder name, optionally nested under a frame-type folder, plus the
 * configuration prefix folder. Creating either folder for the first time copies files from the
 * older layout. After reading, each configuration gets the repository identity and any missing
 * trimmer data.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Autodesk.Revit.UI;
using EltaTo.CollectionExtensions;
using EltaTo.Repository.Repositories.Implementations;
using EltaTo.Common.UI;
using EltaTo.Repository.Common;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.MarkupExtensions;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using EltaTo.Utilities;
using EltaTo.Wpf.Extensions.Enums;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB.Structure;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;

public class CustomJoinVmRepository : GenericRepository<CustomJoinVm>
{
	/// <summary>
	/// CheckIfAnyAvailable compares against this name to decide whether a migrated set still needs
	/// the default written.
	/// </summary>
	public static string DefaultConfigurationName = "Default Configuration";

	/// <summary>
	/// Used in both directions: frame type to folder name, and folder name back to frame type.
	/// Values should stay distinct so the reverse lookup has one answer.
	/// </summary>
	public static Dictionary<ConfigurationType, string> FolderNames = new Dictionary<ConfigurationType, string>
	{
		{
			ConfigurationType.NONE,
			"-- None --"
		},
		{
			ConfigurationType.Batting,
			"Batten"
		},
		{
			ConfigurationType.SecondaryFrame,
			"Secondary Frame"
		},
		{
			ConfigurationType.Siding,
			"Roofing"
		},
		{
			ConfigurationType.Steel,
			"Steel Frame"
		},
		{
			ConfigurationType.VerticalSiding,
			"Vertical Siding"
		},
		{
			ConfigurationType.Wood,
			"Frame"
		},
		{
			ConfigurationType.WoodLog,
			"Wood Log"
		},
		{
			ConfigurationType.WoodNailer,
			"Vertical Nailer"
		}
	};

	/// <summary>
	/// GetPath reads this, so the factory sets it in the object initializer before Init.
	/// </summary>
	public CustomJoinTypeIdentity Identity { get; set; }

	private CustomJoinVmRepository()
		: base(false)
	{
	}

	/// <summary>
	/// Order matters: Identity first, then Init to load, then the empty check, which may write
	/// files and reload.
	/// </summary>
	public static CustomJoinVmRepository GetCustomJoinRepository(CustomJoinTypeIdentity customJoinIdentity)
	{
		CustomJoinVmRepository repository = new CustomJoinVmRepository
		{
			Identity = customJoinIdentity
		};
		repository.Init();
		repository.CheckIfAnyAvailable();
		return repository;
	}

	/// <summary>
	/// Cases: if configurations exist, nothing happens. If migration copied some, the default is
	/// added only when none of them is named Default Configuration. If migration copied nothing,
	/// the default is always written.
	/// </summary>
	private void CheckIfAnyAvailable()
	{
		if (base.Configurations.Any())
		{
			return;
		}
		if (new SeparateCustomJoinsFromTFolderMigrator().OnEmptyRepository(this))
		{
			ReLoad();
			// All returns true when no migrated configuration carries the default name, so a
			// migrated default is not duplicated.
			if (base.Configurations.All((DeserializedObjectFromFile<CustomJoinVm> x) => x.Item.ConfigurationName != DefaultConfigurationName))
			{
				GetDefaultConfigThenEmpty(Identity).Persist();
			}
		}
		else
		{
			GetDefaultConfigThenEmpty(Identity).Persist();
		}
		// Reload so that Configurations includes the files just persisted.
		ReLoad();
	}

	/// <summary>
	/// Every call returns the same name and fixed GUID with IsPedefinedConfig set. Ridge-like
	/// identities get one item on ExternalSide1. All others get two standard items with depth by
	/// layer, the second rotated 90 degrees to the internal side.
	/// </summary>
	public static CustomJoinVm GetDefaultConfigThenEmpty(CustomJoinTypeIdentity identity)
	{
		CustomJoinVm customJoinVm = new CustomJoinVm
		{
			ConfigurationName = DefaultConfigurationName,
			GUID = "6EA1B26B-37FE-482B-B1E6-39F32D67C063",
			IsPedefinedConfig = true,
			Identity = identity,
			Items = new ObservableCollectionEx<ItemInJoinVm>()
		};
		if (identity.IsRidgeLikeWithTwoPredefinedPositions() || identity.IsCrippleRidgePlacesAsStud())
		{
			customJoinVm.Items.Add(new ItemInJoinVm
			{
				Count = 1,
				Position = JoinItemPossition.ExternalSide1
			});
		}
		else
		{
			customJoinVm.Items.Add(new ItemInJoinVm
			{
				Count = 1,
				Position = JoinItemPossition.Standart,
				DepthByLayer = true
			});
			customJoinVm.Items.Add(new ItemInJoinVm
			{
				Count = 1,
				Position = JoinItemPossition.Standart,
				Rotate90 = true,
				RotatedPosition = JoinItemRotatedPositionType.Internal,
				DepthByLayer = true
			});
		}
		return customJoinVm;
	}

	public override string GetPath()
	{
		return GetPathToConfigs(Identity);
	}

	/// <summary>
	/// This does not call the base handling. It only fixes up each item and returns the same
	/// sequence.
	/// </summary>
	protected override IEnumerable<DeserializedObjectFromFile<CustomJoinVm>> OnAllConfigurationsWasReadFromRepository(IEnumerable<DeserializedObjectFromFile<CustomJoinVm>> configs)
	{
		configs?.ForEachExt(delegate(DeserializedObjectFromFile<CustomJoinVm> x)
		{
			InitAfterDeserialize(x?.Item, Identity);
		});
		return configs;
	}

	/// <summary>
	/// A null config is a no-op. Items whose TrimmerData is null get a new instance. The identity
	/// is overwritten only when both it and the config are non-null. Exceptions are ignored.
	/// </summary>
	public static void InitAfterDeserialize(CustomJoinVm config, CustomJoinTypeIdentity identity)
	{
		try
		{
			if (config != null)
			{
				ObservableCollectionEx<ItemInJoinVm> items = config.Items;
				if (items != null)
				{
					items.Where((ItemInJoinVm x) => x.TrimmerData == null).ForEachExt(delegate(ItemInJoinVm x)
					{
						x.TrimmerData = new TrimmerData();
					});
				}
			}
			if (identity != null && config != null)
			{
				config.Identity = identity;
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Example: a stud identity without frame-type separation gives base, then Stud, then the
	/// prefix folder. The old-layout migration runs only when that prefix folder is first created.
	/// The path is returned even if creation fails.
	/// </summary>
	public static string GetPathToConfigs(CustomJoinTypeIdentity identity)
	{
		string configurationFolderName = GetConfigurationFolderName(identity);
		string joinFolder = Path.Combine(GetPathBase(), configurationFolderName);
		string configFolder = Path.Combine(GetPathBase(), configurationFolderName, GLOBAL_PARAMETERS.CONF_PREFIX);
		try
		{
			if (!Directory.Exists(configFolder))
			{
				Directory.CreateDirectory(configFolder);
				// Copies the XML files at the root of the join folder into new Metric and Imperial
				// subfolders.
				MigrateFromCommonOldFolderToNewSeparateMetricImperial(joinFolder);
			}
		}
		catch
		{
		}
		return configFolder;
	}

	public static string GetPathBase()
	{
		return Path.Combine(ConfigurationRepositoryPathUtils.GetFramingToolsMainToolFolder(), "CustomFramingJoins");
	}

	/// <summary>
	/// The first matching check wins. An identity matching both IsCrippleRidgePlacesAsStud and
	/// IsRidge goes to "Stepped Ridge" because that check comes first. A header/sill identity with
	/// another stud type keeps "Invalid". Anything unmatched falls to F, L or T by connection type.
	/// </summary>
	public static string GetConfigurationFolderName(CustomJoinTypeIdentity identity)
	{
		string folderName = "Invalid";
		if (identity.IsCustomHeadersSills())
		{
			switch (identity.StudType)
			{
			case StudType.HeaderStud:
				folderName = "Header";
				break;
			case StudType.SillStud:
				folderName = "Sill";
				break;
			case StudType.TopSupportHeaderStud:
				folderName = "TopSupportHeader";
				break;
			}
		}
		else if (identity.IsKing())
		{
			folderName = "King";
		}
		else if (identity.IsTrimmer())
		{
			folderName = "Trimmer";
		}
		else if (identity.IsSimpleTopBottomTrimmer())
		{
			folderName = "Top Bottom Trimmer";
		}
		else if (identity.IsSimpleTopBottomCripple())
		{
			folderName = "Top Bottom Cripple";
		}
		else if (identity.IsJoinedBottomTrimmer())
		{
			folderName = "Joined Bottom Trimmer";
		}
		else if (identity.IsVerticalAdditional())
		{
			folderName = "VerticalBlock";
		}
		else if (identity.IsCrippleRidgePlacesAsStud())
		{
			folderName = "Stepped Ridge";
		}
		else if (identity.IsRidge())
		{
			folderName = "Ridge";
		}
		else if (identity.IsStud())
		{
			folderName = "Stud";
		}
		else if (identity.IsPlate())
		{
			folderName = "Plate";
		}
		else if (identity.IsNogging())
		{
			folderName = "BNB";
		}
		else
		{
			folderName = "F";
			if (WallJoinTypeUtils.IsLJoin(identity.ConnectionType))
			{
				folderName = "L";
			}
			else if (WallJoinTypeUtils.IsTJoin(identity.ConnectionType))
			{
				folderName = "T";
			}
		}
		// Example: a Wood identity of kind Stud becomes Frame\Stud. The first time that folder is
		// created, Metric and Imperial files are copied from the unseparated Stud folder. A NONE
		// frame type keeps the flat name.
		if (GLOBAL_SETTINGS.SeparateCustomJoinConfigsByFrameType && identity.FrameType != ConfigurationType.NONE)
		{
			string frameTypeJoinFolder = Path.Combine(GetFrameTypeFolderName(identity.FrameType), folderName);
			try
			{
				string frameTypeJoinPath = Path.Combine(GetPathBase(), frameTypeJoinFolder);
				if (!Directory.Exists(frameTypeJoinPath))
				{
					Directory.CreateDirectory(frameTypeJoinPath);
					MigrateToSeparateFoldersByFrameType(Path.Combine(GetPathBase(), folderName), Path.Combine(GetPathBase(), frameTypeJoinFolder));
				}
			}
			catch
			{
			}
			folderName = frameTypeJoinFolder;
		}
		return folderName;
	}

	/// <summary>
	/// An unmapped type falls back to the NONE folder name, "-- None --".
	/// </summary>
	public static string GetFrameTypeFolderName(ConfigurationType ct)
	{
		if (FolderNames.ContainsKey(ct))
		{
			return FolderNames[ct];
		}
		return FolderNames[ConfigurationType.NONE];
	}

	/// <summary>
	/// A name that matches no value maps to NONE, the same as the None folder itself.
	/// </summary>
	public static ConfigurationType GetFrameTypeFromFolderName(string folderName)
	{
		foreach (KeyValuePair<ConfigurationType, string> entry in FolderNames)
		{
			if (entry.Value == folderName)
			{
				return entry.Key;
			}
		}
		return ConfigurationType.NONE;
	}

	public static ConfigurationType GetNoneConfigurationType()
	{
		return ConfigurationType.NONE;
	}

	/// <summary>
	/// Copy errors are ignored per file, so an existing target file is left as is. An old file is deleted
	/// only when both of its copies exist.
	/// </summary>
	private static void MigrateFromCommonOldFolderToNewSeparateMetricImperial(string oldPath, bool deleteOldFiles = true)
	{
		try
		{
			string metricFolder = Path.Combine(oldPath, "Metric");
			string imperialFolder = Path.Combine(oldPath, "Imperial");
			InputOutputUtilities.CreateDirectory(metricFolder);
			InputOutputUtilities.CreateDirectory(imperialFolder);
			// TopDirectoryOnly keeps the new Metric and Imperial subfolders out of the file list.
			string[] files = Directory.GetFiles(oldPath, "*.xml", SearchOption.TopDirectoryOnly);
			foreach (string path in files)
			{
				try
				{
					File.Copy(path, Path.Combine(metricFolder, Path.GetFileName(path)));
				}
				catch
				{
				}
			}
			foreach (string path in files)
			{
				try
				{
					File.Copy(path, Path.Combine(imperialFolder, Path.GetFileName(path)));
				}
				catch
				{
				}
			}
			if (!deleteOldFiles)
			{
				return;
			}
			foreach (string path in files)
			{
				try
				{
					if (File.Exists(Path.Combine(metricFolder, Path.GetFileName(path))) && File.Exists(Path.Combine(imperialFolder, Path.GetFileName(path))))
					{
						File.Delete(path);
					}
				}
				catch
				{
				}
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Copies without deleting. File.Copy does not overwrite, so existing targets stay as they are.
	/// If the old Metric folder is missing, GetFiles throws and the outer catch skips the Imperial
	/// copy as well.
	/// </summary>
	private static void MigrateToSeparateFoldersByFrameType(string oldPath, string newPath)
	{
		try
		{
			string oldMetricFolder = Path.Combine(oldPath, "Metric");
			string oldImperialFolder = Path.Combine(oldPath, "Imperial");
			string newMetricFolder = Path.Combine(newPath, "Metric");
			string newImperialFolder = Path.Combine(newPath, "Imperial");
			InputOutputUtilities.CreateDirectory(newMetricFolder);
			InputOutputUtilities.CreateDirectory(newImperialFolder);
			string[] files = Directory.GetFiles(oldMetricFolder, "*.xml", SearchOption.TopDirectoryOnly);
			foreach (string path in files)
			{
				try
				{
					File.Copy(path, Path.Combine(newMetricFolder, Path.GetFileName(path)));
				}
				catch
				{
				}
			}
			files = Directory.GetFiles(oldImperialFolder, "*.xml", SearchOption.TopDirectoryOnly);
			foreach (string path in files)
			{
				try
				{
					File.Copy(path, Path.Combine(newImperialFolder, Path.GetFileName(path)));
				}
				catch
				{
				}
			}
		}
		catch
		{
		}
	}
}
