/*
 * Scans a repository folder for top-level *.xml files, deserializes each file into T, and wraps
 * the result with its path and a per-file repository from the factory. When the first pass yields
 * nothing and a LoadLibraryConfigsCallBack is set, the callback runs once with the folder path and
 * the folder is scanned again. Errors are swallowed at every level, so callers always get a list,
 * possibly empty, rather than an exception.
 */
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Repository.Common;
using EltaTo.Repository.Configuration.Interfaces;
using EltaTo.Repository.Data.Factory.Interfaces;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Utilities;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Utilities.FileUtils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace EltaTo.CommonControls.UI.RepositoriesUI.RepositoryManager.Services;

/// <summary>
/// Provide all available t configuration data from the repository folder by path and file filter
/// </summary>
/// <typeparam name="T"></typeparam>
public class AvailableConfigsProvider<T> : IProviderAsync<List<DeserializedObjectFromFile<T>>> where T : IConfiguration
{
    private string _repositoryFolder;
    private string _fileFilter = "*.xml";
    private IFactory<IRepository<T>, string> _fileRepFactory;
    private Action<string> _loadLibraryConfigsCallBack;

    public Action<string> LoadLibraryConfigsCallBack
    {
        get => _loadLibraryConfigsCallBack;
        set => _loadLibraryConfigsCallBack = value;
    }

    /// <summary>
    /// Forwarded unchanged to ApplicationData.DeserializeXmlFromPath for each file.
    /// </summary>
    bool _useCanDeserializeToCheck = true;

    public AvailableConfigsProvider(string repositoryFolder, IFactory<IRepository<T>, string> fileRepFactory, bool useCanDeserializeToCheck = true)
    {
        _repositoryFolder = repositoryFolder;
        _fileRepFactory = fileRepFactory;
        _useCanDeserializeToCheck = useCanDeserializeToCheck;
    }

    /// <summary>
    /// Entries are matched against file names with their extension, by exact, case-sensitive
    /// comparison; a null list excludes nothing.
    /// </summary>
    public List<string> ExcludeNames { get; set; } = new List<string>();

    public Task<List<DeserializedObjectFromFile<T>>> Provide()
    {
        var result = new List<DeserializedObjectFromFile<T>>();

        try
        {
            // A missing folder gives an empty list without calling the callback.
            if (Directory.Exists(_repositoryFolder))
            {
                var files = FileListProvider.GetFilesFiltered(_repositoryFolder, _fileFilter, SearchOption.TopDirectoryOnly);
                if (files != null)
                {
                    result.AddRange(DeserializeFiles(files));

                    // The retry happens only when the first pass produced no items, so results
                    // from the two passes never mix; for example, a folder holding three
                    // unreadable files triggers the callback and a rescan.
                    if (CollectionUtils.IsNullOrEmptyIList(result) && _loadLibraryConfigsCallBack != null)
                    {
                        _loadLibraryConfigsCallBack(_repositoryFolder);
                        files = FileListProvider.GetFilesFiltered(_repositoryFolder, _fileFilter, SearchOption.TopDirectoryOnly);
                        result.AddRange(DeserializeFiles(files));
                    }
                }
            }
        }
        catch
        {

        }
        // All the work above is synchronous, so the returned task has already completed.
        return Task.FromResult(result);
    }

    private List<DeserializedObjectFromFile<T>> DeserializeFiles(string[] files)
    {
        var items = new List<DeserializedObjectFromFile<T>>();
        try
        {
            foreach (string fileName in files)
            {
                try
                {
                    // Path.GetFileName drops the folder part, so an entry Default.xml skips a file
                    // at Repo/Default.xml but not one named default.xml.
                    if (ExcludeNames?.Any(x => Path.GetFileName(fileName) == x) == true)
                    {
                        continue;
                    }
                    else
                    {
                        // Per-file try/catch: a file that throws is skipped and the loop moves on
                        // to the next file; a null result is skipped as well.
                        T tmpItem = (T)ApplicationData.DeserializeXmlFromPath(typeof(T), fileName,_useCanDeserializeToCheck);
                        if (tmpItem is not null)
                        {
                            var configData = new DeserializedObjectFromFile<T>(tmpItem, fileName);
                            // FileRep is null when no factory was given.
                            configData.FileRep = _fileRepFactory?.Construct(fileName);
                            items.Add(configData);
                        }
                    }
                }
                catch
                {
                }
            }
        }
        catch
        { }
        return items;
    }
}
