/*
 * Supplies numbering setup configurations stored in a per-unit folder and upgrades each one as it
 * is read. GetRepository builds the repository, runs Init, then makes sure at least one
 * configuration exists: it first copies the library set and, if that still leaves none, persists a
 * default, reloading after each. Every loaded configuration is checked against a freshly built
 * default. Empty part sorts are replaced, short sort-string lists are topped up, absent
 * sort-and-numbering options are added unselected, and obsolete options are turned into
 * sort-string slots and then removed.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EltaTo.CollectionExtensions;
using EltaTo.Common.Model;
using EltaTo.Repository.Common;
using EltaTo.Repository.Repositories.Implementations;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.Numbering;

public class NumberingSetupRepository : GenericRepository<NumberingSetupConfiguration>
{
	private readonly Document _doc;

	/// <summary>
	/// Private, so instances come only from GetRepository, which runs Init and the availability
	/// check in that order.
	/// </summary>
	private NumberingSetupRepository(Document doc)
		: base(addStartupUserConfiguration: false)
	{
		_doc = doc;
	}

	private void CheckIfAnyAvailable()
	{
		// Fallback chain: copy from the library first, and persist a built-in default only if the
		// copy produced nothing. Each step is followed by ReLoad so that the second emptiness test
		// sees the newly persisted files.
		if (!base.Configurations.Any())
		{
			OnNoConfigurationFoundCopyFromLibrary();
			if (!base.Configurations.Any())
			{
				NumberingSetupConfiguration.ConstructDefault().Persist();
				ReLoad();
			}
		}
	}

	private void OnNoConfigurationFoundCopyFromLibrary()
	{
		try
		{
			NumberingSetupRepositoryFromLibrary numberingSetupRepositoryFromLibrary = new NumberingSetupRepositoryFromLibrary();
			// Every library configuration is persisted into the user folder before a single
			// ReLoad.
			foreach (DeserializedObjectFromFile<NumberingSetupConfiguration> configuration in numberingSetupRepositoryFromLibrary.Configurations)
			{
				configuration.Item.Persist();
			}
			ReLoad();
		}
		catch
		{
		}
	}

	public static NumberingSetupRepository GetRepository(Document doc)
	{
		NumberingSetupRepository numberingSetupRepository = new NumberingSetupRepository(doc);
		numberingSetupRepository.Init();
		numberingSetupRepository.CheckIfAnyAvailable();
		return numberingSetupRepository;
	}

	protected override IEnumerable<DeserializedObjectFromFile<NumberingSetupConfiguration>> OnAllConfigurationsWasReadFromRepository(IEnumerable<DeserializedObjectFromFile<NumberingSetupConfiguration>> configs)
	{
		// Setups saved with no part sorts get an XML clone of the default's SortParts. Cloning
		// keeps the default's own list from being shared among several configurations.
		IEnumerable<DeserializedObjectFromFile<NumberingSetupConfiguration>> setupsWithoutPartSorts = configs?.Where((DeserializedObjectFromFile<NumberingSetupConfiguration> x) => !x.Item.SortParts.Items.Any());
		NumberingSetupConfiguration defaultConfig = NumberingSetupConfiguration.ConstructDefault();
		if (setupsWithoutPartSorts.Any())
		{
			setupsWithoutPartSorts.ForEachExt(delegate(DeserializedObjectFromFile<NumberingSetupConfiguration> x)
			{
				x.Item.SortParts = ObjectCopier.CloneXML(defaultConfig.SortParts);
			});
		}
		using IEnumerator<DeserializedObjectFromFile<NumberingSetupConfiguration>> enumerator = configs.GetEnumerator();
		while (enumerator.MoveNext())
		{
			DeserializedObjectFromFile<NumberingSetupConfiguration> current = enumerator.Current;
			int? savedCount = current.Item?.SortStrConnections?.Items.Count;
			int count = defaultConfig.SortStrConnections.Items.Count;
			// A null count fails the lifted comparison, so a missing list is skipped. Example: 2
			// saved items against 4 default items appends clones of default items 2 and 3.
			if (savedCount < count & savedCount.HasValue)
			{
				for (int i = current.Item.SortStrConnections.Items.Count; i < defaultConfig.SortStrConnections.Items.Count; i++)
				{
					current.Item.SortStrConnections.Items.Add(ObjectCopier.CloneXML(defaultConfig.SortStrConnections.Items[i]));
				}
			}
			savedCount = current.Item?.SortStrFamings?.Items.Count;
			count = defaultConfig.SortStrFamings.Items.Count;
			if (savedCount < count & savedCount.HasValue)
			{
				for (int j = current.Item.SortStrFamings.Items.Count; j < defaultConfig.SortStrFamings.Items.Count; j++)
				{
					current.Item.SortStrFamings.Items.Add(ObjectCopier.CloneXML(defaultConfig.SortStrFamings.Items[j]));
				}
			}
			try
			{
				// Options are matched by their Item type. Any default option with no saved
				// counterpart is marked unselected and appended as a clone, so new options appear
				// without being switched on.
				List<MultiSelectSortNumberItemModel> missingOptions = defaultConfig.SortAndNumbering.Items.FindAll((MultiSelectSortNumberItemModel x) => current.Item.SortAndNumbering.Items.All((MultiSelectSortNumberItemModel y) => y.Item != x.Item));
				if (missingOptions.Any())
				{
					missingOptions.ForEachExt(delegate(MultiSelectSortNumberItemModel x)
					{
						x.IsSelected = false;
					});
					current.Item.SortAndNumbering.Items.AddRange(missingOptions.Select((MultiSelectSortNumberItemModel x) => ObjectCopier.CloneXML(x)));
				}
			}
			catch
			{
			}
			// Re-sorting runs after the additions and before the obsolete options are removed.
			current?.Item?.SortAndNumbering?.FixItemsSort();
			RemoveObsoletedOptionsAndMigrate(current);
		}
		return configs;
	}

	private static void RemoveObsoletedOptionsAndMigrate(DeserializedObjectFromFile<NumberingSetupConfiguration> deserialized)
	{
		try
		{
			// The same pattern repeats for each of the four obsolete option types. If the option
			// was selected, the first unselected slot whose Id is "-1" in the matching sort-string
			// list is selected and given a fixed replacement entry. The option is then removed
			// whether or not it was selected. When no such slot exists, the selection is dropped.
			if (deserialized?.Item?.SortAndNumbering?.Items?.Any((MultiSelectSortNumberItemModel x) => x.Item == SortAndNumberingType.SortStrFramingById) ?? false)
			{
				if (deserialized?.Item?.SortAndNumbering?.Items?.Find((MultiSelectSortNumberItemModel x) => x.Item == SortAndNumberingType.SortStrFramingById)?.IsSelected ?? false)
				{
					PersistableConfigurationSelectItemModel emptySlot = deserialized.Item.SortStrFamings.Items.FirstOrDefault((PersistableConfigurationSelectItemModel x) => !x.IsSelected && x.Item?.Id == "-1");
					if (emptySlot != null)
					{
						emptySlot.IsSelected = true;
						emptySlot.Item = new DisplayModel("abe77aad-2476-403a-b8d7-c8371bbed898", "FM SortMark - by Frame Host &amp; Member Mark and Element ID");
					}
				}
				deserialized?.Item?.SortAndNumbering?.Items?.RemoveAll((MultiSelectSortNumberItemModel x) => x.Item == SortAndNumberingType.SortStrFramingById);
			}
			if (deserialized?.Item?.SortAndNumbering?.Items?.Any((MultiSelectSortNumberItemModel x) => x.Item == SortAndNumberingType.SortStrFramingByWallMark) ?? false)
			{
				if (deserialized?.Item?.SortAndNumbering?.Items?.Find((MultiSelectSortNumberItemModel x) => x.Item == SortAndNumberingType.SortStrFramingByWallMark)?.IsSelected ?? false)
				{
					PersistableConfigurationSelectItemModel emptySlot = deserialized.Item.SortStrFamings.Items.FirstOrDefault((PersistableConfigurationSelectItemModel x) => !x.IsSelected && x.Item?.Id == "-1");
					if (emptySlot != null)
					{
						emptySlot.IsSelected = true;
						emptySlot.Item = new DisplayModel("b624594d-3419-4c64-85bd-59103b6002b0", "FM SortMark - by Frame Host and Member Mark");
					}
				}
				deserialized?.Item?.SortAndNumbering?.Items?.RemoveAll((MultiSelectSortNumberItemModel x) => x.Item == SortAndNumberingType.SortStrFramingByWallMark);
			}
			if (deserialized?.Item?.SortAndNumbering?.Items?.Any((MultiSelectSortNumberItemModel x) => x.Item == SortAndNumberingType.SortStrFramingByAssemblyName) ?? false)
			{
				if (deserialized?.Item?.SortAndNumbering?.Items?.Find((MultiSelectSortNumberItemModel x) => x.Item == SortAndNumberingType.SortStrFramingByAssemblyName)?.IsSelected ?? false)
				{
					PersistableConfigurationSelectItemModel emptySlot = deserialized.Item.SortStrFamings.Items.FirstOrDefault((PersistableConfigurationSelectItemModel x) => !x.IsSelected && x.Item?.Id == "-1");
					if (emptySlot != null)
					{
						emptySlot.IsSelected = true;
						emptySlot.Item = new DisplayModel("147cfc29-9b46-4c4e-83a7-605d4aeeb789", "FM SortMark - by Assembly Name and Member Mark");
					}
				}
				deserialized?.Item?.SortAndNumbering?.Items?.RemoveAll((MultiSelectSortNumberItemModel x) => x.Item == SortAndNumberingType.SortStrFramingByAssemblyName);
			}
			// This connection option migrates into SortStrConnections, while the three framing
			// options above use SortStrFamings.
			if (deserialized?.Item?.SortAndNumbering?.Items?.Any((MultiSelectSortNumberItemModel x) => x.Item == SortAndNumberingType.SortStrConnectionsByMark) ?? false)
			{
				if (deserialized?.Item?.SortAndNumbering?.Items?.Find((MultiSelectSortNumberItemModel x) => x.Item == SortAndNumberingType.SortStrConnectionsByMark)?.IsSelected ?? false)
				{
					PersistableConfigurationSelectItemModel emptySlot = deserialized.Item.SortStrConnections.Items.FirstOrDefault((PersistableConfigurationSelectItemModel x) => !x.IsSelected && x.Item?.Id == "-1");
					if (emptySlot != null)
					{
						emptySlot.IsSelected = true;
						emptySlot.Item = new DisplayModel("674dd494-36e0-4537-aeae-f8e1e527ae26", "FM SortMark - by Host and Connection Mark &amp; Type");
					}
				}
				deserialized?.Item?.SortAndNumbering?.Items?.RemoveAll((MultiSelectSortNumberItemModel x) => x.Item == SortAndNumberingType.SortStrConnectionsByMark);
			}
		}
		catch
		{
		}
	}

	public override string GetPath()
	{
		return GetPathToConfigs();
	}

	public static string GetPathToConfigs(bool addMetricImperial = true)
	{
		// GetPath passes the default true, so configurations live under the CONF_PREFIX subfolder.
		// Passing false returns the shared parent folder.
		string path = Path.Combine(ConfigurationRepositoryPathUtils.GetFramingToolsMainToolFolder(), "Numbering Setup Configurations");
		if (addMetricImperial)
		{
			path = Path.Combine(path, GLOBAL_PARAMETERS.CONF_PREFIX);
		}
		try
		{
			// The folder is created on every call, so callers receive a path that exists unless
			// creation fails.
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
		}
		catch
		{
		}
		return path;
	}
}
