/*
 * Supplies custom join configurations from one named folder, and callers get the repository
 * through the cache manager with the folder name as the key. Once every configuration has been
 * read, each one's item types are checked against the last seen types filter. The base handling
 * then returns the list.
 */
using System.Collections.Generic;
using System.IO;
using EltaTo.Utilities;
using static EltaTo.Revit.FramingExtensions4D.Classes.Cache.GlobalCache;
using EltaTo.Repository.Repositories.Implementations;
using EltaTo.Repository.Common;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;

public class CachedCustomJoinVmRepository : GenericRepository<CustomJoinVm>
{
	private readonly string _folderName;

	private CachedCustomJoinVmRepository(string folderName)
		: base(false)
	{
		// GetPath reads this field, so it is assigned before Init runs.
		_folderName = folderName;
		Init();
	}

	public static CachedCustomJoinVmRepository GetCachedRepository(string folderName)
	{
		return CacheManager.Get(folderName, () => new CachedCustomJoinVmRepository(folderName));
	}

	protected override IEnumerable<DeserializedObjectFromFile<CustomJoinVm>> OnAllConfigurationsWasReadFromRepository(IEnumerable<DeserializedObjectFromFile<CustomJoinVm>> configs)
	{
		try
		{
			// When GlobalBeamsCache is null, the checker is built with a null filter rather than
			// failing here.
			TypesChecker typesChecker = new TypesChecker(GLOBAL_SETTINGS.GlobalBeamsCache?.LastSeenTypesFilter);
			foreach (DeserializedObjectFromFile<CustomJoinVm> config in configs)
			{
				TemporalyFindTypesByIdCustomConnectionHelper.CheckTypes(config.Item, typesChecker);
			}
		}
		catch
		{
		}
		// Any exception from the type check is ignored, so the base handling still gets every
		// configuration that was read.
		return base.OnAllConfigurationsWasReadFromRepository(configs);
	}

	public override string GetPath()
	{
		// Example: for folder name "X" the path is the main tool folder, then CustomFramingJoins,
		// then X, then the configuration prefix folder.
		return Path.Combine(ConfigurationRepositoryPathUtils.GetFramingToolsMainToolFolder(), "CustomFramingJoins", _folderName, GLOBAL_PARAMETERS.CONF_PREFIX);
	}
}
