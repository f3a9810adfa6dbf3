/*
 * Defines the trimming cuts made on siding, with one SidingTrimmingConfigItem per
 * SidingTrimmingType. Each item holds a perform switch, a control code, an operation type, a cut
 * direction, a tilt and offsets. InitNew seeds defaults and GetConfig finds the item for a type.
 * SidingTrimmingTypeUtils supplies the caption and position label that items expose to the view
 * without writing them to XML. Whether a cut direction can be chosen is decided from the type
 * alone, in the same four cases that default to BottomToTop.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;

public class SidingTrimmingConfig : UiGroupCaption
{
    private List<SidingTrimmingConfigItem> _configItems = [];
    public List<SidingTrimmingConfigItem> ConfigItems { get => _configItems; set => _configItems = value; }

    public static SidingTrimmingConfig InitNew()
    {
        // Opening edges get control code 121 and panel ends get 211; all eight use PSG and tilt 0
        // and are switched on. The cut direction passed for each equals what
        // GetDefaultCutDirection yields for that type.
        return new SidingTrimmingConfig
        {
            ConfigItems =
                {
                    new SidingTrimmingConfigItem(SidingTrimmingType.OpeningTopEdge_Nr1, true, 121, TrimmingOperationType.PSG, 0, SidingTrimmingCutDirection.None),
                    new SidingTrimmingConfigItem(SidingTrimmingType.OpeningSideEdgesLeft_Nr2, true, 121, TrimmingOperationType.PSG, 0, SidingTrimmingCutDirection.BottomToTop),
                    new SidingTrimmingConfigItem(SidingTrimmingType.OpeningSideEdgesRight_Nr2, true, 121, TrimmingOperationType.PSG, 0, SidingTrimmingCutDirection.BottomToTop),
                    new SidingTrimmingConfigItem(SidingTrimmingType.OpeningBottomEdge_Nr3, true, 121, TrimmingOperationType.PSG, 0, SidingTrimmingCutDirection.None),
                    new SidingTrimmingConfigItem(SidingTrimmingType.VerticalPanelTopEnd_Nr4, true, 211, TrimmingOperationType.PSG, 0, SidingTrimmingCutDirection.None),
                    new SidingTrimmingConfigItem(SidingTrimmingType.VerticalPanelBottomEnd_Nr5, true, 211, TrimmingOperationType.PSG, 0, SidingTrimmingCutDirection.None),
                    new SidingTrimmingConfigItem(SidingTrimmingType.HorizontalPanelLeftEnd, true, 211, TrimmingOperationType.PSG, 0, SidingTrimmingCutDirection.BottomToTop),
                    new SidingTrimmingConfigItem(SidingTrimmingType.HorizontalPanelRightEnd, true, 211, TrimmingOperationType.PSG, 0, SidingTrimmingCutDirection.BottomToTop)

                }
        };
    }

    /// <summary>
    /// Returns the first item of that type, or null if the list holds none.
    /// </summary>
    public SidingTrimmingConfigItem GetConfig(SidingTrimmingType configType)
    {
        return ConfigItems.Find(x => x.TrimmingType == configType);
    }
}

/// <summary>
/// Only CommandCode raises a change notification, through SetProperty; the other settings change
/// without one, so a bound view is not told when code changes them.
/// </summary>
public class SidingTrimmingConfigItem : BindableBase
{
    private SidingTrimmingType _trimmingType;

    public SidingTrimmingType TrimmingType { get => _trimmingType; set => _trimmingType = value; }

    public bool Perform { get; set; }

    public int ControlCode { get; set; }

    private TrimmingOperationType _commandCode;

    public TrimmingOperationType CommandCode
    {
        get => _commandCode;
        set => SetProperty(ref _commandCode, value);
    }

    public SidingTrimmingCutDirection CutDirection { get; set; }

    public double TiltAngle { get; set; }

    public SawPlacement SawPosition { get; set; }

    public double CutStartOffset { get; set; }

    public double CutEndOffset { get; set; }

    public double CutLineSideOffset { get; set; }

    /// <summary>
    /// Not stored; recomputed from TrimmingType on each read, so they stay in step with it after
    /// loading from XML.
    /// </summary>
    [XmlIgnore]
    public string SidingTrimmingTypeCaption => TrimmingType.GetCaption();

    [XmlIgnore]
    public string SidingTrimmingTypePosition => TrimmingType.GetPosition();

    /// <summary>
    /// True for the left and right opening edges and the horizontal panel ends, the same four types
    /// that GetDefaultCutDirection sets to BottomToTop.
    /// </summary>
    [XmlIgnore]
    public bool CutDirectionSelectionVisible => TrimmingType switch
    {
        SidingTrimmingType.OpeningSideEdgesLeft_Nr2 => true,
        SidingTrimmingType.OpeningSideEdgesRight_Nr2 => true,
        SidingTrimmingType.HorizontalPanelLeftEnd => true,
        SidingTrimmingType.HorizontalPanelRightEnd => true,
        _ => false,
    };

    /// <summary>
    /// The parameterless constructor lets XmlSerializer create items before it sets their
    /// properties.
    /// </summary>
    public SidingTrimmingConfigItem()
    {
    }

    /// <summary>
    /// _trimmingType must be set before GetDefaultCutDirection runs, as that method reads
    /// TrimmingType. The command code is written to the field, so no notification fires during
    /// construction. SawPosition and the three offsets keep their default values.
    /// </summary>
    public SidingTrimmingConfigItem(SidingTrimmingType nailingOffsetType, bool perform, int controlCode, TrimmingOperationType commandCode, double tiltAngle, SidingTrimmingCutDirection cutDirection)
    {
        _trimmingType = nailingOffsetType;
        Perform = perform;
        ControlCode = controlCode;
        _commandCode = commandCode;
        CutDirection = GetDefaultCutDirection();
        TiltAngle = tiltAngle;
    }

    private SidingTrimmingCutDirection GetDefaultCutDirection()
    {
        return TrimmingType switch
        {
            SidingTrimmingType.OpeningSideEdgesLeft_Nr2 => SidingTrimmingCutDirection.BottomToTop,
            SidingTrimmingType.OpeningSideEdgesRight_Nr2 => SidingTrimmingCutDirection.BottomToTop,
            SidingTrimmingType.HorizontalPanelLeftEnd => SidingTrimmingCutDirection.BottomToTop,
            SidingTrimmingType.HorizontalPanelRightEnd => SidingTrimmingCutDirection.BottomToTop,
            _ => SidingTrimmingCutDirection.None
        };
    }
}

public static class SidingTrimmingTypeUtils
{
    /// <summary>
    /// A value with no arm yields "--No Translation--" without calling FramingLocalizationUtils.
    /// </summary>
    public static string GetCaption(this SidingTrimmingType offsetType)
    {
        return offsetType switch
        {
            SidingTrimmingType.OpeningTopEdge_Nr1 =>
                FramingLocalizationUtils.GetString("globalCaptionCncOpeningTopEdge_Nr1", "Opening Top Edge"),
            SidingTrimmingType.OpeningSideEdgesLeft_Nr2 =>
                FramingLocalizationUtils.GetString("globalCaptionCncOpeningSideEdgeLeft_Nr2", "Opening Left Edge"),
            SidingTrimmingType.OpeningSideEdgesRight_Nr2 =>
                FramingLocalizationUtils.GetString("globalCaptionCncOpeningSideEdgeRight_Nr2", "Opening Right Edge"),
            SidingTrimmingType.OpeningBottomEdge_Nr3 =>
                FramingLocalizationUtils.GetString("globalCaptionCncOpeningBottomEdge_Nr3", "Opening Bottom Edge"),
            SidingTrimmingType.VerticalPanelTopEnd_Nr4 =>
                FramingLocalizationUtils.GetString("globalCaptionCncVerticalPanelTopEnd_Nr4", "Vertical Panel Top End"),
            SidingTrimmingType.VerticalPanelBottomEnd_Nr5 =>
                FramingLocalizationUtils.GetString("globalCaptionCncVerticalPanelBottomEnd_Nr5", "Vertical Panel Bottom End"),
            SidingTrimmingType.HorizontalPanelLeftEnd =>
                FramingLocalizationUtils.GetString("globalCaptionCncHorizontalPanelLeftEnd", "Horizontal Panel Left End"),
            SidingTrimmingType.HorizontalPanelRightEnd =>
                FramingLocalizationUtils.GetString("globalCaptionCncHorizontalPanelRightEnd", "Horizontal Panel Right End"),
            _ => "--No Translation--"
        };
    }
    /// <summary>
    /// Both opening side edges share "2"; HorizontalPanelLeftEnd and HorizontalPanelRightEnd have
    /// no arm, so they get "-".
    /// </summary>
    public static string GetPosition(this SidingTrimmingType offsetType)
    {
        return offsetType switch
        {
            SidingTrimmingType.OpeningTopEdge_Nr1 =>
                "1",
            SidingTrimmingType.OpeningSideEdgesLeft_Nr2 or
            SidingTrimmingType.OpeningSideEdgesRight_Nr2 =>
                "2",
            SidingTrimmingType.OpeningBottomEdge_Nr3 =>
                "3",
            SidingTrimmingType.VerticalPanelTopEnd_Nr4 =>
                "4",
            SidingTrimmingType.VerticalPanelBottomEnd_Nr5 =>
                "5",
            _ => "-"
        };
    }
}
