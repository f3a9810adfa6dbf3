/*
 * Holds per-edge offsets for blocked siding areas, one SidingBlockedAreaConfigItem per
 * SidingTrimmingType, plus switches for running the step and for merging closed-loop areas.
 * InitNew seeds the list, and GetConfig looks up an item by its type. Captions and position labels
 * come from the SidingTrimmingTypeUtils extensions and are left out of XML.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;

public class SidingBlockedAreaConfiguration
{
    public bool Perform { get; set; } = true;

    public bool MergeCloseLoopBlockedAreas { get; set; }
    private List<SidingBlockedAreaConfigItem> _configItems = [];
    public List<SidingBlockedAreaConfigItem> ConfigItems { get => _configItems; set => _configItems = value; }

    private SidingBlockedAreaConfiguration()
    {
    }

    public static SidingBlockedAreaConfiguration InitNew()
    {
        // The collection initializer adds to the list already created by the field initializer
        // rather than replacing it; each of the eight trimming types gets one item with offset 0.
        return new SidingBlockedAreaConfiguration
        {
            ConfigItems = {
                new SidingBlockedAreaConfigItem(SidingTrimmingType.OpeningTopEdge_Nr1),
                new SidingBlockedAreaConfigItem(SidingTrimmingType.OpeningSideEdgesLeft_Nr2),
                new SidingBlockedAreaConfigItem(SidingTrimmingType.OpeningSideEdgesRight_Nr2),
                new SidingBlockedAreaConfigItem(SidingTrimmingType.OpeningBottomEdge_Nr3),
                new SidingBlockedAreaConfigItem(SidingTrimmingType.VerticalPanelTopEnd_Nr4),
                new SidingBlockedAreaConfigItem(SidingTrimmingType.VerticalPanelBottomEnd_Nr5),
                new SidingBlockedAreaConfigItem(SidingTrimmingType.HorizontalPanelLeftEnd),
                new SidingBlockedAreaConfigItem(SidingTrimmingType.HorizontalPanelRightEnd)
            }
        };
    }

    /// <summary>
    /// List.Find returns the first item with that type, or null when none matches, so callers must
    /// handle a missing type; with duplicates the earlier item wins.
    /// </summary>
    public SidingBlockedAreaConfigItem GetConfig(SidingTrimmingType configType)
    {
        return ConfigItems.Find(x => x.TrimmingType == configType);
    }
}

public class SidingBlockedAreaConfigItem
{
    private SidingTrimmingType _trimmingType;
    public SidingTrimmingType TrimmingType { get => _trimmingType; set => _trimmingType = value; }

    public double BlockedAreaOffset { get; set; }

    [XmlIgnore]
    public string SidingTrimmingTypeCaption => _trimmingType.GetCaption();

    [XmlIgnore]
    public string SidingTrimmingTypePosition => _trimmingType.GetPosition();

    public SidingBlockedAreaConfigItem()
    {
    }

    public SidingBlockedAreaConfigItem(SidingTrimmingType nailingOffsetType)
    {
        _trimmingType = nailingOffsetType;

    }

    public double GetBlockedAreaOffset()
    {
        return BlockedAreaOffset;
    }

    /// <summary>
    /// A null other throws when its TrimmingType is read; the catch turns that into false, the same
    /// result as any mismatch of type or offset.
    /// </summary>
    public bool AreConfigItemEqual(SidingBlockedAreaConfigItem other)
    {
        try
        {
            if (_trimmingType == other.TrimmingType && BlockedAreaOffset.IsDoublesEqual(other.BlockedAreaOffset))
            {
                return true;
            }
        }
        catch { }
        return false;
    }
}
