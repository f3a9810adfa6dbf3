using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using EltaTo.CollectionExtensions;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using EltaTo.Utilities;
using EltaTo.Utilities.Extensions;
using EltaTo.Wpf.Extensions.Base;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;

/// <summary>
/// Represents settings for a single sheathing layer (first or second layer) of an opening.
/// Manages width-based offset configurations and horizontal/vertical split settings.
/// Inherits from UiGroupCaption to provide display name functionality.
/// </summary>
public class SheathingOpeningLayerSettings : UiGroupCaption
{
    private ICommand _addNewWidthSettingsCommand;
    private ICommand _removeWidthSettingsCommand;
    private ICommand _applyHorizontalSplitCommand;
    private ICommand _fixFromToRangesCommand;
    private ObservableCollection<OpeningWidthSettings> _openingLayerSettings = new ObservableCollection<OpeningWidthSettings>();
    private int _selectedWidthSettingsIndex = -1;

    /// <summary>
    /// Indicates if this layer's settings are visible in the UI
    /// </summary>
    [XmlIgnore]
    public bool IsVisible { get; set; } = true;
    public SheathingOpeningLayerSettings() { }
    /// <summary>
    /// Deep-copies the width ranges. A null copyFrom.Offset reaches the OpeningOffsets copy
    /// constructor, so its behaviour decides the outcome there.
    /// </summary>
    public SheathingOpeningLayerSettings(SheathingOpeningLayerSettings copyFrom)
    {
        _openingLayerSettings = new ObservableCollection<OpeningWidthSettings>(copyFrom.OpeningLayerSettings
            .Select(x => new OpeningWidthSettings(x)));
        Offset = new OpeningOffsets(copyFrom.Offset);
    }
    /// <summary>
    /// Indicates if this layer is currently selected in the UI
    /// </summary>
    [XmlIgnore]
    public bool IsSelected { get; set; }

    /// <summary>
    /// Command to add a new width-based settings entry
    /// </summary>
    public ICommand AddNewWidthSettingsCommand => _addNewWidthSettingsCommand ?? (_addNewWidthSettingsCommand = new RelayCommandWithRS
        (param => AddNewWidthSettings()));

    /// <summary>
    /// Command to remove the selected width-based settings entry
    /// </summary>
    public ICommand RemoveWidthSettingsCommand => _removeWidthSettingsCommand ?? (_removeWidthSettingsCommand = new RelayCommandWithRS
        (param => RemoveWidthSettings(), param => CanRemoveWidthSettings()));

    /// <summary>
    /// Command to toggle horizontal split setting for all width-based settings
    /// </summary>
    public ICommand ApplyHorizontalSplitCommand => _applyHorizontalSplitCommand ?? (_applyHorizontalSplitCommand = new RelayCommandWithRS
        (param => ApplyHorizontalSplit()));

    /// <summary>
    /// Command to fix overlapping or gap issues in width range definitions
    /// </summary>
    public ICommand FixFromToRangesCommand => _fixFromToRangesCommand ?? (_fixFromToRangesCommand = new RelayCommand<string>(FixFromToRanges));

    /// <summary>
    /// Offset values used when split offset is 0 in Width
    /// </summary>
    [XmlIgnore]
    public OpeningOffsets Offset { get; set; }

    /// <summary>
    /// Used as obsolete just for reading xml
    /// </summary>
    [XmlElement(nameof(Offset))]
    public OpeningOffsets ObsoleteOffset
    {
        // Returns null, so Offset is read from old files but never written again.
        get => null;
        set => Offset = value;
    }

    /// <summary>
    /// Collection of width-based settings for this opening layer
    /// </summary>
    public ObservableCollection<OpeningWidthSettings> OpeningLayerSettings
    {
        get => _openingLayerSettings;
        set => _openingLayerSettings = value;
    }

    /// <summary>
    /// Index of the currently selected width settings in the collection
    /// </summary>
    [XmlIgnore]
    public int SelectedWidthSettingsIndex
    {
        get => _selectedWidthSettingsIndex;
        set => _selectedWidthSettingsIndex = value;
    }

    private void AddNewWidthSettings()
    {
        var newSettings = new OpeningWidthSettings();
        // Starts ticked only if every existing range already splits horizontally. On an empty list
        // All returns true.
        newSettings.IsApplyHorizontalSplit = IsApplyHorizontalSplit();
        // Each new range starts where the last one ends, so the list stays contiguous. For
        // example, with the last range ending at 4.0 and a step of 1.0, the new range is 4.0 to
        // 5.0.
        newSettings.FromWidth = OpeningLayerSettings.Count == 0 ? 0 : OpeningLayerSettings.Last().ToWidth;
        newSettings.ToWidth = newSettings.FromWidth + GLOBAL_SETTINGS.NewRangeStep;
        OpeningLayerSettings.Add(newSettings);
    }
    /// <summary>
    /// Relies on CanRemoveWidthSettings having kept the index valid. At least one range must always
    /// remain.
    /// </summary>
    private void RemoveWidthSettings() => _openingLayerSettings.RemoveAt(_selectedWidthSettingsIndex);

    private bool CanRemoveWidthSettings() => _openingLayerSettings.Count > 1 && _selectedWidthSettingsIndex != -1;

    /// <summary>
    /// Returns the first range that matches, so on a shared boundary the earlier range wins.
    /// Returns null if no range covers the width.
    /// </summary>
    public OpeningWidthSettings GetSettingsByWidth(double width) =>
    _openingLayerSettings.FirstOrDefault(x => width.IsBetween(x.FromWidth, x.ToWidth));


    public bool IsApplyHorizontalSplit() => _openingLayerSettings.All(x => x.IsApplyHorizontalSplit);

    /// <summary>
    /// Flips each entry on its own, so a mixed set stays mixed, only inverted, rather than all
    /// becoming one value.
    /// </summary>
    private void ApplyHorizontalSplit() => _openingLayerSettings.ForEachExt(x => x.IsApplyHorizontalSplit = !x.IsApplyHorizontalSplit);

    /// <summary>
    /// Removes overlaps between neighbouring ranges. Editing "From" pulls the previous To back.
    /// Editing "To" pushes the next From forward. Gaps are left as they are, and pairs are checked
    /// in list order only.
    /// </summary>
    private void FixFromToRanges(string columnName)
    {
        if (string.IsNullOrWhiteSpace(columnName))
            return;

        for (int i = 1; i < OpeningLayerSettings.Count; i++)
        {
            OpeningWidthSettings previousSettings = OpeningLayerSettings[i - 1];
            OpeningWidthSettings currentSettings = OpeningLayerSettings[i];

            if (columnName == "From" && currentSettings.FromWidth < previousSettings.ToWidth)
            {
                // For example, with previous 0 to 5 and current From edited to 4, previous becomes
                // 0 to 4.
                previousSettings.ToWidth = currentSettings.FromWidth;
            }
            else if (columnName == "To" && currentSettings.FromWidth < previousSettings.ToWidth)
            {
                currentSettings.FromWidth = previousSettings.ToWidth;
            }
        }
    }

    /// <summary>
    /// Used as Obsolete for backward compatibility
    /// </summary>
    public void AddObsoleteOpeningOffsets(double minimalWidthOfOpeningForSplit, bool isApplyHorizontalSplit, SplitVerticalyNearOpeningType verticalSplitType)
    {
        if (_openingLayerSettings.Count > 0)
            return;
        if (minimalWidthOfOpeningForSplit > 0)
        {
            _openingLayerSettings.Add(new OpeningWidthSettings()
            {
                FromWidth = 0,
                ToWidth = minimalWidthOfOpeningForSplit,
                BottomOffset = Offset?.BottomOffset ?? 0,
                TopOffset = Offset?.TopOffset ?? 0,
                LeftOffset = Offset?.LeftOffset ?? 0,
                RightOffset = Offset?.RightOffset ?? 0,
                IsApplyHorizontalSplit = isApplyHorizontalSplit,
                VerticalSplitType = SplitVerticalyNearOpeningType.None,
            });
            _openingLayerSettings.Add(new OpeningWidthSettings()
            {
                FromWidth = minimalWidthOfOpeningForSplit,
                ToWidth = OpeningWidthSettings.DefaultToWidth,
                BottomOffset = Offset?.BottomOffset ?? 0,
                TopOffset = Offset?.TopOffset ?? 0,
                LeftOffset = Offset?.LeftOffset ?? 0,
                RightOffset = Offset?.RightOffset ?? 0,
                IsApplyHorizontalSplit = isApplyHorizontalSplit,
                VerticalSplitType = verticalSplitType
            });
        }
        else
        {
            _openingLayerSettings.Add(new OpeningWidthSettings()
            {
                FromWidth = 0,
                ToWidth = OpeningWidthSettings.DefaultToWidth,
                BottomOffset = Offset?.BottomOffset ?? 0,
                TopOffset = Offset?.TopOffset ?? 0,
                LeftOffset = Offset?.LeftOffset ?? 0,
                RightOffset = Offset?.RightOffset ?? 0,
                IsApplyHorizontalSplit = isApplyHorizontalSplit,
                VerticalSplitType = verticalSplitType,
            });
        }
    }

    /// <summary>
    /// Hides width settings that do not apply to the given opening width
    /// </summary>
    /// <param name="openingWidth">The width of the opening to check against</param>
    public void HideWidthSettings(double openingWidth)
    {
        // Only ever hides entries. Entries hidden by an earlier call are not made visible again
        // here.
        foreach (var setting in OpeningLayerSettings)
        {
            if (!openingWidth.IsBetween(setting.FromWidth, setting.ToWidth))
            {
                setting.IsVisible = false;
            }
        }
    }
}
