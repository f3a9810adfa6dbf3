using System;
using System.Collections.Generic;
using System.IO;
using EltaTo.Common.Models.Base;
using EltaTo.Common.Models.SQLiteDataBase;
using EltaTo.Repository.Common;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.UploadingEditingFramework.RepositoryManagerHelpers.Views;

namespace EltaTo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;

/// <summary>
/// The manager of a folder of configurations: the files of the repository (after the system
/// entries, and with the document's items when allowed) beside the configurations as slots; the
/// selected configuration is edited by the editor the factory builds.
/// </summary>
public class EditConfigurationListViewModel<T> : UploadDetailOrTagSlotsViewModelBase
{
    private readonly IGetRepositoryWithMaybe<string> _fileRepository;
    private readonly Func<EditConfigurationListViewModel<T>, object> _editorFactory;
    private readonly IConfigurationFilesRepositorySimple<T> _configurations;
    private readonly IGetRepositoryWithMaybe<SqlItemModel> _documentItems;
    private readonly List<SqlItemModel> _systemItems;
    private bool _enableToIncludeDocItemsInRepo = true;

    public EditConfigurationListViewModel(
        IGetRepositoryWithMaybe<string> fileRepository,
        Func<EditConfigurationListViewModel<T>, object> editorFactory,
        IConfigurationFilesRepositorySimple<T> configurations,
        IGetRepositoryWithMaybe<SqlItemModel> documentItems,
        List<SqlItemModel> systemItems)
    {
        _fileRepository = fileRepository;
        _editorFactory = editorFactory;
        _configurations = configurations;
        _documentItems = documentItems;
        _systemItems = systemItems ?? new List<SqlItemModel>();
        Reload();
    }

    public string TopSectionHeaderText { get; set; }

    /// <summary>
    /// Whether the document's items are listed with the repository's; the list is read anew on a change.
    /// </summary>
    public bool EnableToIncludeDocItemsInRepo
    {
        get => _enableToIncludeDocItemsInRepo;
        set
        {
            if (SetProperty(ref _enableToIncludeDocItemsInRepo, value))
                Reload();
        }
    }

    /// <summary>
    /// The configuration of the selected slot; null when none is selected.
    /// </summary>
    public DeserializedObjectFromFile<T> SelectedConfiguration => SelectedSlot?.Value as DeserializedObjectFromFile<T>;

    public override void Reload()
    {
        RepositoryItems.Clear();
        _systemItems.ForEach(RepositoryItems.Add);
        foreach (var name in _fileRepository.Get())
            RepositoryItems.Add(new SqlItemModel { ID = name, Name = name, FullName = name, PreviewImageFullPath = string.Empty });
        if (EnableToIncludeDocItemsInRepo && _documentItems != null)
            _documentItems.Get().ForEach(RepositoryItems.Add);

        Slots.Clear();
        _configurations.ReLoad();
        foreach (var configuration in _configurations.Configurations)
            Slots.Add(new TreeViewItemModel { Name = Path.GetFileNameWithoutExtension(configuration.FileName ?? string.Empty), Value = configuration });
    }

    protected override object CreateEditor(TreeViewItemModel slot)
    {
        return slot.Value is DeserializedObjectFromFile<T> ? _editorFactory(this) : null;
    }
}
