using System.Xml.Serialization;
using EltaTo.Utilities;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;

/// <summary>
/// Represents settings for openings within a specific width range.
/// Contains offset values for all four directions (top, bottom, left, right) and horizontal split configuration.
/// </summary>
public class OpeningWidthSettings : BindableBase
{
    /// <summary>
    /// 5 m expressed in feet (5 / 0.3048 ≈ 16.4042). It is the default upper bound for converted
    /// ranges.
    /// </summary>
    public const double DefaultToWidth = 16.4042;   // 5m expated to feets
    private double _fromWidth;
    private double _toWidth;
    private double _bottomOffset;
    private double _topOffset;
    private double _leftOffset;
    private double _rightOffset;
    private bool _isApplyHorizontalSplit;
    private SplitVerticalyNearOpeningType _verticalSplitType;

    /// <summary>
    /// Indicates if this width setting is visible in the ui
    /// </summary>
    [XmlIgnore]
    public bool IsVisible { get; set; } = true;
    public OpeningWidthSettings() { }
    /// <summary>
    /// Copies every serialized field but not IsVisible, so a copy always starts out visible.
    /// </summary>
    public OpeningWidthSettings(OpeningWidthSettings copyFrom)
    {
        _fromWidth = copyFrom.FromWidth;
        _toWidth = copyFrom.ToWidth;
        _bottomOffset = copyFrom.BottomOffset;
        _topOffset = copyFrom.TopOffset;
        _leftOffset = copyFrom.LeftOffset;
        _rightOffset = copyFrom.RightOffset;
        _isApplyHorizontalSplit = copyFrom.IsApplyHorizontalSplit;
        _verticalSplitType = copyFrom.VerticalSplitType;
    }
    /// <summary>
    /// Start of the width range (in feet)
    /// </summary>
    public double FromWidth
    {
        get => _fromWidth;
        set => SetProperty(ref _fromWidth, value);
    }
    /// <summary>
    /// End of the width range (in feet)
    /// </summary>
    public double ToWidth
    {
        get => _toWidth;
        set => SetProperty(ref _toWidth, value);
    }
    /// <summary>
    /// Offset from the bottom of the opening (in feet)
    /// </summary>
    public double BottomOffset
    {
        get => _bottomOffset;
        set => SetProperty(ref _bottomOffset, value);
    }
    /// <summary>
    /// Offset from the top of the opening (in feet)
    /// </summary>
    public double TopOffset
    {
        get => _topOffset;
        set => SetProperty(ref _topOffset, value);
    }

    /// <summary>
    /// Offset from the left of the opening (in feet)
    /// </summary>
    public double LeftOffset
    {
        get => _leftOffset;
        set => SetProperty(ref _leftOffset, value);
    }
    /// <summary>
    /// Offset from the right of the opening (in feet)
    /// </summary>
    public double RightOffset
    {
        get => _rightOffset;
        set => SetProperty(ref _rightOffset, value);
    }

    /// <summary>
    /// Indicates whether horizontal split should be applied for openings in this range
    /// </summary>
    public bool IsApplyHorizontalSplit
    {
        get => _isApplyHorizontalSplit;
        set => SetProperty(ref _isApplyHorizontalSplit, value);
    }

    /// <summary>
    /// Type of vertical split to apply near the opening
    /// </summary>
    public SplitVerticalyNearOpeningType VerticalSplitType
    {
        get => _verticalSplitType;
        set => SetProperty(ref _verticalSplitType, value);
    }

    /// <summary>
    /// Checks if this width range has non-zero left or right offsets
    /// </summary>
    /// <returns>True if LeftOffset or RightOffset is greater than zero</returns>
    public bool HasLeftRightOffset()
    {
        // Only positive offsets count. A zero or negative side offset is treated as no offset.
        return LeftOffset.IsMoreThenZero() || RightOffset.IsMoreThenZero();
    }
}

/// <summary>
/// Extension methods for SplitVerticalyNearOpeningType enum
/// </summary>
public static class SplitVerticallyNearOpeningTypeExtensions
{
    /// <summary>
    /// None, and any other value not listed here, means no vertical cut is needed.
    /// </summary>
    public static bool IsSplitRequired(this SplitVerticalyNearOpeningType enu)
    {
        return enu == SplitVerticalyNearOpeningType.OnOpeningSide || enu == SplitVerticalyNearOpeningType.OnNearestStud || enu == SplitVerticalyNearOpeningType.OnNearestKing;
    }
    /// <summary>
    /// These split types need a nearby stud or king element located in the model. OnOpeningSide
    /// does not.
    /// </summary>
    public static bool IsNearestElementRequired(this SplitVerticalyNearOpeningType enu)
    {
        return enu == SplitVerticalyNearOpeningType.OnNearestStud || enu == SplitVerticalyNearOpeningType.OnNearestKing;
    }
}
