/*
 * Describes one element type of a custom framing join and answers, from its stud type, connection
 * type and a few flags, what kind of element it is and which settings the editor shows for it. One
 * constructor covers plain wall joins, another covers opening members, and a copy constructor
 * clones the identity fields. Most checks are small predicates on StudType that build on each
 * other; for example, IsStud feeds IsOpeningElement, DrawLikeStud and MaxCount. The Visibility
 * properties combine those predicates with GLOBAL_STATE, GLOBAL_SETTINGS and other static
 * switches. They are computed on each get and cache nothing.
 */
using System.Windows;
using System.Xml.Serialization;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.CommonOpeningConfiguration;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame.FrameElements.Opening;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Config = EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{

    public class CustomJoinTypeIdentity
    {
        /// <summary>
        /// Excluded from XML serialization and not carried over by the copy constructor.
        /// </summary>
        [XmlIgnore] public string ViewTag { get; set; }

        /// <summary>
        /// These defaults stay in place when the other constructor kind is used. An opening
        /// identity keeps ConnectionType F, and a wall-join identity keeps StudType INVALID.
        /// </summary>
        private WallJoinType _connectionType = WallJoinType.F;
        private StudType _studType = StudType.INVALID;

        /// <summary>
        ///     Тип всей конструкции, использование в основном для проемов
        /// </summary>
        public Config.ConfigurationType FrameType = Config.ConfigurationType.NONE;

        /// <summary>
        /// Only the opening and copy constructors assign it; otherwise it keeps the enum's default
        /// value. Because it is readonly, XmlSerializer does not write it.
        /// </summary>
        public readonly CustomJoinDrawDirection DrawDirection;

        /// <summary>
        /// Backs IsExtendEndsEnabled, which drives ExtendEndsVisibility and, through it,
        /// SimpleCutVisibility and CutsVisibility.
        /// </summary>
        private bool _isExtendEndsEnabled;

        /// <summary>
        /// Only the opening and copy constructors set it, and IsJoinItemTrimmerPositionValid is its
        /// only reader. It has no public accessor, so XML serialization does not store it.
        /// </summary>
        private FrameOpeningType _openingType;

        /// <summary>
        /// These five flags each feed the matching Is...Visible property near the end of the class,
        /// one to one. All start true, are not serialized and are not copied by the copy
        /// constructor.
        /// </summary>
        [XmlIgnore] public bool IsBarLengthEnabled { get; set; } = true;

        [XmlIgnore] public bool IsAnchorageLengthEnabled { get; set; } = true;

        [XmlIgnore] public bool IsLShapeLegLengthEnabled { get; set; } = true;

        [XmlIgnore] public bool IsBendBarsAtEdgeEnabled { get; set; } = true;

        [XmlIgnore] public bool IsEndCoverEnabled { get; set; } = true;


        /// <summary>
        /// Keeps the field defaults, ConnectionType F and StudType INVALID. XmlSerializer needs a
        /// public parameterless constructor to rebuild instances.
        /// </summary>
        public CustomJoinTypeIdentity()
        {
        }

        /// <summary>
        ///     Конструктор - обычное соединение стен
        /// </summary>
        public CustomJoinTypeIdentity(WallJoinType connectionType, bool isExtendEndsEnabled, Config.ConfigurationType frameType)
        {
            // StudType stays INVALID here, so IsBottomPlates and IsPlate return true for a
            // wall-join identity. As a result, IsOnlyStandardPositionValid restricts it to the
            // Standart position.
            _connectionType = connectionType;
            _isExtendEndsEnabled = isExtendEndsEnabled;
            FrameType = frameType;
        }

        /// <summary>
        ///     Конструктор для проемов
        /// </summary>
        public CustomJoinTypeIdentity(StudType studType, CustomJoinDrawDirection drawDirection, bool isExtendEndsEnabled, FrameOpeningType openingType,
            Config.ConfigurationType frameType, bool isJoinedBottomTrimmerWindowWindow = false)
        {
            // ConnectionType keeps its default F for every opening identity built here.
            FrameType = frameType;
            _isJoinedBottomTrimmerWindowWindow = isJoinedBottomTrimmerWindowWindow;
            _studType = studType;
            DrawDirection = drawDirection;
            _isExtendEndsEnabled = isExtendEndsEnabled;
            _openingType = openingType;
        }

        /// <summary>
        ///     Копирующий конструктор
        /// </summary>
        public CustomJoinTypeIdentity(CustomJoinTypeIdentity customJoinTypeIdentity)
        {
            // The opening type and the window-window flag are copied as well, so
            // IsJoinItemTrimmerPositionValid and IsJoinedBottomTrimmerWindowWindow answer the
            // same for the copy.
            _connectionType = customJoinTypeIdentity.ConnectionType;
            _openingType = customJoinTypeIdentity._openingType;
            _isJoinedBottomTrimmerWindowWindow = customJoinTypeIdentity._isJoinedBottomTrimmerWindowWindow;
            _studType = customJoinTypeIdentity.StudType;
            FrameType = customJoinTypeIdentity.FrameType;
            DrawDirection = customJoinTypeIdentity.DrawDirection;
            // ViewTag and the five Is...Enabled flags are not copied, so the copy has ViewTag null
            // and all five flags true.
            IsExtendEndsEnabled = customJoinTypeIdentity.IsExtendEndsEnabled;
        }

        /// <summary>
        /// The result is 2 when the element is a VerticalStud and the global two-rows-two-count
        /// setting is on, and 3 otherwise. A TopCrippleRidgeStud passes IsStud but is excluded by
        /// the last test, so it gets 3 even with the setting on. Rotate90Visibility hides itself
        /// under exactly the same condition.
        /// </summary>
        public int MaxCount => IsStud() && GLOBAL_SETTINGS.CustomStudsOnlyTwoRowsTwoCount && !IsCrippleRidgePlacesAsStud() ? 2 : 3;

        public WallJoinType ConnectionType
        {
            get => _connectionType;
            set => _connectionType = value;
        }

        public StudType StudType
        {
            get => _studType;
            set => _studType = value;
        }


        /// <summary>
        /// Compares only StudType and ConnectionType; FrameType, DrawDirection, the opening type
        /// and all flags are ignored. A null argument gives false.
        /// </summary>
        public bool IsEqual(CustomJoinTypeIdentity identity)
        {
            if (identity == null) return false;
            return StudType == identity.StudType && ConnectionType == identity.ConnectionType;
        }

        /// <summary>
        /// True for T connections and for the two element kinds with two predefined sides, ridge
        /// and joined bottom trimmer.
        /// </summary>
        public bool IsLikeT()
        {
            return ConnectionType == WallJoinType.T || IsRidge() || IsJoinedBottomTrimmer();
        }


        /// <summary>
        ///     Иное, кастомные перемычки пока что
        /// </summary>
        public bool IsCustomHeadersSills()
        {
            // True for any valid stud type that none of the listed categories claims. For example,
            // SillStud and HeaderStud pass every exclusion and return true. INVALID fails the
            // first test, and NoggingStud is excluded as a nogging.
            return IsCustomHeaderSillOld() && !IsKing() && !IsTrimmer()
                                           && !IsSimpleOrJoinedTopBottomTrimmer() && !IsVerticalAdditional()
                                           && !IsRidge() && !IsStud() && !IsCrippleRidgePlacesAsStud() && !IsNogging()
                                           && !IsPlate() && !IsSimpleTopBottomCripple();
        }

        private bool IsCustomHeaderSillOld()
        {
            // StudType stays INVALID for identities built by the wall-join constructor, so this
            // test separates opening-style members from plain wall joins.
            return StudType != StudType.INVALID;
        }

        internal bool IsSill()
        {
            return StudType == StudType.SillStud;
        }

        internal bool IsKing()
        {
            return StudType == StudType.KingStud;
        }

        internal bool IsVerticalBlock()
        {
            return StudType == StudType.VerticalBlockStud;
        }

        internal bool IsVerticalSupport() // альтернативный тип поддерживающей
        {
            return StudType == StudType.VerticalBlockStud;
        }

        internal bool IsVerticalAdditional()
        {
            // Groups three stud types. VerticalBlockStud is also matched by IsVerticalBlock and is
            // singled out again by IsPreAssembledVisibility.
            return StudType == StudType.VerAdditionalElementStud || StudType == StudType.VerticalBlockStud || StudType == StudType.VerAdditionalElementSupportStud;
        }

        internal bool IsRidge()
        {
            return StudType == StudType.RidgeStud;
        }


        internal bool IsRidgeLikeWithTwoPredefinedPositions()
        {
            // Both kinds use ExternalSide1 and InternalSide1 as their two fixed sides.
            // JoinItemPositionUtils names these the higher and lower ridge side, or the window and
            // door side (left and right for window-window).
            return IsRidge() || IsJoinedBottomTrimmer();
        }

        /// <summary>
        ///     Эти элементы режутся от низа проема наверх, поэтому их длина указанная указана от глв до глн
        /// </summary>
        internal bool IsOpeningElement()
        {
            // GetCutSubType tests this before its switch, so every type listed here maps to the
            // OpeningElements cut subtype.
            return IsKing() || IsTrimmer() || IsHeader() || IsSill() || IsTopSupport() || IsSimpleTopBottomCripple() || IsSimpleTopBottomTrimmer() || IsCrippleRidgePlacesAsStud();
        }

        /// <summary>
        ///     Это стойки проема
        /// </summary>
        internal bool IsStud()
        {
            // Includes TopCrippleRidgeStud, so callers that mean only VerticalStud, such as
            // MaxCount and Rotate90Visibility, exclude it again.
            return StudType == StudType.VerticalStud || IsCrippleRidgePlacesAsStud();
        }

        public bool DrawLikeStud()
        {
            // Treats vertical additional members, vertical noggings and top/bottom cripples like
            // studs for drawing. IsConnectedWallRotatedPositionsHidden uses this grouping.
            return IsStud() || IsVerticalAdditional() || StudType == StudType.VerticalNoggingStud || IsSimpleTopBottomCripple();
        }

        internal bool IsNogging()
        {
            // CutOpeningStud counts as a nogging here, but CutsSettingsVisibility and
            // WallJoinVisibility treat it separately.
            return StudType == StudType.NoggingStud || StudType == StudType.VerticalNoggingStud || IsCutOpeningNogging();
        }


        /// <summary>
        ///     Возвращает true, если переменная относится к обвязочному бруску
        /// </summary>
        public bool IsPlate()
        {
            return IsBottomPlates() || IsTopPlates();
        }

        /// <summary>
        ///     Исключительно верхние и нижние обвязки.
        ///     Остальные плоскости должны быть False
        /// </summary>
        public bool IsTopBottomPlatesOnly()
        {
            return StudType == StudType.INVALID || StudType == StudType.TopStud;
        }

        public bool IsBottomPlates()
        {
            // INVALID counts here, so an identity without a stud type is treated as a bottom
            // plate.
            return StudType == StudType.INVALID || StudType == StudType.BottomPad;
        }

        public bool IsTopPlates()
        {
            return StudType == StudType.TopStud || StudType == StudType.TopCover;
        }


        private bool IsCutOpeningNogging()
        {
            return StudType == StudType.CutOpeningStud;
        }


        internal bool IsCrippleRidgePlacesAsStud()
        {
            return StudType == StudType.TopCrippleRidgeStud;
        }


        internal bool IsTrimmer()
        {
            return StudType == StudType.TrimmerStud;
        }

        internal bool IsSimpleOrJoinedTopBottomTrimmer()
        {
            return IsSimpleTopBottomTrimmer() || IsJoinedBottomTrimmer();
        }

        internal bool IsSimpleTopBottomTrimmer()
        {
            return StudType == StudType.TopTrimmerStud;
        }

        internal bool IsSimpleTopBottomCripple()
        {
            return StudType == StudType.TopCrippleStud || StudType == StudType.BottomCripleStud;
        }

        internal bool IsJoinedBottomTrimmer()
        {
            return StudType == StudType.BottomTrimmerStud;
        }

        /// <summary>
        /// Has no public accessor, so XML serialization does not store it.
        /// </summary>
        private bool _isJoinedBottomTrimmerWindowWindow = false;
        internal bool IsJoinedBottomTrimmerWindowWindow()
        {
            // Needs the flag passed to the opening constructor. The copy constructor carries it
            // over.
            return StudType == StudType.BottomTrimmerStud && _isJoinedBottomTrimmerWindowWindow;
        }

        /// <summary>
        ///     Нулевой опорный элемент
        /// </summary>
        internal bool IsTrimmerOrKing()
        {
            // Also true for TopTrimmerStud and BottomTrimmerStud through
            // IsSimpleOrJoinedTopBottomTrimmer. ReplaceWithExternalTypeVisibility relies on this
            // wider set.
            return IsTrimmer() || IsKing() || IsSimpleOrJoinedTopBottomTrimmer();
        }

        internal bool IsTopSupport()
        {
            return StudType == StudType.TopSupportHeaderStud;
        }

        internal bool IsHeader()
        {
            return StudType == StudType.HeaderStud;
        }


        public BridgingCutTypeSubTypes GetCutSubType()
        {
            // This check runs before the switch, so opening members never reach it; for example, a
            // TopCrippleRidgeStud yields OpeningElements. Of the remaining types, only
            // VerticalNoggingStud and VerticalFreeNoggingStud get their own subtypes. Every other
            // type, including INVALID, gets Default.
            if (IsOpeningElement())
                return BridgingCutTypeSubTypes.OpeningElements;
            switch (StudType)
            {
                case StudType.VerticalNoggingStud:
                    return BridgingCutTypeSubTypes.VerticalNogging;
                case StudType.VerticalFreeNoggingStud:
                    return BridgingCutTypeSubTypes.VerticalFreeNogging;
                default:
                    {
                        return BridgingCutTypeSubTypes.Default;
                    }
            }
        }

        /// <summary>
        ///     Visibility функции доступны ТОЛЬКО для стен, вызывать вне поиска стен нельзя (проверяет состояние глоб. параметра)
        /// </summary>
        [XmlIgnore]
        public Visibility WallJoinVisibility
        {
            get
            {
                // Outside wall mode the option is hidden for every type.
                if (GLOBAL_STATE.IsWall())
                {
                    if (IsCutOpeningNogging())
                        return Visibility.Collapsed; //крутить нельзя потому что высота обрезается

                    // NoggingStud and KingStud are examples that reach Visible, because none of
                    // these predicates match them.
                    if (IsCustomHeadersSills()
                        || IsVerticalAdditional()
                        || IsRidge() || IsStud()
                        || IsCrippleRidgePlacesAsStud()
                        || IsPlate()
                        || IsSimpleOrJoinedTopBottomTrimmer() || IsSimpleTopBottomCripple()
                        && !IsNogging())
                        return Visibility.Collapsed;
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }
        }

        [XmlIgnore]
        public Visibility ReplaceWithExternalTypeVisibility
        {
            get
            {
                // Both conditions must hold: the global common-opening switch must be on, and the
                // element must be a trimmer, king, top/bottom trimmer, cripple or ridge cripple.
                if (CommonOpeningConfigurationManager.EnableCommonOpeningConfigurations)
                    if (IsTrimmerOrKing() || IsSimpleTopBottomCripple() || IsCrippleRidgePlacesAsStud())
                        return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Вызывает странный вид интерфейса при крутой настройке - убираем
        /// </summary>
        public bool IsConnectedWallRotatedPositionsHidden()
        {
            // Outside wall mode these positions are hidden for every type. In walls they are
            // hidden for each listed category and for any F connection.
            return !GLOBAL_STATE.IsWall() || IsRidge() || IsSimpleOrJoinedTopBottomTrimmer()
                   || IsSimpleTopBottomCripple() || DrawLikeStud() || IsNogging() || IsVerticalAdditional()
                   || IsPlate() || IsCustomHeadersSills() || ConnectionType.IsFJoin();
        }

        /// <summary>
        ///     Показывать всегда
        /// </summary>
        [XmlIgnore]
        public Visibility BuildInPlaceVisibility => Visibility.Visible;

        /// <summary>
        ///     Не для инструментов
        /// </summary>
        [XmlIgnore]
        public Visibility IsDiagonalVisibility
        {
            get
            {
                // Shown only for custom headers and sills, and only outside wood tools.
                if (!GLOBAL_STATE.IsWoodTool() && IsCustomHeadersSills())
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }

        [XmlIgnore]
        public Visibility IsPreAssembledVisibility
        {
            get
            {
                // Vertical additional members are hidden, except VerticalBlockStud, which stays
                // visible.
                if (IsRidge() || IsCrippleRidgePlacesAsStud() || IsNogging() || IsPlate() || IsKing() || (IsVerticalAdditional() && !IsVerticalBlock()))
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        [XmlIgnore]
        public Visibility IsTrimmerVisibility
        {
            get
            {
                if (IsTrimmer()) return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }

        [XmlIgnore]
        public Visibility Rotate90Visibility
        {
            get
            {
                // Same condition under which MaxCount returns 2.
                if (IsStud() && GLOBAL_SETTINGS.CustomStudsOnlyTwoRowsTwoCount && !IsCrippleRidgePlacesAsStud()) //Общая настройка
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        [XmlIgnore]
        public Visibility Rotate180Visibility
        {
            get
            {
                // Hidden only when all three conditions hold. "Vertical" here means anything
                // IsHorizontalElement rejects.
                if (GLOBAL_STATE.IsWoodTool() && !GLOBAL_SETTINGS.Rotate180StudVisibleInWoodTools && IsVerticalElement())
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        [XmlIgnore]
        public Visibility IsLinkToConfigurationsVisible
        {
            get
            {
                if (GLOBAL_SETTINGS.EnableLinkToConfiguration) return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }

        private bool IsVerticalElement()
        {
            return !IsHorizontalElement();
        }

        private bool IsHorizontalElement()
        {
            // Plates include INVALID, so a wall-join identity counts as horizontal.
            // VerticalNoggingStud is not listed, so it counts as vertical.
            return IsSill() || IsHeader() || IsPlate() || IsCutOpeningNogging() || IsTopSupport() || StudType == StudType.NoggingStud;
        }

        [XmlIgnore]
        public Visibility ExtendEndsVisibility
        {
            get
            {
                if (IsExtendEndsEnabled) return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// CutsSettingsVisibility is Visible only for noggings other than CutOpeningStud. So the
        /// simple cut appears for every other type when extend ends is enabled, and the two never
        /// show together.
        /// </summary>
        [XmlIgnore]
        public Visibility SimpleCutVisibility => CutsSettingsVisibility == Visibility.Collapsed ? ExtendEndsVisibility : Visibility.Collapsed;

        /// <summary>
        /// Noggings, vertical additional members and top/bottom trimmers never show cuts. All other
        /// types follow the extend-ends flag.
        /// </summary>
        [XmlIgnore]
        public Visibility CutsVisibility => IsNogging() || IsVerticalAdditional() || IsSimpleOrJoinedTopBottomTrimmer() ? Visibility.Collapsed : ExtendEndsVisibility;

        [XmlIgnore]
        public Visibility CutsSettingsVisibility => IsNogging() && !IsCutOpeningNogging() ? Visibility.Visible : Visibility.Collapsed;

        [XmlIgnore]
        public Visibility CutsSeparateEndsSettingsVisibility
        {
            get
            {
                // Requires AllowSeparateCutsOnEnd. It also requires either the nogging cut
                // settings or an opening member under the new steel cutting system.
                if (CutsSettingsVisibility == Visibility.Visible
                    || (OpeningCutter.NewCuttingSystemForSteel && IsOpeningElement()))
                    if (GLOBAL_SETTINGS.AllowSeparateCutsOnEnd)
                        return Visibility.Visible;

                return Visibility.Collapsed;
            }
        }

        [XmlIgnore]
        public Visibility CutEndsCommonSettingsSettingsVisibility
        {
            get
            {
                // Makes the common and separate end settings mutually exclusive. The common
                // settings show only when cut settings are visible and the separate ones are
                // hidden.
                if (CutsSeparateEndsSettingsVisibility == Visibility.Visible)
                    return Visibility.Collapsed;
                if (CutsSettingsVisibility == Visibility.Visible)
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }


        public bool IsExtendEndsEnabled
        {
            get => _isExtendEndsEnabled;
            set => _isExtendEndsEnabled = value;
        }

        public bool IsJoinItemPositionValid(JoinItemPossition possition)
        {
            // Custom headers and sills, kings, trimmers, plates and top trimmers accept only
            // Standart; every other type accepts any position.
            if (IsOnlyStandardPositionValid()) return possition == JoinItemPossition.Standart;
            return true;
        }

        public bool IsOnlyStandardPositionValid()
        {
            return IsCustomHeadersSills() || IsKing() || IsTrimmer() || IsPlate() || IsSimpleTopBottomTrimmer();
        }

        public bool IsJoinItemTrimmerPositionValid(TrimmerType trimmerPosition)
        {
            // Openings other than UnJoined accept any trimmer position. In an UnJoined opening,
            // the position must either be allowed there or come from the header while the global
            // header-to-top-plate setting is on.
            return _openingType != FrameOpeningType.UnJoined
                   || trimmerPosition.IsTrimmerPositionAllowedInUnJoinedOpening()
                   || (GLOBAL_SETTINGS.AllowHeaderToTopPlateTrimmerTypeInSimpleOpenings && trimmerPosition.IsFromHeader());
        }

        public bool IsPlacementFromRightToLeft()
        {
            return DrawDirection == CustomJoinDrawDirection.RightToLeft;
        }

        public bool IsHorizontalDrawingRotatedAsTopStud()
        {
            // Bottom pad and top stud share one rotated drawing; top cover and bottom stud share
            // the other.
            return StudType == StudType.BottomPad || StudType == StudType.TopStud;
        }

        public bool IsHorizontalDrawingRotatedAsBottomPlate()
        {
            return StudType == StudType.TopCover || StudType == StudType.BottomStud;
        }


        [XmlIgnore]
        public Visibility IsBarLengthVisible
        {
            get
            {
                if (IsBarLengthEnabled) return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }

        [XmlIgnore]
        public Visibility IsAnchorageLengthVisible
        {
            get
            {
                if (IsAnchorageLengthEnabled) return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }

        [XmlIgnore]
        public Visibility IsLShapeLegLengthVisible
        {
            get
            {
                if (IsLShapeLegLengthEnabled) return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }

        [XmlIgnore]
        public Visibility IsBendBarsAtEdgeVisible
        {
            get
            {
                if (IsBendBarsAtEdgeEnabled) return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }

        [XmlIgnore]
        public Visibility IsEndCoverVisible
        {
            get
            {
                if (IsEndCoverEnabled) return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }
    }
}
