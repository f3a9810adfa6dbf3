/*
 * Re-checks the layered framing types of stored custom join configurations against the global
 * beams cache, once per structural material type. CheckTypes is the shared step, and
 * CachedCustomJoinVmRepository also calls it while loading. FindTypesAndResaveConfigurations reads
 * every configuration file under the base folder and persists those whose items all had a type
 * definition before the check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using EltaTo.CollectionExtensions;
using EltaTo.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.MarkupExtensions;
using EltaTo.Repository.Common;
using Autodesk.Revit.DB.Structure;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;

public class TemporalyFindTypesByIdCustomConnectionHelper
{
	public void FindTypesAndResaveConfigurations()
	{
		try
		{
			TypesChecker typeChecker = new TypesChecker(GLOBAL_SETTINGS.GlobalBeamsCache.LastSeenTypesFilter);
			foreach (CustomJoinVm config in GetAllCustomConnectionConfigs())
			{
				FindTypesById(config, typeChecker);
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Frame-type folders are recognised by full path. With separation on, only those folders are
	/// read and FrameType is set from the folder name. With separation off, every other folder is
	/// read. AllDirectories picks up the Metric and Imperial files.
	/// </summary>
	public static List<CustomJoinVm> GetAllCustomConnectionConfigs()
	{
		List<string> frameTypeDirectories = new List<string>();
		foreach (object value in Enum.GetValues(typeof(ConfigurationType)))
		{
			frameTypeDirectories.Add(Path.Combine(CustomJoinVmRepository.GetPathBase(), MultilangEnumerationConv.GetMultilanguageString(value)));
		}
		List<CustomJoinVm> configs = new List<CustomJoinVm>();
		if (GLOBAL_SETTINGS.SeparateCustomJoinConfigsByFrameType)
		{
			foreach (string frameTypeDirectory in from d in Directory.GetDirectories(CustomJoinVmRepository.GetPathBase())
				where frameTypeDirectories.Contains(d)
				select d)
			{
				string[] files = Directory.GetFiles(frameTypeDirectory, "*.xml", SearchOption.AllDirectories);
				foreach (string file in files)
				{
					if (EltaTo.Utilities.AppDomainUtils.ApplicationData.DeserializeXmlFromPath(typeof(CustomJoinVm), file, true) is CustomJoinVm customJoinVm)
					{
						try
						{
							// If Identity is null this throws, and the catch still lets the
							// configuration be added.
							customJoinVm.Identity.FrameType = CustomJoinVmRepository.GetFrameTypeFromFolderName(Path.GetFileName(frameTypeDirectory));
						}
						catch
						{
						}
						configs.Add(customJoinVm);
					}
				}
			}
		}
		else
		{
			foreach (string directory in from d in Directory.GetDirectories(CustomJoinVmRepository.GetPathBase())
				where !frameTypeDirectories.Contains(d)
				select d)
			{
				string[] files = Directory.GetFiles(directory, "*.xml", SearchOption.AllDirectories);
				foreach (string file in files)
				{
					if (EltaTo.Utilities.AppDomainUtils.ApplicationData.DeserializeXmlFromPath(typeof(CustomJoinVm), file, true) is CustomJoinVm config)
					{
						configs.Add(config);
					}
				}
			}
		}
		return configs;
	}

	/// <summary>
	/// The same check over a repository's loaded configurations, sharing one checker across them.
	/// </summary>
	private void FindTypesById(CustomJoinVmRepository repo)
	{
		try
		{
			TypesChecker typeChecker = new TypesChecker(GLOBAL_SETTINGS.GlobalBeamsCache.LastSeenTypesFilter);
			foreach (DeserializedObjectFromFile<CustomJoinVm> configuration in repo.Configurations)
			{
				FindTypesById(configuration.Item, typeChecker);
			}
		}
		catch
		{
		}
	}

	private static void FindTypesById(CustomJoinVm conf, TypesChecker typeChecker)
	{
		try
		{
			// Captured before CheckTypes, so a configuration that had a missing definition is not
			// persisted, whatever the check does to it.
			bool anyTypeMissing = conf.Items.Any((ItemInJoinVm x) => x.TypeDefinition == null);
			CheckTypes(conf, typeChecker);
			if (!anyTypeMissing)
			{
				conf.Persist();
			}
		}
		catch
		{
		}
	}

	public static void CheckTypes(CustomJoinVm conf, TypesChecker typeChecker)
	{
		// With a null checker each pass does nothing.
		foreach (StructuralMaterialType value in Enum.GetValues(typeof(StructuralMaterialType)))
		{
			typeChecker?.IsAllLayeredTypesValid(conf.Items, GLOBAL_SETTINGS.GlobalBeamsCache, value);
		}
	}
}
