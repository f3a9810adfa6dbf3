/*
 * Remembers which configuration is current by storing a small CurrentRepository record, a name
 * plus a GUID, in an XML file inside the directory repository's folder. GetCurrentRepository
 * resolves that record back to a T from the directory repository. It tries the name first, then
 * the GUID, then an optional source of defaults.
 */
using EltaTo.Repository.Configuration;
using EltaTo.Repository.Configuration.Interfaces;
using EltaTo.Repository.Data.Factory.Interfaces;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Utilities;
using EltaTo.Utilities.AppDomainUtils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace EltaTo.CommonControls.UI.RepositoriesUI.RepositoryManager.Services;

/// <summary>
/// Provide Current Repository stored in the repository folder
/// </summary>
/// <typeparam name="T"></typeparam>
public class CurrentRepositoryProvider<T> where T : IConfiguration
{
    private IDirectoryRepository<T> _directoryRep;
    private IRepository<CurrentRepository> _currentRep;
    /// <summary>
    /// Static, so it is shared by every T and every instance; it is read only in the constructor,
    /// so a change affects only providers built afterwards.
    /// </summary>
    public static string FileName { get; set; } = "_Default_Configuration";

    public CurrentRepositoryProvider(IDirectoryRepository<T> directoryRep, IFactory<IRepository<CurrentRepository>, string> currentRepFactory)
    {
        if (directoryRep == null || currentRepFactory == null)
        {
            throw new ArgumentNullException();
        }
        _directoryRep = directoryRep;
        // With the default name, this points to _Default_Configuration.xml inside
        // RepositoryFullPath.
        _currentRep = currentRepFactory.Construct(Path.Combine(_directoryRep.RepositoryFullPath, FileName + ".xml"));
    }

    public T GetCurrentRepository(IFactory<List<T>> defaultValuesProvider = null)
    {
        T item = default;
        var currentRepConfig = _currentRep.Load();
        // When no record was stored, both lookups are skipped and only the defaults below can
        // supply a value.
        if (currentRepConfig != null)
        {
            item = _directoryRep.Load(currentRepConfig.ConfigurationName);
            if (item == null)
            {
                var files = _directoryRep.GetAll();
                if (!CollectionUtils.IsNullOrEmptyIList(files))
                {
                    item = files.Find(x => x.GUID == currentRepConfig.GUID);
                }
            }
        }

        // Defaults are used only when nothing was found; the first item of the constructed list
        // wins, and an empty list leaves default(T).
        if (item == null && defaultValuesProvider != null)
        {
            var defaultCollection = defaultValuesProvider.Construct();
            item = defaultCollection.FirstOrDefault();
        }
        return item;
    }

    public void Set(string guid, string name)
    {
        CurrentRepository item = new CurrentRepository()
        {
            ConfigurationName = name,
            GUID = guid
        };
        // Overwrites the stored record; the bool returned by Save is discarded.
        _currentRep.Save(item);
    }
}
