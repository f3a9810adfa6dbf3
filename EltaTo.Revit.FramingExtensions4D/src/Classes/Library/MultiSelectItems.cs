/*
 * Selection view models for WPF multi-select lists. SelectItemModel holds an item and an
 * IsSelected flag that raises change notification, with equality based on the item.
 * MultiSelectItemModel adds a display name, group, tooltip key and read-only state.
 * MultiSelcectModel bundles the standard item list, CustomItems rows whose browse command picks a
 * folder, OK/Cancel commands and the OverwriteParameters flag read by the library loader. Reading
 * Items on MultiSelectItemsWithColumnCaptions also sets up grouping by GroupName on the list's
 * default collection view.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using Ac.Mui;
using EltaTo.Wpf.Extensions.Base;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Library;

public class MultiSelectItemModel<T> : SelectItemModel<T>
{
    private string _displayName;
    private bool _isReadOnly;

    /// <summary>
    /// XmlIgnore keeps these display-only members out of XmlSerializer output.
    /// </summary>
    [XmlIgnore]
    public string TooltipKey { get; set; }

    [XmlIgnore]
    public bool TooltipKeyEnabled => !string.IsNullOrEmpty(TooltipKey);

    [XmlIgnore]
    public virtual string DisplayName
    {
        get { return _displayName; }
        set
        {
            _displayName = value;
            OnPropertyChanged(nameof(DisplayName));
        }
    }

    [XmlIgnore]
    public string GroupName { get; set; }

    [XmlIgnore]
    public bool IsReadOnly
    {
        get { return _isReadOnly; }
        set
        {
            _isReadOnly = value;
            OnPropertyChanged(nameof(IsReadOnly));
        }
    }

    public MultiSelectItemModel()
    {
    }

    public MultiSelectItemModel(bool isSelected, string displayName, T item) : base(item, isSelected)
    {
        IsSelected = isSelected;
        DisplayName = displayName;
    }

    public MultiSelectItemModel(bool isSelected, string displayName, T item, string groupName) : base(item, isSelected)
    {
        IsSelected = isSelected;
        DisplayName = displayName;
        GroupName = groupName;
    }

    /// <summary>
    /// The ref parameter is only read; the caller's variable is never changed here.
    /// </summary>
    public MultiSelectItemModel(ref bool isSelected, string displayName, T item) : base(item, isSelected)
    {
        IsSelected = isSelected;
        DisplayName = displayName;
    }
}

public class SelectItemModel<T> : BindableBase
{
    private T _item;

    private bool _isSelected;

    public SelectItemModel()
    {
    }

    public bool IsSelected
    {
        get { return _isSelected; }
        set { SetProperty(ref _isSelected, value); }
    }

    public T Item
    {
        get { return _item; }
        set { _item = value; }
    }

    public SelectItemModel(T item, bool isSelected)
    {
        IsSelected = isSelected;
        Item = item;
    }

    /// <summary>
    /// Two models are equal when their Item hash codes match; IsSelected plays no part.
    /// </summary>
    public bool Equals(SelectItemModel<T> other)
    {
        return GetHashCode() == other?.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj)) return false;
        if (ReferenceEquals(this, obj)) return true;
        // The runtime types must match exactly, so a SelectItemModel and a MultiSelectItemModel
        // holding the same Item are not equal through this overload.
        if (obj.GetType() != GetType()) return false;
        return Equals((SelectItemModel<T>) obj);
    }

    public override int GetHashCode()
    {
        // A null Item hashes to 0.
        return Item == null ? 0 : Item.GetHashCode();
    }
}

public class MultiSelectItemWithBrowseCommandModel : MultiSelectItemModel<string>
{
    private RelayCommand _browseCommand;

    [XmlIgnore]
    public RelayCommand BrowseCommand => _browseCommand ?? (_browseCommand = new RelayCommand(x =>
    {
        var path = BrowseForFile();

        // A cancelled dialog returns null and leaves the row unchanged. On OK, Item and
        // DisplayName both become the chosen folder. Item's setter raises no notification, so it
        // is raised here by hand.
        if (path != null)
        {
            Item = path;
            DisplayName = path;
            OnPropertyChanged(nameof(Item));
        }
    }));

    [XmlIgnore]
    public string SelectColumnCaption { get; set; }

    [XmlIgnore]
    public string DisplayColumnCaption { get; set; }

    private string BrowseForFile()
    {
        var folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
        // The dialog opens at the current Item only when that path is an existing directory.
        if (System.IO.Directory.Exists(Item))
        {
            folderBrowserDialog.SelectedPath = Item;
        }

        return folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK
            ? folderBrowserDialog.SelectedPath
            : null;
    }
}

public class MultiSelcectModelWithImage<T> : MultiSelcectModel<T>
{
    public string Image { get; set; }
}

public class MultiSelcectModel<T> : MultiSelectModelBase<T>
{
    public RelayCommand LoadAdditionalTypesCommand { get; set; }
    public RelayCommand NewFamiliesHelpCommand { get; set; }
    public CustomItems CustomItems { get; set; } = new();
    public System.Windows.Visibility ButtonNotesVisibility { get; set; }

    /// <summary>
    /// The library loader reads this flag to choose between its overwriting and non-overwriting
    /// load calls.
    /// </summary>
    public bool OverwriteParameters { get; set; }
}

public class MultiSelectModelBase<T>
{
    // Need these public properties in post constructor binding. DON'T REMOVE getters/setters or use fields
    public RelayCommand OkCommand { get; set; }
    public RelayCommand CancelCommand { get; set; }
    public MultiSelectItemsWithColumnCaptions<T> Items { get; set; } = new();
}

public class CustomItems
{
    /// <summary>
    /// The caption is looked up once, when the object is created.
    /// </summary>
    public string DisplayColumnCaption { get; set; } = Localization.GetString("globalCaptionCompanyCatalogName");
    public List<MultiSelectItemWithBrowseCommandModel> Items { get; set; } = new();
}

public class MultiSelectItemsWithColumnCaptions<T> : BindableBase
{
    public string SelectColumnCaption { get; set; }
    public string DisplayColumnCaption { get; set; }

    private List<MultiSelectItemModel<T>> _items = new List<MultiSelectItemModel<T>>();

    public List<MultiSelectItemModel<T>> Items
    {
        get
        {
            // Grouping is set up only when at least one item has a non-blank GroupName; a null
            // list or all-blank groups leave the view alone. Clearing first keeps repeated reads
            // from stacking duplicate GroupName groupings.
            if (_items?.Any(x => !string.IsNullOrWhiteSpace(x.GroupName)) ?? false)
            {
                var collectionView = CollectionViewSource.GetDefaultView(_items);
                if (collectionView?.GroupDescriptions != null)
                {
                    collectionView.GroupDescriptions.Clear();
                    collectionView.GroupDescriptions.Add(new PropertyGroupDescription(nameof(MultiSelectItemModel<T>.GroupName)));
                }
            }

            return _items;
        }

        set
        {
            _items = value;
            OnPropertyChanged(nameof(Items));
        }
    }
}
