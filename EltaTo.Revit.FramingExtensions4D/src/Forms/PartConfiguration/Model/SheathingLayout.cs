/*
 * Holds the sheathing layout options of a part configuration as a WPF-bindable model that is also
 * written to and read from XML. Several flag setters keep options in step: parallel and
 * perpendicular orientation are kept opposite, stud alignment and secondary-stud block-center
 * splitting clear each other, and the single-round split modes clear conflicting split settings.
 * Each of these setters raises change notifications for the computed enable flags the view binds
 * to. The bottom, top and sloped offset values live in backing fields until OffsetsSettings is
 * first read; it builds four OffsetSettingVM rows from those fields, and from then on the offset
 * getters read the rows instead. Properties prefixed Obsolete only accept values from stored XML
 * and feed private-set or cached properties, while PartMergeType and
 * SplitVerticallyNearOpeningType derive their value from legacy flags when the stored value calls
 * for it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts.Merge;
using EltaTo.Revit.FramingExtensions4D.Classes.SplitGeometry;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using EltaTo.Wpf.Extensions.Attributes;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;

public class SheathingLayout:UiGroupCaption
{
    /// <summary>
    /// Starts true while _perpendicularToStudJoist starts false, so the two orientation flags are
    /// opposite from construction on, as their setters keep them afterwards.
    /// </summary>
    private bool _parallelToStudJoist = true;
    private bool _perpendicularToStudJoist;
    private bool _verticalSplitByElementSplitParameter;
    private bool _splitInSingleRound;
    private bool _splitByParameterOnlyIfCurveIsCrossingOrOnPartBounds;
    private bool _includeSecondaryStudSystemToPartSplitAsBlockCenter;
    private bool _applyDivisionProfileFromSplitStud;
    /// <summary>
    /// Defaults to true; the PartMergeType getter reads this flag when it derives a merge type from
    /// older settings.
    /// </summary>
    private bool _tryToMergeParts=true;
    /// <summary>
    /// Starts true, so a new layout aligns with studs and the secondary-stud option starts off; the
    /// field initializer bypasses the setter, so CompleateSheetsinFirstRow is not forced to true at
    /// construction.
    /// </summary>
    private bool _allignWithStuds=true;
    private bool _applyHorizontallyBottom;
    private bool _applyHorizontallyBottomSloped;
    private bool _applyHorizontallyTop;
    private bool _applyHorizontallyTopSloped;
    private double _bottomOffset;
    private double _bottomMinimalOpeningWidth;
    private double _bottomSlopedOffset;
    private double _bottomSlopedMinimalOpeningWidth;
    private double _topOffset;
    private double _topMinimalOpeningWidth;
    private double _topSlopedOffset;
    private double _topSlopedMinimalOpeningWidth;
    /// <summary>
    /// Stays null until OffsetsSettings is first read; while null, every offset getter falls back
    /// to its own backing field.
    /// </summary>
    private ObservableCollection<OffsetSettingVM> _offsetsSettings;
    private bool _doNotExcludeSplitOffParts;
    private double _bottomSplitOffOffset;
    private double _topSplitOffOffset;
    public bool _simpleSplitInOneRound;
    /// <summary>
    /// Starts as Invalid; the PartMergeType getter replaces it on read when its migration check
    /// asks for it.
    /// </summary>
    private PartMergeType _partMergeType = PartMergeType.Invalid;

    public bool IncludeInnerKing { get; set; } = true;
    [XmlIgnore]
    public bool VerticalSplitOptionsVisible { get; set; } = true;
    [XmlIgnore]
    public bool CompleateFirstSheetVisible { get; set; } = true;
    [XmlIgnore]
    public UiGroupCaption AttachToStudsUiGroup { get; set; } = new UiGroupCaption();
    [XmlIgnore]
    public UiGroupCaption AttachFreelyUiGroup { get; set; } = new UiGroupCaption();
    /// <summary>
    /// Both profiles start as new instances, so UpdateTypeInfo and the symbol lookups have an
    /// object to work with on a freshly constructed layout.
    /// </summary>
    public SerializedType HorizontalDivisionProfile { get; set; } = new(string.Empty,string.Empty, "-1", 0d, 0d, false);

    public SerializedType VerticalDivisionProfile { get; set; } = new(string.Empty,string.Empty, "-1", 0d, 0d, false);

    [XmlIgnore]
    public List<SerializedType> AvailableDivisionProfiles { get; set; } = new();
    /// <summary>
    /// XmlSerializer needs a public parameterless constructor; all defaults come from the field and
    /// property initializers.
    /// </summary>
    public SheathingLayout()
    {
    }

    public bool SplitOnOpeningSide { get; set; }

    public HorizontalSheathingDirection HorizontalSheatingPlacementDirection { get; set; }


    [XmlIgnore]
    public bool FromStart { get; set; }


    /// <summary>
    /// Turning this on clears IncludeInnerKing and AllignWithStuds, so the code treats
    /// secondary-stud block-center splitting as exclusive with both; turning it off changes nothing
    /// else. Example: with AllignWithStuds true, setting this true calls the AllignWithStuds setter
    /// with false, whose own check then does not call back here.
    /// </summary>
    public bool IncludeSecondaryStudSystemToPartSplitAsBlockCenter
    {
        get => _includeSecondaryStudSystemToPartSplitAsBlockCenter;
        set
        {
            _includeSecondaryStudSystemToPartSplitAsBlockCenter = value;
            if (_includeSecondaryStudSystemToPartSplitAsBlockCenter && IncludeInnerKing)
            {
                IncludeInnerKing = false;
                OnPropertyChanged(nameof(IncludeInnerKing));
            }

            if(AllignWithStuds && value)
            {
                AllignWithStuds = false;
            }
            // Notifications come after the related flags are changed, so bound views read the
            // dependent computed properties in their final state.
            OnPropertyChanged();
            OnPropertyChanged(nameof(AlignWithStudsOrSecondaryStuds));
            OnPropertyChanged(nameof(SplitByParameterIsEnabled));
            OnPropertyChanged(nameof(VerticalDivisonOffsetIsEnabaled));
        }
    }
    public bool IncludeSecondaryStudSystemToPartSplitAsBlockCenterAsRequired { get; set; }

    public bool ParallelToStudJoist
    {
        get => _parallelToStudJoist;
        set
        {
            _parallelToStudJoist = value;
            // The comparison ends the mutual recursion: setting true assigns
            // PerpendicularToStudJoist false, whose setter finds ParallelToStudJoist already equal
            // to !false and returns without calling back.
            if (PerpendicularToStudJoist != !value)
            {
                PerpendicularToStudJoist = !value;
            }

            OnPropertyChanged();
            OnPropertyChanged(nameof(VerticalDivisonOffsetIsEnabaled));
            OnPropertyChanged(nameof(HorizontalDivisonOffsetIsEnabaled));
        }
    }

    public bool PerpendicularToStudJoist
    {
        get => _perpendicularToStudJoist;
        set
        {
            _perpendicularToStudJoist = value;
            if(ParallelToStudJoist != !value)
            {
                ParallelToStudJoist = !value;
            }

            OnPropertyChanged();
            OnPropertyChanged(nameof(VerticalDivisonOffsetIsEnabaled));
            OnPropertyChanged(nameof(HorizontalDivisonOffsetIsEnabaled));
        }
    }

    public bool BuildInPlace { get; set; }
    /// <summary>
    /// The ?. operator lifts the selected value to a nullable one, so the field is used only while
    /// the offset rows are not built; once they are, a missing row yields false or 0 instead of the
    /// field. The same pattern holds for every offset getter below.
    /// </summary>
    public bool ApplyHorizontallyBottom
    {
        get => _offsetsSettings?.Where(x => x.Location == OffsetLocationVM.Bottom).Select(x => x.ApplyHorizontally).FirstOrDefault() ?? _applyHorizontallyBottom;
        set => _applyHorizontallyBottom = value;
    }
    public bool ApplyHorizontallyBottomSloped
    {
        get => _offsetsSettings?.Where(x => x.Location == OffsetLocationVM.SlopedBottom).Select(x => x.ApplyHorizontally).FirstOrDefault() ?? _applyHorizontallyBottomSloped;
        set => _applyHorizontallyBottomSloped = value;
    }
    public bool ApplyHorizontallyTop
    {
        get => _offsetsSettings?.Where(x => x.Location == OffsetLocationVM.Top).Select(x => x.ApplyHorizontally).FirstOrDefault() ?? _applyHorizontallyTop;
        set => _applyHorizontallyTop = value;
    }
    public bool ApplyHorizontallyTopSloped
    {
        get => _offsetsSettings?.Where(x => x.Location == OffsetLocationVM.SlopedTop).Select(x => x.ApplyHorizontally).FirstOrDefault() ?? _applyHorizontallyTopSloped;
        set => _applyHorizontallyTopSloped = value;
    }
    /// <summary>
    /// Setters only write the backing field, which seeds the matching row when OffsetsSettings is
    /// built; after that the getter ignores the field and editing happens through the
    /// OffsetSettingVM rows.
    /// </summary>
    public double BottomOffset
    {
        get => _offsetsSettings?.Where(x => x.Location == OffsetLocationVM.Bottom).Select(x => x.LayerOffset).FirstOrDefault() ?? _bottomOffset;
        set => _bottomOffset = value;
    }
    public double BottomMinimalOpeningWidth
    {
        get => _offsetsSettings?.Where(x => x.Location == OffsetLocationVM.Bottom).Select(x => x.MinimalOpeningWidth).FirstOrDefault() ?? _bottomMinimalOpeningWidth;
        set => _bottomMinimalOpeningWidth = value;
    }
    public double BottomSlopedOffset
    {
        get => _offsetsSettings?.Where(x => x.Location == OffsetLocationVM.SlopedBottom).Select(x => x.LayerOffset).FirstOrDefault() ?? _bottomSlopedOffset;
        set => _bottomSlopedOffset = value;
    }
    public double BottomSlopedMinimalOpeningWidth
    {
        get => _offsetsSettings?.Where(x => x.Location == OffsetLocationVM.SlopedBottom).Select(x => x.MinimalOpeningWidth).FirstOrDefault() ?? _bottomSlopedMinimalOpeningWidth;
        set => _bottomSlopedMinimalOpeningWidth = value;
    }
    public double TopOffset
    {
        get => _offsetsSettings?.Where(x => x.Location == OffsetLocationVM.Top).Select(x => x.LayerOffset).FirstOrDefault() ?? _topOffset;
        set => _topOffset = value;
    }
    public double TopMinimalOpeningWidth
    {
        get => _offsetsSettings?.Where(x => x.Location == OffsetLocationVM.Top).Select(x => x.MinimalOpeningWidth).FirstOrDefault() ?? _topMinimalOpeningWidth;
        set => _topMinimalOpeningWidth = value;
    }
    public double TopSlopedOffset
    {
        get => _offsetsSettings?.Where(x => x.Location == OffsetLocationVM.SlopedTop).Select(x => x.LayerOffset).FirstOrDefault() ?? _topSlopedOffset;
        set => _topSlopedOffset = value;
    }
    public double TopSlopedMinimalOpeningWidth
    {
        get => _offsetsSettings?.Where(x => x.Location == OffsetLocationVM.SlopedTop).Select(x => x.MinimalOpeningWidth).FirstOrDefault() ?? _topSlopedMinimalOpeningWidth;
        set => _topSlopedMinimalOpeningWidth = value;
    }

    /// <summary>
    /// Not serialized itself; its row values reach XML through the flat offset properties, whose
    /// getters read the rows once they exist.
    /// </summary>
    [XmlIgnore]
    public ObservableCollection<OffsetSettingVM> OffsetsSettings
    {
        get
        {
            // Built on first read. While _offsetsSettings is still null, the property getters used
            // in the initializers below read their backing fields, so the rows start from the
            // deserialized or default values.
            if (_offsetsSettings == null)
            {
                var bottom = new OffsetSettingVM
                {
                    Location = OffsetLocationVM.Bottom,
                    LayerOffset = BottomOffset,
                    ApplyHorizontally = ApplyHorizontallyBottom,
                    MinimalOpeningWidth = BottomMinimalOpeningWidth,
                    SplitOffset = BottomSplitOffOffset,
                    DoNotExcludeOffsetParts = DoNotExcludeSplitOffParts,
                };
                
                var top = new OffsetSettingVM
                {
                    Location = OffsetLocationVM.Top,
                    LayerOffset = TopOffset,
                    ApplyHorizontally = ApplyHorizontallyTop,
                    MinimalOpeningWidth = TopMinimalOpeningWidth,
                    SplitOffset = TopSplitOffOffset,
                    DoNotExcludeOffsetParts = DoNotExcludeSplitOffParts,
                };
                
                // The sloped rows take no split offset or keep-parts flag from the fields and are
                // marked to disable those two settings.
                var slopedBottom = new OffsetSettingVM
                {
                    Location = OffsetLocationVM.SlopedBottom,
                    LayerOffset = BottomSlopedOffset,
                    ApplyHorizontally = ApplyHorizontallyBottomSloped,
                    MinimalOpeningWidth = BottomSlopedMinimalOpeningWidth,
                    DisableSplitOffset = true,
                    DisableDoNotExcludeOffsetParts = true
                };
                
                var slopedTop = new OffsetSettingVM
                {
                    Location = OffsetLocationVM.SlopedTop,
                    LayerOffset = TopSlopedOffset,
                    ApplyHorizontally = ApplyHorizontallyTopSloped,
                    MinimalOpeningWidth = TopSlopedMinimalOpeningWidth,
                    DisableSplitOffset = true,
                    DisableDoNotExcludeOffsetParts = true
                };

                // Bottom and top share one keep-split-off-parts setting: a change on either row is
                // copied to the other, and DoNotExcludeSplitOffParts reads it back from the bottom
                // row.
                bottom.PropertyChanged += (sender, args) =>
                {
                    if (nameof(OffsetSettingVM.DoNotExcludeOffsetParts) == args.PropertyName)
                    {
                        top.DoNotExcludeOffsetParts = bottom.DoNotExcludeOffsetParts;
                    }
                };

                top.PropertyChanged += (sender, args) =>
                {
                    if (nameof(OffsetSettingVM.DoNotExcludeOffsetParts) == args.PropertyName)
                    {
                        bottom.DoNotExcludeOffsetParts = top.DoNotExcludeOffsetParts;
                    }
                };

                // Rows are added in the same order as the OffsetLocationVM members.
                _offsetsSettings = new ObservableCollection<OffsetSettingVM>
                {
                    bottom,
                    top,
                    slopedBottom,
                    slopedTop
                };
            }
            return _offsetsSettings;
        }
    }

    /// <summary>
    /// One backing field serves both bottom and top, so before the rows exist both rows start from
    /// the same value.
    /// </summary>
    public bool DoNotExcludeSplitOffParts
    {
        get => _offsetsSettings?.Where(x => x.Location == OffsetLocationVM.Bottom).Select(x => x.DoNotExcludeOffsetParts).FirstOrDefault() ?? _doNotExcludeSplitOffParts;
        set => _doNotExcludeSplitOffParts = value;
    }

    /// <summary>
    /// Split offsets exist only for bottom and top; the sloped rows have no matching property.
    /// </summary>
    public double BottomSplitOffOffset
    {
        get => _offsetsSettings?.Where(x => x.Location == OffsetLocationVM.Bottom).Select(x => x.SplitOffset).FirstOrDefault() ?? _bottomSplitOffOffset;
        set => _bottomSplitOffOffset = value;
    }
    public double TopSplitOffOffset
    {
        get => _offsetsSettings?.Where(x => x.Location == OffsetLocationVM.Top).Select(x => x.SplitOffset).FirstOrDefault() ?? _topSplitOffOffset;
        set => _topSplitOffOffset = value;
    }
    /// <summary>
    /// Plain property with no notification; the AllignWithStuds setter sets it to true whenever
    /// alignment is turned on.
    /// </summary>
    public bool CompleateSheetsinFirstRow { get; set; }
    public double SecondRowOverlapDistance { get; set; }

    /// <summary>
    /// Besides its notification, its only use in this class is feeding the PartMergeType
    /// conversion.
    /// </summary>
    public bool TryToMergeParts
    {
        get => _tryToMergeParts;
        set
        {
            _tryToMergeParts = value;
            OnPropertyChanged(nameof(TryToMergeParts));
        }
    }

    public PartMergeType PartMergeType
    {
        get
        {
            // This converts older settings. While the stored value still needs migration, the type
            // is derived from TryToMergeParts: true gives HorizontalFirstVerticalSecond, false NoMerge. The
            // result is cached in the field, so later changes to TryToMergeParts no longer affect
            // it.
            if (_partMergeType.IsMigrationRequired())
            {
                _partMergeType = TryToMergeParts ? PartMergeType.HorizontalFirstVerticalSecond : PartMergeType.NoMerge;
            }
            return _partMergeType;
        }
        set => _partMergeType = value;
    }

    public bool PartMergeVerticalFromEnd { get; set; }
    public bool PartMergeHorizontalFromEnd { get; set; }

    /// <summary>
    /// Turning this on also sets CompleateSheetsinFirstRow and clears
    /// IncludeSecondaryStudSystemToPartSplitAsBlockCenter; turning it off leaves both as they were.
    /// The inner call passes false, so the other setter's check does not call back here.
    /// </summary>
    public bool AllignWithStuds
    {
        get => _allignWithStuds;
        set
        {
            _allignWithStuds = value;
            if (value )
            {
                CompleateSheetsinFirstRow = true;
            }

            if (IncludeSecondaryStudSystemToPartSplitAsBlockCenter && value)
            {
                IncludeSecondaryStudSystemToPartSplitAsBlockCenter = false;
            }
            OnPropertyChanged();
            OnPropertyChanged(nameof(AlignWithStudsOrSecondaryStuds));
            OnPropertyChanged(nameof(SplitByParameterIsEnabled));
            OnPropertyChanged(nameof(VerticalDivisonOffsetIsEnabaled));
        }
    }

    /// <summary>
    /// True when either split-alignment source is on; since the two setters clear each other,
    /// normally only one of them is on.
    /// </summary>
    [XmlIgnore]
    public bool AlignWithStudsOrSecondaryStuds => AllignWithStuds || IncludeSecondaryStudSystemToPartSplitAsBlockCenter;

    public double Gap { get; set; }
    public double VerticalGap { get; set; }
    public bool SpecialStartEndSplitLines { get; set; }

    public bool SpecialStartEndSplitLinesEnd { get; set; }
    public bool VerticalSplitOnOpeningSide { get; set; }

    /// <summary>
    /// Assigned only through ObsoleteHorizontalSplitOnOpeningSide while reading XML; stays null
    /// when no value was read.
    /// </summary>
    [XmlIgnore]
    public bool? HorizontalSplitOnOpeningSide { get; private set; }

    /// <summary>
    /// Maps the element name onto the private-set property; the getter returns null, so this
    /// property only passes a stored value inward.
    /// </summary>
    [XmlElement(nameof(HorizontalSplitOnOpeningSide))]
    public bool? ObsoleteHorizontalSplitOnOpeningSide
    {
        get => default;
        set => HorizontalSplitOnOpeningSide = value;
    }
    public bool SplitBySteepedTopRidge { get; set; }
    public bool SplitBySteepedBottomRidge { get; set; }
    public bool IncludingPartsWithDifferentEdges { get; set; }

    /// <summary>
    /// also can be used with conversion
    /// <see cref="SplitOnOpeningSide"/> 
    /// <see cref="VerticalSplitOnOpeningSide"/> 
    /// </summary>
    public SplitVerticalyNearOpeningType? SplitVerticallyNearOpeningType
    {
        // With an Invalid field the type is derived from the two legacy booleans and cached; e.g.
        // SplitOnOpeningSide true gives OnOpeningSide, both flags false give None. A null read
        // from XML is not Invalid and is returned as null without derivation.
        get
        {
            if(_splitVerticalyNearOpeningType == SplitVerticalyNearOpeningType.Invalid)
            {
                if (VerticalSplitOnOpeningSide || SplitOnOpeningSide)
                {
                    _splitVerticalyNearOpeningType = SplitVerticalyNearOpeningType.OnOpeningSide;
                }
                else
                {
                    _splitVerticalyNearOpeningType = SplitVerticalyNearOpeningType.None;
                }
            }
            return _splitVerticalyNearOpeningType;
        }
    }

    /// <summary>
    /// Reading this element overwrites the field, so a stored value other than Invalid wins over
    /// the legacy-boolean derivation in SplitVerticallyNearOpeningType.
    /// </summary>
    [XmlElement("SplitVerticalyNearOpeningType")]
    public SplitVerticalyNearOpeningType? ObsoleteSplitVerticallyNearOpeningType
    {
        get => default;
        set => _splitVerticalyNearOpeningType = value;
    }

    /// <summary>
    /// Set only by ObsoleteMinimalWidthOfOpeningForSplit during reading; stays null when no value
    /// was read.
    /// </summary>
    [XmlIgnore]
    public double? MinimalWidthOfOpeningForSplit { get; private set; }

    [XmlElement(nameof(MinimalWidthOfOpeningForSplit))]
    public double? ObsoleteMinimalWidthOfOpeningForSplit
    {
        get => default;
        set => MinimalWidthOfOpeningForSplit = value;
    }

    /// <summary>
    /// Starts as Invalid so the SplitVerticallyNearOpeningType getter derives a value unless XML
    /// supplied one.
    /// </summary>
    private SplitVerticalyNearOpeningType? _splitVerticalyNearOpeningType = SplitVerticalyNearOpeningType.Invalid;
    /// <summary>
    /// Raises notifications only for the two division-offset enable flags, both of which read this
    /// value.
    /// </summary>
    public bool VerticalSplitByElementSplitParameter
    {
        get => _verticalSplitByElementSplitParameter;
        set
        {
            _verticalSplitByElementSplitParameter = value;
            OnPropertyChanged(nameof(VerticalDivisonOffsetIsEnabaled));
            OnPropertyChanged(nameof(HorizontalDivisonOffsetIsEnabaled));
        }
    }
    public VerticalPartSplitThroughOpeningType VerticalSplitThroughOpeningType { get; set; }
    public bool HorizontalSplitByElementSplitParameter { get; set; }

    [XmlIgnore]
    public bool PartsAreNotMerged => true;
    /// <summary>
    /// False only when the layout is perpendicular and vertical splitting by element parameter is
    /// on; e.g. ParallelToStudJoist false with VerticalSplitByElementSplitParameter true gives
    /// false, any other combination gives true.
    /// </summary>
    [XmlIgnore]
    public bool HorizontalDivisonOffsetIsEnabaled => ParallelToStudJoist || !VerticalSplitByElementSplitParameter;
    /// <summary>
    /// The last clause only matters when the three before it are false, so this reduces to: false
    /// only when the layout is parallel, neither stud alignment option is on and
    /// HorizontalSplitByElementSplitParameter is true.
    /// </summary>
    [XmlIgnore]
    public bool VerticalDivisonOffsetIsEnabaled => PerpendicularToStudJoist || AllignWithStuds || IncludeSecondaryStudSystemToPartSplitAsBlockCenter || (!AllignWithStuds && !IncludeSecondaryStudSystemToPartSplitAsBlockCenter && !HorizontalSplitByElementSplitParameter);
    public bool VerticalDivisionProfileMirror { get; set; }
    public bool HorizontalDivisionProfileMirror { get; set; }
    public bool VerticalDivisionProfileAlongFlip { get; set; }
    public bool HorizontalDivisionProfileAlongFlip { get; set; }
    public bool CutPartsWithVerticalFrameElements { get; set; }
    public bool CutPartsWithHorizontalFrameElements { get; set; }
    /// <summary>
    /// Turning this on clears SplitInSingleRound; the inner call passes false, so the
    /// SplitInSingleRound setter skips its clearing block and does not call back here.
    /// </summary>
    public bool SplitByParameterOnlyIfCurveIsCrossingOrOnPartBounds
    {
        get => _splitByParameterOnlyIfCurveIsCrossingOrOnPartBounds;
        set
        {
            _splitByParameterOnlyIfCurveIsCrossingOrOnPartBounds = value;
            if (_splitByParameterOnlyIfCurveIsCrossingOrOnPartBounds && SplitInSingleRound)
            {
                SplitInSingleRound = false;
            }

            OnPropertyChanged();
        }
    }
    /// <summary>
    /// Turning this on resets each conflicting option, each only if it differs: the crossing-only
    /// parameter split, both element-parameter splits, the through-opening type (forced to
    /// Throughout) and SimpleSplitInOneRound. Turning it off changes nothing else.
    /// </summary>
    public bool SplitInSingleRound
    {
        get => _splitInSingleRound;
        set
        {
            _splitInSingleRound = value;
            if (_splitInSingleRound)
            {
                if(SplitByParameterOnlyIfCurveIsCrossingOrOnPartBounds)
                {
                    SplitByParameterOnlyIfCurveIsCrossingOrOnPartBounds = false;
                }
                if (HorizontalSplitByElementSplitParameter)
                {
                    HorizontalSplitByElementSplitParameter = false;
                }
                if (VerticalSplitByElementSplitParameter)
                {
                    VerticalSplitByElementSplitParameter = false;
                }
                if (VerticalSplitThroughOpeningType != VerticalPartSplitThroughOpeningType.Throughout)
                {
                    VerticalSplitThroughOpeningType = VerticalPartSplitThroughOpeningType.Throughout;
                }

                // The SimpleSplitInOneRound setter receives false, so it does not assign this
                // property again.
                if (SimpleSplitInOneRound)
                {
                    SimpleSplitInOneRound = false;
                }
            }
            OnPropertyChanged();
            OnPropertyChanged(nameof(SplitByParameterIsEnabled));
        }
    }

    /// <summary>
    /// Turning this on switches SplitInSingleRound off, so at most one single-round mode is on;
    /// that setter runs even when SplitInSingleRound is already false, which still refreshes
    /// SplitByParameterIsEnabled.
    /// </summary>
    public bool SimpleSplitInOneRound
    {
        get => _simpleSplitInOneRound;
        set
        {
            _simpleSplitInOneRound = value;
            if (_simpleSplitInOneRound)
            {
                SplitInSingleRound = false;
            }
            OnPropertyChanged();
            OnPropertyChanged(nameof(IsMergeEnabled));
        }
    }

    /// <summary>
    /// Merging is offered only while the simple one-round split is off.
    /// </summary>
    [XmlIgnore]
    public bool IsMergeEnabled => !SimpleSplitInOneRound;
    public bool ApplyDivisionProfileFromSplitStud
    {
        get => _applyDivisionProfileFromSplitStud;
        set
        {
            _applyDivisionProfileFromSplitStud = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Splitting by parameter is enabled by either stud alignment option or by the single-round
    /// split.
    /// </summary>
    [XmlIgnore]
    public bool SplitByParameterIsEnabled => AllignWithStuds || IncludeSecondaryStudSystemToPartSplitAsBlockCenter || SplitInSingleRound;

    public double DivisionOffset { get; set; }
    public double HorizontalDivisionOffset { get; set; }
    public double FirstSheetMaxWidth { get; set; }

    /// <summary>
    /// Refreshes both division profiles against the given document; a null document is skipped, and
    /// an exception from either refresh is swallowed, so a failure on the horizontal profile leaves
    /// the vertical one unrefreshed.
    /// </summary>
    public void UpdateTypeInfo(Autodesk.Revit.DB.Document doc)
    {
        try
        {
            if (doc != null)
            {
                HorizontalDivisionProfile.UpdateTypeInfo(doc, true, false);
                VerticalDivisionProfile.UpdateTypeInfo(doc, true, false);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Looks the profile up by its TypeUID in GLOBAL_SETTINGS.DocumentStatic rather than in a
    /// passed document; null comes back when the element is not a FamilySymbol or the lookup
    /// throws.
    /// </summary>
    public Autodesk.Revit.DB.FamilySymbol GetHorizontalDivisionSymbol()
    {
        try
        {
            return EltaTo.ElementUtils.CollectorUtils.GetElement(GLOBAL_SETTINGS.DocumentStatic, HorizontalDivisionProfile.TypeUID) as Autodesk.Revit.DB.FamilySymbol;
        }
        catch
        {
        }

        return null;
    }

    /// <summary>
    /// Same lookup as GetHorizontalDivisionSymbol, applied to the vertical profile.
    /// </summary>
    public Autodesk.Revit.DB.FamilySymbol GetVerticalDivisionSymbol()
    {
        try
        {
            return EltaTo.ElementUtils.CollectorUtils.GetElement(GLOBAL_SETTINGS.DocumentStatic, VerticalDivisionProfile.TypeUID) as Autodesk.Revit.DB.FamilySymbol;
        }
        catch
        {
        }

        return null;
    }

    /// <summary>
    /// MemberwiseClone copies fields shallowly, so the copy shares the offset rows, profiles, UI
    /// groups and lists with this layout; only the two gaps are reset on the copy, leaving this
    /// layout's gaps untouched.
    /// </summary>
    public SheathingLayout GetModifiedSheathingLayoutForMerger()
    {
        SheathingLayout result = (SheathingLayout)MemberwiseClone();
        result.Gap = 0;
        result.VerticalGap = 0;
        return result;
    }

    /// <summary>
    /// One editable row of the offset grid. Only DoNotExcludeOffsetParts raises change
    /// notifications, which the bottom and top rows use to mirror each other; the two Disable flags
    /// mark the settings the sloped rows do not take.
    /// </summary>
    public class OffsetSettingVM: BindableBase
    {
        private bool _doNotExcludeOffsetParts;

        public OffsetLocationVM Location { get; set; }
        public double LayerOffset { get; set; }
        public bool ApplyHorizontally { get; set; }
        public double MinimalOpeningWidth { get; set; }
        public double SplitOffset { get; set; }
        public bool DoNotExcludeOffsetParts
        {
            get => _doNotExcludeOffsetParts;
            set => SetProperty(ref _doNotExcludeOffsetParts, value);
        }
        public bool DisableSplitOffset { get; set; }
        public bool DisableDoNotExcludeOffsetParts { get; set; }
    }

    /// <summary>
    /// Selects which row of OffsetsSettings an offset getter reads; each member carries a
    /// LocalizationKey attribute holding a key and a label text.
    /// </summary>
    public enum OffsetLocationVM
    {
        [LocalizationKey("labelSheathingOffsetBottomLocation","Bottom/Base")]
        Bottom,
        [LocalizationKey("labelSheathingOffsetTopLocation","Top/End")]
        Top,
        [LocalizationKey("labelSheathingSlopedBottomOffsetLocation","Sloped Bottom/Base")]
        SlopedBottom,
        [LocalizationKey("labelSheathingSlopedTopOffsetLocation","Sloped Top/End")]
        SlopedTop,
    }
}
