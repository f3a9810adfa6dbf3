/*
 * Builds the property-panel rows for a rotatable frame-end connection from the fields of a
 * RotatableConnectionBase, and later writes the edited row values back into that same object. The
 * rows are RuleParameterExtended items that sit either in RuleParameters or in four private
 * collections, each shown as a nested group. Init must run before any Create method. Each Create
 * method has an Update method that finds its rows again by the same name, GroupName plus a fixed
 * suffix. PropertyChangedMy reacts to edits. Most steps swallow their own exceptions, so a missing
 * row leaves the stored value unchanged.
 */
using Ac.Mui;
using EltaTo.CollectionExtensions;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.ElementExtentions.StorageClasses;
using EltaTo.Revit.FramingDimensioning;
using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Split;
using EltaTo.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds.Vm;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Revit.FramingExtensions4D.FramingJoins;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.Configuration;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using EltaTo.Wpf.Extensions;
using EltaTo.Wpf.Extensions.EventsHandlers;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
    /// <summary>
    /// Panel view model for one rotatable connection. Rows are created from _rotatableConnection,
    /// edited in the panel and copied back into it, so both directions must use the same row names.
    /// </summary>
    public class RotatableConnectionBaseVM : ComponentWithTypeVM
    {
        /// <summary>
        /// The connection being edited. Every Update method writes into this object directly, so
        /// edits in the panel reach the configuration only when an Update method runs.
        /// </summary>
        protected RotatableConnectionBase _rotatableConnection;
        /// <summary>
        /// Rows of the plate split group. This collection is the ValueObject of the
        /// "splitParametersGroup" row. It holds the lengthen distance row used for T-joins.
        /// </summary>
        private readonly ObservableCollectionEx<RuleParameterExtended> _splitParameters=[];
        /// <summary>
        /// Rows of the General group ("frameEndNoggingSettingsParametersGroup"). This collection
        /// holds the connect-nogging row and the intersection resolve row, and its property changes
        /// are routed to PropertyChangedMy.
        /// </summary>
        private readonly ObservableCollectionEx<RuleParameterExtended> _bridgingParameters = [];
        /// <summary>
        /// Rows of the frame extension group: the core thickness flag, the two end offsets and the
        /// three recalculate flags.
        /// </summary>
        private readonly ObservableCollectionEx<RuleParameterExtended> _frameEndOffsetParameters = [];
        /// <summary>
        /// Rows of the end connection group. This holds the side stud offset rows, their
        /// recalculate flags and the three link-to-wall rows, so visibility checks over this
        /// collection cover all of them.
        /// </summary>
        private readonly ObservableCollectionEx<RuleParameterExtended> _sideStudOffsetParameters = [];
        /// <summary>
        /// Structural material passed to Init. It is used when filling beam type lists for the
        /// split editor and the custom join editor.
        /// </summary>
        private StructuralMaterialType _mt;
        /// <summary>
        /// Set by Init. When true, the custom join editor always gets the "-- Select --"
        /// placeholder entry.
        /// </summary>
        private bool _isInstanceConfiguration;
        /// <summary>
        /// Wall join type passed to Init. It feeds the custom join identity and the butt L-join
        /// check for the core thickness row.
        /// </summary>
        private WallJoinType _endJoinType;
        /// <summary>
        /// Configuration type passed to Init. It is read by the core thickness visibility check.
        /// </summary>
        private ConfigurationType _ct;
        /// <summary>
        /// Fixed at construction and copied into every CustomJoinTypeIdentity this class builds.
        /// </summary>
        private readonly bool _extendEndsEnabled;
        /// <summary>
        /// Remembered by CreateSplitParameters so that UpdateSplitParameters only reads the
        /// lengthen row when that row was built for a T-join.
        /// </summary>
        private bool _isTJoin;
        /// <summary>
        /// Handed to the split editor and to the custom join definition so that they can publish
        /// events.
        /// </summary>
        protected IEventAggregator _eventAggregator;

        /// <summary>
        /// Only stores the two extra arguments. No rows exist until Init and the Create methods
        /// have run.
        /// </summary>
        public RotatableConnectionBaseVM(TypesFilter typesFilter,
            bool extendEndsEnabled,
            IEventAggregator eventAggregator,
            WeakFunc<string, bool> elementBelongsPredicate = null
            ) : base(typesFilter, elementBelongsPredicate)
        {
            _extendEndsEnabled = extendEndsEnabled;
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// Must run before any Create method. It stores the join context, runs the three-argument
        /// Init, then keeps the connection that the rows will read from and write to.
        /// </summary>
        public void Init(Document doc, BeamTypesCahce beamCache,
            ConfigurationType ct, RotatableConnectionBase connectionConfig,
            StructuralMaterialType mt,WallJoinType endJoinType,
            bool isInstanceConfiguration = false)
        {
            // These fields are set before the three-argument Init runs, so they already hold the
            // new values during that call.
            _ct = ct;
            _endJoinType = endJoinType;
            _isInstanceConfiguration = isInstanceConfiguration;
            _mt = mt;

            Init(doc, beamCache, ct);
            // Set after the three-argument Init, so that call runs before _rotatableConnection is
            // replaced.
            _rotatableConnection = connectionConfig;

            // The symbolic preview is switched off for every panel built through this Init.
            RuleParameters.IsSymbolicPreviewVisible = false;
        }

        /// <summary>
        /// Builds the whole panel for one join: the end connection group with link and build
        /// options, then plate split, then general frame end options, and last the custom join
        /// editor. Any exception quietly stops the build part way, so the panel can show only some
        /// groups. Init must run first so that the connection, the document and the stored settings are set.
        /// </summary>
        public void CreateLinkToWallRuleParameters(DefaultFrameInfo defaultFrameInfo = null, bool isVJoin = false,
            bool isTJoin = false)
        {
            try
            {
                // Creates the end connection group only if it is missing. The link-to-wall rows
                // below go into that group's collection, even when
                // CreateSideStudOffsetRuleParameters has already built the group.
                CreateSideStudOffsetAndBuildInPlaceGroup();

                // Prefix shared by the three link rows. UpdateLinkToWallRuleParameters,
                // SetLinkToWallVisibility and PropertyChangedMy rebuild this exact string to find
                // them.
                var linkToWalllGroupname = GroupName + "linkToWall";

                // Worked out once and reused for all three rows. It already takes the current join
                // type into account through IsCustomJoin.
                var linkToWallIsVisible = IsLinkToWallVisible();
                // The operator & binds tighter than &&, so this reads as visible && (IsWall() &
                // isVJoin). For example, when visible and on a wall but isVJoin is false, the row
                // starts hidden.
                _sideStudOffsetParameters.Add(RuleParameterExtended.CreateBooleanParameter(linkToWalllGroupname + "ruleLinkToWall",
                    Localization.GetString("globalCaptionLinkToWall"), _rotatableConnection.LinkToWall, linkToWallIsVisible && GLOBAL_STATE.IsWall() & isVJoin ,
                    linkToWalllGroupname));
                // Build in place has no wall check, so for a V-join it can show where link to wall
                // stays hidden.
                _sideStudOffsetParameters.Add(RuleParameterExtended.CreateBooleanParameter(linkToWalllGroupname + "ruleBuildInPlace",
                    Localization.GetString("labelBuildInPlace"), _rotatableConnection.BuildInPlace, linkToWallIsVisible & isVJoin, linkToWalllGroupname));
                // The count row is made without a group argument. It still lands in the end
                // connection group because it is added to _sideStudOffsetParameters.
                _sideStudOffsetParameters.Add(RuleParameterExtended.CreateIntParameter(linkToWalllGroupname + "ruleNumberOfElementsLinkOrBuild",
                    Localization.GetString("globalCaptionTop_Plate_N"), _rotatableConnection.NumberOfElementsInLinkOrBuild, linkToWallIsVisible & isVJoin));

                // Builds the split groups. The T-join lengthen row and the top and bottom plate
                // editor are shown for different join kinds, never both.
                CreateSplitParameters(ct, isVJoin, isTJoin, defaultFrameInfo, _endJoinType);
                // Adds the General group and attaches PropertyChangedMy to its collection before
                // the intersection row below is added to it.
                CreateFrameEndNoggingSettingsParameters(isTJoin);

                // The enum is held as its member name in ValueString. UpdateEnum later turns that
                // name back into the enum, so the keys added below must use the same names.
                var inationsectionResParam = new RuleParameterExtended()
                {
                    Name = "IntersectionResolveType",
                    Caption = FramingLocalizationUtils.GetString("globalMessageElIntersectsBoxResolveType", ""),
                    ValueString = Enum.GetName(typeof(ElementIntersectsBoundingBoxResolveType),
                        _rotatableConnection.MiscFrameEndSettings.IntersectionResolveType),
                    ToolTipDescription = "EnumDataTemplateHalfWidth"
                };
                // Marks the row as string typed, so the panel treats it as a choice among the key
                // values rather than as a number.
                inationsectionResParam.SetDataType(typeof(string));
                foreach (ElementIntersectsBoundingBoxResolveType enumVal in Enum.GetValues(
                             typeof(ElementIntersectsBoundingBoxResolveType)))
                {
                    // Only the resolve types supported for this end kind are offered. T-joins and
                    // other joins can get different lists and different captions.
                    if (ElementIntersectsBoundingBoxResolveTypeUtils.IsSupportedForFrameEnd(enumVal, isTJoin))
                    {
                        inationsectionResParam.AddKeyValue(Enum.GetName(typeof(ElementIntersectsBoundingBoxResolveType),
                                enumVal),
                            ElementIntersectsBoundingBoxResolveTypeUtils.GetCaption(enumVal, isTJoin));
                    }
                }

                // The intersection row goes into the General group after the nogging row, so it
                // appears below it.
                _bridgingParameters.Add(inationsectionResParam);

                // Built last. CreateCustomJoinRuleParameters has no try of its own, so any failure
                // in it ends up in the catch here.
                CreateCustomJoinRuleParameters();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns true when the host is a wall, the configuration type is neither NONE nor
        /// WoodLog, and the first join-type row found is not a custom join.
        /// GLOBAL_SETTINGS.OPEN_ALL_TREE forces true.
        /// </summary>
        private bool IsLinkToWallVisible()
        {
            // Reads as (wall && not NONE && not WoodLog && not custom) || OPEN_ALL_TREE. For
            // example, a WoodLog wall gives false unless OPEN_ALL_TREE is set.
            return (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.Wall && ct != ConfigurationType.NONE &&
                    ct != ConfigurationType.WoodLog && !IsCustomJoin(_ruleParameters)) ||
                   GLOBAL_SETTINGS.OPEN_ALL_TREE;
        }

        /// <summary>
        /// Called from PropertyChangedMy when a join type changes. isVJoin is true only when the
        /// changed row is ruleVJoinType, so a change to any other join-type row hides all three
        /// link rows.
        /// </summary>
        private void SetLinkToWallVisibility(bool isCustomJoin, bool isVJoin = false)
        {
            try
            {
                var linkToWalllGroupname = GroupName + "linkToWall";
                // Needs a V-join, a wall host and a join that is not custom. The other two rows
                // skip the wall check.
                _sideStudOffsetParameters.SetVisibilityForParameter(linkToWalllGroupname + "ruleLinkToWall", !isCustomJoin && GLOBAL_STATE.IsWall() & isVJoin);
                _sideStudOffsetParameters.SetVisibilityForParameter(linkToWalllGroupname + "ruleBuildInPlace", !isCustomJoin & isVJoin);
                _sideStudOffsetParameters.SetVisibilityForParameter(linkToWalllGroupname + "ruleNumberOfElementsLinkOrBuild", !isCustomJoin & isVJoin);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Adds the split group for T-joins and, when defaultFrameInfo is given, the top and bottom
        /// plate split editor for other joins.
        /// </summary>
        private void CreateSplitParameters(ConfigurationType ct, bool isVJoin, bool isTJoin,
            DefaultFrameInfo defaultFrameInfo, WallJoinType connectionType)
        {
            // Kept for UpdateSplitParameters, which must not look for the lengthen row when it was
            // not built as the visible T-join row.
            _isTJoin = isTJoin;
            var parentGroupName = GroupName + "Split";
            // The group row holds _splitParameters as its ValueObject and is visible only for
            // T-joins.
            var parametersGroup = new RuleParameterExtended()
            {
                IsVisible = isTJoin,
                ToolTipDescription = "Black",
                Name = "splitParametersGroup",
                Caption = FramingLocalizationUtils.GetString("globalCaptionPlateSplitParameters", ""),
                ValueObject = _splitParameters
            };

            // Without defaultFrameInfo no top and bottom plate editor is built at all, and only
            // the split group is added.
            if (defaultFrameInfo != null)
            {
                CustomConnectionBaseUiData customJoinType = null;

                // True only when the type list exists and is empty. For example, when UiData is
                // null the ?. chain yields null, which is not equal to false, so customJoinType
                // stays null.
                if (defaultFrameInfo.TopPlateSettings.Block.UiData?.AllAvailableTypes?.Any() == false)
                {
                    // A fallback identity and type list are made only for that empty-list case and
                    // are then passed into the split editor.
                    customJoinType = new CustomConnectionBaseUiData();
                    customJoinType.Identity.FrameType = ct;
                    // A throwaway row used only to receive the beam types that FillBeamTypes
                    // writes into its KeyValues.
                    var rp = new RuleParameterExtended();

                    DefaultSettingsUtilities.FillBeamTypes(_document, _typesFilter,
                        GLOBAL_SETTINGS.GlobalBeamsCache,
                        _mt, rp,
                        GLOBAL_STATE.GetFamilyFilter(_document, ct, false, false),
                        ct, GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct, false),
                        false, false);
                    customJoinType.AllAvailableTypes = rp.KeyValues;
                }


                // The editor builds its own row from the connection and the frame defaults. It
                // receives the fallback type list, which may be null.
                var topAndBottomParameter = new TopAndBottomPlateSplitShortenVm(_rotatableConnection, defaultFrameInfo, _eventAggregator)
                    .CreateSplitParameters(isVJoin, isTJoin, customJoinType, connectionType);
                // Hidden for T-joins, where the lengthen row in the split group is shown instead.
                topAndBottomParameter.IsVisible = !isTJoin;
                RuleParameters.Add(topAndBottomParameter);
            }

            // Added after the top and bottom editor, so the T-join split group comes below it in
            // the panel.
            RuleParameters.Add(parametersGroup);
            try
            {
                // Reads the first top plate split entry. If PlateSplitData is empty,
                // FirstOrDefault gives null, the property access throws, and the catch leaves the
                // split group without a lengthen row.
                var lengthenDistanceParameter = RuleParameterExtended.CreateLength(_document, parentGroupName + "rpLengthenTopBottomPlate",
                    FramingLocalizationUtils.GetString("globalCaptionLengthenTopBottomPlate", ""), _rotatableConnection.PlatesSplitInfo.TopPlate.PlateSplitData.FirstOrDefault().LengthenDistance,
                    "", true, false, GroupName);
                lengthenDistanceParameter.IsVisible = isTJoin;
                // ValidateDouble is used here, while the side stud offset rows use
                // ValidateDoubleValuePossitive.
                lengthenDistanceParameter.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDouble);
                _splitParameters.Add(lengthenDistanceParameter);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds the General group with the connect-nogging row. CreateLinkToWallRuleParameters
        /// then adds the intersection resolve row to the same collection.
        /// </summary>
        private void CreateFrameEndNoggingSettingsParameters(bool isTJoin)
        {
            var parametersGroup = new RuleParameterExtended()
            {
                ToolTipDescription = "Black",
                Name = "frameEndNoggingSettingsParametersGroup",
                Caption =
                    FramingLocalizationUtils.GetString("labelGeneral", ""),
                ValueObject = _bridgingParameters
            };

            // The group row is added before its collection is filled, so the panel can show the
            // group while rows are still being added.
            RuleParameters.Add(parametersGroup);

            // Whether PropertyChangedMy is attached through EventHandlerUtils.MakeWeakSpecial or
            // directly depends on GLOBAL_SETTINGS.USE_WEAK_EVENTS.
            if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
                _bridgingParameters.SetPropertyChangedEventHandler(
                    EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(PropertyChangedMy,
                        h => { _splitParameters.PropertyChanged -= h; }));
            else
                _bridgingParameters.SetPropertyChangedEventHandler(PropertyChangedMy);

            // Hidden for T-joins and given no group name. UpdateFrameEndNoggingSettingsParameters
            // reads it back by this exact name.
            _bridgingParameters.Add(
                RuleParameterExtended.CreateBooleanParameter("ruleConnectNoggingToExternalFrameEndStud",
                    Localization.GetString("globalCaptionConnectNogingToExternalWallEndStud"),
                    _rotatableConnection.MiscFrameEndSettings.ConnectNoggingToExternalFrameEndStud, !isTJoin, null));
        }

        /// <summary>
        /// Copies the lengthen distance back only for T-joins, the only case where that row was
        /// built to be visible.
        /// </summary>
        public void UpdateSplitParameters()
        {
            try
            {
                if (_isTJoin)
                {
                    var parentGroupName = GroupName + "Split";
                    try
                    {
                        // Writes into the first top plate split entry, the same one
                        // CreateSplitParameters read. The current stored value is passed to
                        // UpdateDoubleLength along with the row name.
                        _rotatableConnection.PlatesSplitInfo.TopPlate.PlateSplitData.FirstOrDefault().LengthenDistance = _splitParameters.UpdateDoubleLength(parentGroupName + "rpLengthenTopBottomPlate", _document, _rotatableConnection.PlatesSplitInfo.TopPlate.PlateSplitData.FirstOrDefault().LengthenDistance);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copies the General group back. If the bool row is missing, the throw also skips the enum
        /// row, because both sit in one try.
        /// </summary>
        public void UpdateFrameEndNoggingSettingsParameters()
        {
            try
            {
                _rotatableConnection.MiscFrameEndSettings.ConnectNoggingToExternalFrameEndStud =
                    _bridgingParameters.UpdateBoolean("ruleConnectNoggingToExternalFrameEndStud",
                        _rotatableConnection.MiscFrameEndSettings.ConnectNoggingToExternalFrameEndStud);
                // UpdateEnum reads the name stored in the intersection row. The current value is
                // passed to it as well.
                _rotatableConnection.MiscFrameEndSettings.IntersectionResolveType =
                    _bridgingParameters.UpdateEnum(
                        "IntersectionResolveType",
                        _rotatableConnection.MiscFrameEndSettings.IntersectionResolveType
                    );
            }
            catch
            {
            }
        }

        /// <summary>
        /// Finds "ruleSplitType" in _splitParameters and parses its string as a SplitMode. A
        /// missing row gives null from Find and throws, and an unknown name makes Enum.Parse throw.
        /// </summary>
        private SplitMode GetCurrentSplitType()
        {
            return (SplitMode)Enum.Parse(typeof(SplitMode), _splitParameters.ToList()
                .Find(x => x.Name == "ruleSplitType").GetValueString());
        }

        /// <summary>
        /// Copies the panel back into _rotatableConnection. If the link-to-wall rows are missing, the throw also
        /// skips the T-join split update. The General group and custom join items are still
        /// updated, because those calls sit outside the try.
        /// </summary>
        public void UpdateLinkToWallRuleParameters()
        {
            try
            {
                // Must match the prefix used in CreateLinkToWallRuleParameters, or First throws
                // and the remaining lines in this try are skipped.
                var linkToWalllGroupname = GroupName + "linkToWall";
                _rotatableConnection.LinkToWall = _sideStudOffsetParameters.First(x => x.Name == linkToWalllGroupname + "ruleLinkToWall").GetValueBoolean();
                _rotatableConnection.BuildInPlace = _sideStudOffsetParameters.First(x => x.Name == linkToWalllGroupname + "ruleBuildInPlace").GetValueBoolean();
                // The current count is passed to GetValueInteger together with the row value.
                _rotatableConnection.NumberOfElementsInLinkOrBuild = _sideStudOffsetParameters.First(x => x.Name == linkToWalllGroupname + "ruleNumberOfElementsLinkOrBuild").GetValueInteger(_rotatableConnection.NumberOfElementsInLinkOrBuild);

                // Sits inside the try, so it runs only when all three link rows were found.
                UpdateSplitParameters();
            }
            catch
            {
            }

            UpdateFrameEndNoggingSettingsParameters();

            UpdateCustomJoinParameters();
        }


        /// <summary>
        /// Picks the captions that fit this frame end type, then builds the rows with them.
        /// </summary>
        public void CreateSideStudOffsetRuleParameters(JoinTypeInfo jti, FrameEndType endType)
        {
            string sideToSideStudOffsetSecondCaption;
            var sideStudOffsetCaption = GetSideStudOffsetCaption(endType, out sideToSideStudOffsetSecondCaption);
            CreateSideStudOffsetRuleParameters(sideStudOffsetCaption, jti, sideToSideStudOffsetSecondCaption);
        }

        /// <summary>
        /// Returns the first caption and sets the second through the out parameter. Later checks
        /// override earlier ones, so an end type that is both side-to-side and first virtual beam
        /// gets the end extension captions.
        /// </summary>
        private static string GetSideStudOffsetCaption(FrameEndType endType, out string sideToSideStudOffsetSecondCaption)
        {
            sideToSideStudOffsetSecondCaption = Localization.GetString("globalCaptionSideToSideStudOffsetSecond");
            var sideStudOffsetCaption = Localization.GetString("globalCaptionSideStudOffset");
            if (FrameEndTypeUtils.IsSideToSideStudOffset(endType))
            {
                sideStudOffsetCaption = Localization.GetString("globalCaptionSideToSideStudOffset");
            }

            if (FrameEndTypeUtils.IsFirstVirtualBeam(endType))
            {
                sideStudOffsetCaption = Localization.GetString("globalCaptionEndExtension");
                sideToSideStudOffsetSecondCaption = Localization.GetString("globalCaptionEndExtensionSecond");
            }

            // For this one end type only the first caption changes. The second caption keeps
            // whatever the earlier checks gave it.
            if (endType == FrameEndType._2YSDDD0XSpecial)
            {
                sideStudOffsetCaption = Localization.GetString("globalCaptionEndExtensionSecond");
            }

            return sideStudOffsetCaption;
        }


        public void CreateSideStudOffsetRuleParameters(string sideStudOffsetCaption, JoinTypeInfo jti,
            string sideToSideStudOffsetSecondCaption = "")
        {
            // An empty or blank second caption, including the default argument, falls back to the
            // standard second caption.
            if (string.IsNullOrWhiteSpace(sideToSideStudOffsetSecondCaption))
            {
                sideToSideStudOffsetSecondCaption = Localization.GetString("globalCaptionSideToSideStudOffsetSecond");
            }

            // Ensures the end connection group exists so these rows have a visible parent. The
            // method does nothing if the group is already present.
            CreateSideStudOffsetAndBuildInPlaceGroup();

            // Each row is built in its own try, so one failed row does not stop the others from
            // being added.
            try
            {
                // The normal and bisecting rows share one caption. Which of the two shows is
                // decided by SetSideStudOffsetRuleParametersVisibility.
                var offsetParameter = RuleParameterExtended.CreateLength(_document, GroupName + "ruleSideStudOffset",
                    sideStudOffsetCaption, _rotatableConnection.SideStudOffset, "", true, false, GroupName);
                offsetParameter.ValidationCallback =
                    new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDoubleValuePossitive);
             
                _sideStudOffsetParameters.Add(offsetParameter);
            }
            catch
            {
            }

            try
            {
                // Bool rows here are built by hand: the bool is stored with Convert.ToString and
                // the row is then marked bool typed.
                var recalculateParameter = new RuleParameterExtended()
                {
                    Group = GroupName,
                    Name = GroupName + "ruleRecalculateSideStudOffsetByConnectionAngle",
                    Caption = Localization.GetString("globalCaptionRecalculateSideStudOffsetByConnectionAngle"),
                    ValueString = Convert.ToString(_rotatableConnection.RecalculateSideStudOffsetByConnectionAngle)
                };
                recalculateParameter.SetDataType(typeof(bool));
                _sideStudOffsetParameters.Add(recalculateParameter);
            }
            catch
            {
            }

            try
            {
                // Only this bisecting offset uses ValidateDouble. The other three offset rows use
                // ValidateDoubleValuePossitive.
                var offsetParameter = RuleParameterExtended.CreateLength(_document, GroupName + "rpSideStudOffsetBisecting",
                    sideStudOffsetCaption, _rotatableConnection.SideStudOffsetBisecting, "", true, false, GroupName);
                offsetParameter.ValidationCallback =
                    new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDouble);

                _sideStudOffsetParameters.Add(offsetParameter);
            }
            catch
            {
            }

            try
            {
                // The name ends in "ByBisectingAngle" while the stored field is
                // RecalculateeSideStudEndOffsetByBisectionAngle. The Update method uses this same
                // name string.
                var recalculateParameter = new RuleParameterExtended()
                {
                    Group = GroupName,
                    Name = GroupName + "ruleRecalculateSideStudOffsetByBisectingAngle",
                    Caption = Localization.GetString("globalCaptionRecalculateSideStudOffsetByBisectingAngle"),
                    ValueString = Convert.ToString(_rotatableConnection.RecalculateeSideStudEndOffsetByBisectionAngle)
                };
                recalculateParameter.SetDataType(typeof(bool));
                _sideStudOffsetParameters.Add(recalculateParameter);
            }
            catch
            {
            }


            try
            {
                // The second-side rows use the second caption, which may come from
                // GetSideStudOffsetCaption or from the fallback above.
                var offsetParameter = RuleParameterExtended.CreateLength(
                    _document, GroupName + "ruleSideStudOffsetSecond", sideToSideStudOffsetSecondCaption,
                    _rotatableConnection.SideStudOffsetSecond, "", true, false, GroupName);
                offsetParameter.ValidationCallback =
                    new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDoubleValuePossitive);
                _sideStudOffsetParameters.Add(offsetParameter);
            }
            catch
            {
            }

            try
            {
                var recalculateParameter = new RuleParameterExtended()
                {
                    Group = GroupName,
                    Name = GroupName + "ruleRecalculateSideStudOffsetSecondByConnectionAngle",
                    Caption = Localization.GetString("globalCaptionRecalculateSideStudOffsetByConnectionAngle"),
                    ValueString = Convert.ToString(_rotatableConnection.RecalculateSideStudOffsetSecondByConnectionAngle)
                };
                recalculateParameter.SetDataType(typeof(bool));
                _sideStudOffsetParameters.Add(recalculateParameter);
            }
            catch
            {
            }

            try
            {
                var offsetParameter = RuleParameterExtended.CreateLength(_document, GroupName + "ruleSideStudOffsetSecondBisecting",
                    sideToSideStudOffsetSecondCaption, _rotatableConnection.SideStudOffsetSecondBisecting, "", true, false, GroupName);
                offsetParameter.ValidationCallback =
                    new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDoubleValuePossitive);
                _sideStudOffsetParameters.Add(offsetParameter);
            }
            catch
            {
            }

            try
            {
                // This name puts "Second" at the end, unlike
                // "ruleRecalculateSideStudOffsetSecondByConnectionAngle". Both spellings must be
                // used as they are when looking the rows up.
                var recalculateParameter = new RuleParameterExtended()
                {
                    Group = GroupName,
                    Name = GroupName + "ruleRecalculateSideStudOffsetByBisectingAngleSecond",
                    Caption = Localization.GetString("globalCaptionRecalculateSideStudOffsetByBisectingAngle"),
                    ValueString = Convert.ToString(_rotatableConnection.RecalculateeSideStudEndOffsetSecondByBisectionAngle)
                };
                recalculateParameter.SetDataType(typeof(bool));
                _sideStudOffsetParameters.Add(recalculateParameter);
            }
            catch
            {
            }

            // Applies the join type flags right away, so rows that do not apply to this join start
            // hidden.
            SetSideStudOffsetRuleParametersVisibility(jti);
        }


        /// <summary>
        /// Both CreateLinkToWallRuleParameters and CreateSideStudOffsetRuleParameters call this,
        /// and the name check stops a second group row from being added.
        /// </summary>
        private void CreateSideStudOffsetAndBuildInPlaceGroup()
        {
            if (!RuleParameters.Any(x => x.Name == "sideStudOffsetParametersGroup"))
            {
                var parametersGroup = new RuleParameterExtended()
                {
                    ToolTipDescription = "Black",
                    Name = "sideStudOffsetParametersGroup",
                    Caption = Localization.GetString("globalCaptionEndConnectionParameters"),
                    ValueObject = _sideStudOffsetParameters
                };

                RuleParameters.Add(parametersGroup);
            }
        }

        /// <summary>
        /// Sets each side stud row visible from the join flags, updates the captions when a real
        /// end type is given, then hides the whole group if none of its rows is visible.
        /// </summary>
        public void SetSideStudOffsetRuleParametersVisibility(JoinTypeInfo jti,
            FrameEndType currentFrameEndType = FrameEndType._0Y0X0Z)
        {
            // With OPEN_ALL_TREE set, every row below is forced visible whatever the join flags
            // say.
            var isAllExtended = GLOBAL_SETTINGS.OPEN_ALL_TREE;

            try
            {
                // Each lookup is in its own try, so a missing row is skipped without affecting the
                // rest.
                _sideStudOffsetParameters
                        .First(x => x.Name == GroupName + "ruleSideStudOffset").IsVisible =
                    jti.IsDistance | isAllExtended;
            }
            catch
            {
            }

            try
            {
                // Bisecting rows and recalculate flags need both the distance flag and a V-join.
                // For example, with IsDistance true and IsVJoin false, only the plain offset row
                // shows.
                _sideStudOffsetParameters
                        .First(x => x.Name == GroupName + "rpSideStudOffsetBisecting")
                        .IsVisible = (jti.IsDistance && jti.IsVJoin) | isAllExtended;
            }
            catch
            {
            }

            try
            {
                _sideStudOffsetParameters
                        .First(x => x.Name == GroupName + "ruleRecalculateSideStudOffsetByConnectionAngle")
                        .IsVisible = (jti.IsDistance && jti.IsVJoin) | isAllExtended;
            }
            catch
            {
            }

            try
            {
                _sideStudOffsetParameters
                        .First(x => x.Name == GroupName + "ruleRecalculateSideStudOffsetByBisectingAngle")
                        .IsVisible = (jti.IsDistance && jti.IsVJoin) | isAllExtended;
            }
            catch
            {
            }

            try
            {
                // The second-side rows follow IsDistanceSecond in the same way the first-side rows
                // follow IsDistance.
                _sideStudOffsetParameters
                        .First(x => x.Name == GroupName + "ruleSideStudOffsetSecond")
                        .IsVisible = jti.IsDistanceSecond | isAllExtended;
            }
            catch
            {
            }

            try
            {
                _sideStudOffsetParameters
                        .First(x => x.Name == GroupName + "ruleSideStudOffsetSecondBisecting")
                        .IsVisible = (jti.IsDistanceSecond && jti.IsVJoin) | isAllExtended;
            }
            catch
            {
            }

            try
            {
                _sideStudOffsetParameters
                        .First(x => x.Name == GroupName + "ruleRecalculateSideStudOffsetSecondByConnectionAngle")
                        .IsVisible = (jti.IsDistanceSecond && jti.IsVJoin) | isAllExtended;
            }
            catch
            {
            }

            try
            {
                _sideStudOffsetParameters
                        .First(x => x.Name == GroupName + "ruleRecalculateSideStudOffsetByBisectingAngleSecond")
                        .IsVisible = (jti.IsDistanceSecond && jti.IsVJoin) | isAllExtended;
            }
            catch
            {
            }

            // _0Y0X0Z is the default argument, so callers that pass no end type keep the current
            // captions.
            if (currentFrameEndType != FrameEndType._0Y0X0Z)
            {
                try
                {
                    string sideToSideStudOffsetSecondCaption;
                    var sideStudOffsetCaption = GetSideStudOffsetCaption(currentFrameEndType,
                        out sideToSideStudOffsetSecondCaption);
                    // Each normal and bisecting pair is given the same caption, matching how the
                    // rows were created.
                    _sideStudOffsetParameters
                        .First(x => x.Name == GroupName + "ruleSideStudOffset").Caption = sideStudOffsetCaption;
                    _sideStudOffsetParameters
                        .First(x => x.Name == GroupName +
                                    "rpSideStudOffsetBisecting").Caption = sideStudOffsetCaption;

                    _sideStudOffsetParameters
                        .First(x => x.Name == GroupName + "ruleSideStudOffsetSecond")
                        .Caption = sideToSideStudOffsetSecondCaption;
                    _sideStudOffsetParameters
                        .First(x => x.Name == GroupName + "ruleSideStudOffsetSecondBisecting")
                        .Caption = sideToSideStudOffsetSecondCaption;
                }
                catch
                {
                }
            }

            try
            {
                // This checks row visibility only. The link-to-wall rows count too, so the group
                // stays visible while any of them is shown.
                var isVisible = _sideStudOffsetParameters.Any(x => x.IsVisible);
                _ruleParameters.SetVisibilityForParameter("sideStudOffsetParametersGroup", isVisible);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copies each side stud row back into the connection. Each read is in its own try, so a
        /// missing row leaves that stored field unchanged.
        /// </summary>
        public void UpdateSideStudOffsetRuleParameters()
        {
            try
            {
                // The current stored value is passed along with the row name to the length reader.
                _rotatableConnection.SideStudOffset = _sideStudOffsetParameters
                    .First(x => x.Name == GroupName + "ruleSideStudOffset")
                    .GetLenghtValueDoubleFromDoubleOfFractional(_document, _rotatableConnection.SideStudOffset);
            }
            catch
            {
            }

            try
            {
                _rotatableConnection.SideStudOffsetBisecting =
                        _sideStudOffsetParameters
                            .First(x => x.Name == GroupName + "rpSideStudOffsetBisecting")
                            .GetLenghtValueDoubleFromDoubleOfFractional(_document, _rotatableConnection.SideStudOffsetBisecting);
            }
            catch
            {
            }

            try
            {
                _rotatableConnection.RecalculateSideStudOffsetByConnectionAngle =
                        _sideStudOffsetParameters
                            .First(x => x.Name == GroupName + "ruleRecalculateSideStudOffsetByConnectionAngle")
                            .GetValueBoolean();
            }
            catch
            {
            }

            try
            {
                // The row name says "ByBisectingAngle" and the field says "ByBisectionAngle". The
                // lookup must keep the row's spelling.
                _rotatableConnection.RecalculateeSideStudEndOffsetByBisectionAngle =
                        _sideStudOffsetParameters
                            .First(x => x.Name == GroupName + "ruleRecalculateSideStudOffsetByBisectingAngle")
                            .GetValueBoolean();
            }
            catch
            {
            }

            try
            {
                // The fallback passed here is _rotatableConnection.SideStudOffset, not SideStudOffsetSecond.
                _rotatableConnection.SideStudOffsetSecond =
                        _sideStudOffsetParameters
                            .First(x => x.Name == GroupName + "ruleSideStudOffsetSecond")
                            .GetLenghtValueDoubleFromDoubleOfFractional(_document, _rotatableConnection.SideStudOffset);
            }
            catch
            {
            }

            try
            {
                _rotatableConnection.RecalculateSideStudOffsetSecondByConnectionAngle =
                        _sideStudOffsetParameters
                            .First(x => x.Name == GroupName + "ruleRecalculateSideStudOffsetSecondByConnectionAngle")
                            .GetValueBoolean();
            }
            catch
            {
            }

            try
            {
                _rotatableConnection.SideStudOffsetSecondBisecting =
                        _sideStudOffsetParameters
                            .First(x => x.Name == GroupName + "ruleSideStudOffsetSecondBisecting")
                            .GetLenghtValueDoubleFromDoubleOfFractional(_document, _rotatableConnection.SideStudOffsetSecondBisecting);
            }
            catch
            {
            }

            try
            {
                // The row name ends with "AngleSecond", the spelling used when the row was
                // created.
                _rotatableConnection.RecalculateeSideStudEndOffsetSecondByBisectionAngle =
                        _sideStudOffsetParameters
                            .First(x => x.Name == GroupName + "ruleRecalculateSideStudOffsetByBisectingAngleSecond")
                            .GetValueBoolean();
            }
            catch
            {
            }
        }


        /// <summary>
        /// Unlike the side stud rows, the blocking rows go straight into RuleParameters and not
        /// into a nested group.
        /// </summary>
        public void CreateBlockRuleParameters(JoinTypeInfo jti, bool isLJoin = false)
        {
            try
            {
                var blockLengthParameter = RuleParameterExtended.CreateLength(_document, GroupName + "ruleBlockLength",
                    Localization.GetString("globalCaptionBlockLength"), _rotatableConnection.BlockLength, "",
                    true, false, GroupName);
                // Visibility is set from the join flags here and reset later by
                // SetBlockingRuleParametersVisibility.
                blockLengthParameter.IsVisible = jti.IsBlockingLength;
                blockLengthParameter.ValidationCallback =
                    new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDoubleValuePossitive);
                RuleParameters.Add(blockLengthParameter);
            }
            catch
            {
            }

            try
            {
                var blockSpacingParameter = RuleParameterExtended.CreateLength(_document, GroupName + "ruleSideBlockSpacing",
                    Localization.GetString("globalCaptionBlockSpacing"), _rotatableConnection.BlockMaxSpacing, "", true, false, GroupName);
                blockSpacingParameter.IsVisible = jti.IsBlocking;
                blockSpacingParameter.ValidationCallback =
                    new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDoubleValuePossitive);
                RuleParameters.Add(blockSpacingParameter);
            }
            catch
            {
            }

            try
            {
                var param = new RuleParameterExtended()
                {
                    IsVisible = jti.IsBlockingOffset,
                    Group = GroupName,
                    Name = GroupName + "ruleBlockBottomOffset",
                    Caption = Localization.GetString("globalCaptionBlockBottomOffset"),
                    ValueString = Convert.ToString(_rotatableConnection.BlockBottomOffset)
                };
                // For an L-join whose offset row is hidden, the row is set to true whatever is
                // stored. UpdateBlockRuleParameters reads the hidden row back, so
                // BlockBottomOffset becomes true on the next update.
                if (isLJoin && !jti.IsBlockingOffset)
                {
                    param.ValueString = Convert.ToString(true);
                }

                param.SetDataType(typeof(bool));
                // Added through _ruleParameters, while the two rows above use RuleParameters.
                _ruleParameters.Add(param);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets the three blocking rows visible from the join flags alone. OPEN_ALL_TREE is not
        /// checked here.
        /// </summary>
        public void SetBlockingRuleParametersVisibility(JoinTypeInfo jti)
        {
            try
            {
                RuleParameters.First(x => x.Name == GroupName + "ruleBlockLength").IsVisible =
                    jti.IsBlockingLength;
            }
            catch
            {
            }

            try
            {
                RuleParameters.First(x => x.Name == GroupName + "ruleSideBlockSpacing").IsVisible =
                    jti.IsBlocking;
            }
            catch
            {
            }

            try
            {
                RuleParameters.First(x => x.Name == GroupName + "ruleBlockBottomOffset").IsVisible =
                    jti.IsBlockingOffset;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copies the blocking rows back, each in its own try. Hidden rows are read as well,
        /// including the forced L-join offset.
        /// </summary>
        public void UpdateBlockRuleParameters()
        {
            try
            {
                _rotatableConnection.BlockLength = RuleParameters
                    .First(x => x.Name == GroupName + "ruleBlockLength")
                    .GetLenghtValueDoubleFromDoubleOfFractional(_document, _rotatableConnection.BlockLength);
            }
            catch
            {
            }

            try
            {
                _rotatableConnection.BlockMaxSpacing =
                        RuleParameters
                            .First(x => x.Name == GroupName + "ruleSideBlockSpacing")
                            .GetLenghtValueDoubleFromDoubleOfFractional(_document, _rotatableConnection.BlockMaxSpacing);
            }
            catch
            {
            }

            try
            {
                _rotatableConnection.BlockBottomOffset = RuleParameters
                    .First(x => x.Name == GroupName + "ruleBlockBottomOffset")
                    .GetValueBoolean();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds the frame extension group in one try. A failure on any row stops all later rows,
        /// unlike the side stud rows.
        /// </summary>
        public void CreateFrameEndOffsetRuleParameters(bool recalculateByConnectionAngleIsVisible = false)
        {
            try
            {
                var parametersGroup = new RuleParameterExtended()
                {
                    ToolTipDescription = "Black",
                    Name = "frameEndOffsetParametersGroup",
                    Caption = Localization.GetString("globalCaptionFrameExtensionParameters"),
                    ValueObject = _frameEndOffsetParameters
                };

                // The group row is added first, so a later failure still leaves the group in the
                // panel with only some of its rows.
                RuleParameters.Add(parametersGroup);


                var addCoreThicknessParameter = RuleParameterExtended.CreateBooleanParameter(GroupName + "AddCoreThicknessToFrameHostEndOffset",
                    Localization.GetString("globalCaptionAddCoreThicknessToFrameHostOffset"), _rotatableConnection.AddCoreThicknessToFrameHostEndOffset,
                    true);
                // Needs a butt L-join, a configuration that is not a main frame, and
                // OPEN_ALL_TREE, so this row shows only when the full tree is open.
                var visibility = _endJoinType.IsButtLJoin() && !_ct.IsMainFrame() && GLOBAL_SETTINGS.OPEN_ALL_TREE;

                addCoreThicknessParameter.IsVisible = visibility;
                _frameEndOffsetParameters.Add(addCoreThicknessParameter);

                // The stored offset is shown negated. For example, a stored -50 is shown as 50,
                // and the Update method negates it again.
                var endOffsetParameter = RuleParameterExtended.CreateLength(_document, GroupName + "rpFrameHostEndOffset",
                    Localization.GetString("globalCaptionFrameHostEndOffset"), -_rotatableConnection.FrameHostEndOffset, "", true, false,
                    GroupName);
                endOffsetParameter.ValidationCallback =
                    new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDouble);
                _frameEndOffsetParameters.Add(endOffsetParameter);

                // The connection angle and bisecting flags and the second offset all share the
                // caller's visibility flag, which OPEN_ALL_TREE overrides.
                var recalculateByConnectionAngleParameter = new RuleParameterExtended()
                {
                    IsVisible = recalculateByConnectionAngleIsVisible || GLOBAL_SETTINGS.OPEN_ALL_TREE,
                    Group = GroupName,
                    Name = GroupName + "ruleRecalculateFrameHostEndOffsetByConnectionAngle",
                    Caption = Localization.GetString("globalCaptionRecalculateFrameHostEndOffsetByConnectionAngle"),
                    ValueString = Convert.ToString(_rotatableConnection.RecalculateEndOffsetByConnectionAngle)
                };
                recalculateByConnectionAngleParameter.SetDataType(typeof(bool));
                _frameEndOffsetParameters.Add(recalculateByConnectionAngleParameter);

                var endOffsetSecondParameter = RuleParameterExtended.CreateLength(_document, GroupName + "rpFrameHostEndOffsetSecond",
                    Localization.GetString("globalCaptionFrameHostEndOffsetSecondary"), -_rotatableConnection.FrameHostEndOffsetSecond, "", true, false, GroupName);
                endOffsetSecondParameter.IsVisible = recalculateByConnectionAngleIsVisible || GLOBAL_SETTINGS.OPEN_ALL_TREE;
                endOffsetSecondParameter.ValidationCallback =
                    new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDouble);
                _frameEndOffsetParameters.Add(endOffsetSecondParameter);

                var recalculateByBisectingAngleParameter = new RuleParameterExtended()
                {
                    IsVisible = recalculateByConnectionAngleIsVisible || GLOBAL_SETTINGS.OPEN_ALL_TREE,
                    Group = GroupName,
                    Name = GroupName + "ruleRecalculateFrameHostEndOffsetByBisectingAngle",
                    Caption = Localization.GetString("globalCaptionRecalculateFrameHostEndOffsetByBisectionAngle"),
                    ValueString = Convert.ToString(_rotatableConnection.RecalculateEndOffsetByBisectionAngle)
                };
                recalculateByBisectingAngleParameter.SetDataType(typeof(bool));
                _frameEndOffsetParameters.Add(recalculateByBisectingAngleParameter);

                // Reads as (splits enabled && configuration type not NONE && wall) ||
                // OPEN_ALL_TREE.
                var recalculateByMainFrameStudParameter = new RuleParameterExtended()
                {
                    IsVisible = GLOBAL_SETTINGS.IsFrameEndSplitsEnabled(ct, _document) &&
                                ct != ConfigurationType.NONE && GLOBAL_STATE.IsWall() || GLOBAL_SETTINGS.OPEN_ALL_TREE,
                    Group = GroupName,
                    Name = GroupName + "ruleRecalculateFrameHostEndOffsetByMainFrameStud",
                    Caption = Localization.GetString("globalCaptionRecalculateFrameHostEndOffsetByMainFrameStud"),
                    ValueString = Convert.ToString(_rotatableConnection.RecalculateFrameEndOffsetByMainFrame)
                };
                recalculateByMainFrameStudParameter.SetDataType(typeof(bool));
                _frameEndOffsetParameters.Add(recalculateByMainFrameStudParameter);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copies the frame extension rows back, each in its own try. Hidden rows are read back
        /// too.
        /// </summary>
        public void UpdateFrameEndOffsetRuleParameters()
        {
            try
            {
                _rotatableConnection.AddCoreThicknessToFrameHostEndOffset =
                                    _frameEndOffsetParameters.FindParameter(
                                        GroupName + "AddCoreThicknessToFrameHostEndOffset")
                        .GetValueBoolean();
            }
            catch
            {
            }

            try
            {
                // Undoes the display negation. Entering 50 stores -50. The stored value is negated
                // before it is passed as well, so it is in the same sign as the row.
                _rotatableConnection.FrameHostEndOffset = -
                        _frameEndOffsetParameters
                            .First(x => x.Name == GroupName + "rpFrameHostEndOffset")
                            .GetLenghtValueDoubleFromDoubleOfFractional(_document, -_rotatableConnection.FrameHostEndOffset);
            }
            catch
            {
            }

            try
            {
                _rotatableConnection.FrameHostEndOffsetSecond = -
                        _frameEndOffsetParameters
                            .First(x => x.Name == GroupName + "rpFrameHostEndOffsetSecond")
                            .GetLenghtValueDoubleFromDoubleOfFractional(_document, -_rotatableConnection.FrameHostEndOffsetSecond);
            }
            catch
            {
            }

            try
            {
                _rotatableConnection.RecalculateFrameEndOffsetByMainFrame =
                                        _frameEndOffsetParameters
                .First(x => x.Name == GroupName + "ruleRecalculateFrameHostEndOffsetByMainFrameStud")
                .GetValueBoolean();
            }
            catch
            {
            }

            try
            {
                _rotatableConnection.RecalculateEndOffsetByConnectionAngle =
                                        _frameEndOffsetParameters
                .First(x => x.Name == GroupName + "ruleRecalculateFrameHostEndOffsetByConnectionAngle")
                .GetValueBoolean();
            }
            catch
            {
            }

            try
            {
                _rotatableConnection.RecalculateEndOffsetByBisectionAngle =
                                        _frameEndOffsetParameters
                .First(x => x.Name == GroupName + "ruleRecalculateFrameHostEndOffsetByBisectingAngle")
                .GetValueBoolean();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Handles property changes from rows. It keeps link to wall and build in place from both
        /// being on, switches panels when a join type changes, and keeps the end connection group
        /// visible only while it has visible rows.
        /// </summary>
        public override void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                var linkToWalllGroupname = GroupName + "linkToWall";
                if (sender is RuleParameterExtended rp)
                {
                    // StartsWith also matches longer names that begin with this prefix. Only a
                    // change to true clears the other option.
                    if (rp.Name.StartsWith(linkToWalllGroupname + "ruleLinkToWall") && rp.GetValueBoolean())
                    {
                        // First throws when build in place is not in _sideStudOffsetParameters. That
                        // exception is caught by the outer try, which also skips the join-type and
                        // group-visibility steps below for this event.
                        var rule = _sideStudOffsetParameters.First(x => x.Name == linkToWalllGroupname + "ruleBuildInPlace");

                        // The other option is cleared only when it is on, which avoids a needless
                        // ValueString change.
                        if (rule.GetValueBoolean())
                        {
                            rule.ValueString = false.ToString();
                        }
                    }

                    // The mirror case: turning build in place on turns link to wall off, so at
                    // most one of the two stays true.
                    if (rp.Name.StartsWith(linkToWalllGroupname + "ruleBuildInPlace") && rp.GetValueBoolean())
                    {
                        var rule = _sideStudOffsetParameters.First(x => x.Name == linkToWalllGroupname + "ruleLinkToWall");

                        if (rule.GetValueBoolean())
                        {
                            rule.ValueString = false.ToString();
                        }
                    }

                    try
                    {
                        // These four names are the join-type rows that
                        // IsCustomJoin(ObservableCollectionEx) also looks for.
                        if (rp.Name == "FreeEndType" || rp.Name == "ruleLeftWallEndType" ||
                            rp.Name == "ruleTJoinType" || rp.Name == "ruleVJoinType")
                        {
                            var isCustomJoin = IsCustomJoin(rp);
                            // A custom join shows the custom join editor and hides the standard
                            // type rows. Material rows are hidden in both cases.
                            RuleParameters.SetVisibilityForParameter("customJoinRuleParameter", isCustomJoin);
                            RuleParameters.SetVisibilityForParametersStartingWith("LNonRotatableType", !isCustomJoin);
                            RuleParameters.SetVisibilityForParametersStartingWith("CommonTypeInfoBase", !isCustomJoin);
                            RuleParameters.SetVisibilityForParametersContaining("ruleMaterial", false);
                            // Passes true for isVJoin only when the V-join row changed, so the
                            // link rows stay visible only for that row.
                            SetLinkToWallVisibility(isCustomJoin, rp.Name == "ruleVJoinType");
                        }
                    }
                    catch
                    {
                    }

                    try
                    {
                        // if all inner are invisible - hide group
                        if (rp.Name != "sideStudOffsetParametersGroup")
                        {
                            // The group row is skipped as sender, since its own change does not
                            // alter which rows inside it are visible.
                            var group = RuleParameters.FindParameter("sideStudOffsetParametersGroup");
                            if (group != null)
                            {
                                // Unlike SetSideStudOffsetRuleParametersVisibility, OPEN_ALL_TREE
                                // keeps the group shown here even when every row is hidden.
                                var isVisible = _sideStudOffsetParameters.Any(x => x.IsVisible) ||
                                                GLOBAL_SETTINGS.OPEN_ALL_TREE;
                                group.IsVisible = isVisible;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Parses the row's string as a join enum and asks the matching utility whether it is
        /// custom. Any parse or lookup failure returns false.
        /// </summary>
        private static bool IsCustomJoin(RuleParameterExtended rp)
        {
            try
            {
                var value = rp.GetValueString();
                // Replace changes every F in the value, not just the first one, so a value
                // beginning with F has all its F letters turned into underscores before parsing.
                if (value.StartsWith("F"))
                {
                    value = value.Replace("F", "_");
                }

                // Only the T-join row is parsed as TJoinType. Every other row name is parsed as
                // FrameEndType.
                if (rp.Name == "ruleTJoinType")
                {
                    return TJoinTypeUtils.IsCustomJoin((TJoinType)Enum.Parse(typeof(TJoinType), value));
                }

                return FrameEndTypeUtils.IsCustomJoin((FrameEndType)Enum.Parse(typeof(FrameEndType), value));
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Checks the join-type names in the listed order and decides from the first row that
        /// exists. For example, if both FreeEndType and ruleVJoinType are present, only FreeEndType
        /// counts.
        /// </summary>
        private static bool IsCustomJoin(ObservableCollectionEx<RuleParameterExtended> ruleParameters)
        {
            try
            {
                List<string> parametersWithJoinType = new() {
                        "FreeEndType",
                "ruleLeftWallEndType",
                "ruleTJoinType",
                "ruleVJoinType" };
                foreach (var param in parametersWithJoinType)
                {
                    var rp = ruleParameters.FindParameter(param);
                    if (rp != null)
                    {
                        return IsCustomJoin(rp);
                    }
                }
            }
            catch
            { }
            return false;
        }

        /// <summary>
        /// Shorten gets the shorten label. Every other SplitMode value gets the split label.
        /// </summary>
        private string GetSplitAtStudCaption(SplitMode splitType)
        {
            if (splitType == SplitMode.Shorten)
            {
                return FramingLocalizationUtils.GetString("labelShortenAtStud", "");
            }
            else
            {
                return FramingLocalizationUtils.GetString("labelSplitAtStud", "");
            }
        }

        /// <summary>
        /// Enabling is done through ReadOnly. A null row is ignored.
        /// </summary>
        private void SetEnabled(RuleParameterExtended rp, bool isEnabled)
        {
            if (null != rp)
            {
                rp.ReadOnly = !isEnabled;
            }
        }


        /// <summary>
        /// Sets up the custom join editor: identity, available types, default definition,
        /// placeholder entry and preview. It then adds one row whose ValueObject is the whole
        /// CustomConnection.
        /// </summary>
        public void CreateCustomJoinRuleParameters()
        {
            var param = new RuleParameterExtended();

            // The UI data and the definition get separate but equal identities built from the same
            // three values.
            _rotatableConnection.CustomConnection.UiData.Identity = new CustomJoinTypeIdentity(_endJoinType, _extendEndsEnabled, ct);
            _rotatableConnection.CustomConnection.Definition.Identity = new CustomJoinTypeIdentity(_endJoinType, _extendEndsEnabled, ct);

            // A new combo model is filled with family symbols and then shared with the connection.
            // Every join item's own combo below is built from its Items.
            param.ComboBoxRevitVMDataContext = new CommonControls.UI.ItemsSelection.ComboBoxRevitVM();
            DefaultSettingsUtilities.FillBeamTypesWithFamilySymbols(_document, _typesFilter,
                GlobalBeams,
                _mt, param,
                GLOBAL_STATE.GetFamilyFilter(_document, ct, false, false),
                ct, GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct, false),
                false, false);

            _rotatableConnection.CustomConnection.ComboBoxRevitVMDataContext = param.ComboBoxRevitVMDataContext;

            // A definition with no configuration name is replaced by the default configuration for
            // this identity, converted to carry types, or by an empty one.
            if (string.IsNullOrWhiteSpace(_rotatableConnection.CustomConnection.Definition.ConfigurationName))
            {
                _rotatableConnection.CustomConnection.Definition =
                    CustomConnectionToConnectionWithTypesConverter.ConvertToWithTypes(CustomJoinVmRepository.GetDefaultConfigThenEmpty(new CustomJoinTypeIdentity(_endJoinType, _extendEndsEnabled, ct)), _rotatableConnection.CustomConnection.Definition);
            }

            // The right side simplifies to items count > 0, so the placeholder is added for
            // instance configurations or when the definition already has items.
            if (_isInstanceConfiguration || !_isInstanceConfiguration && _rotatableConnection.CustomConnection.Definition.Items.Count > 0)
            {
                // The object returned by the converter is relabelled as the "-- Select --" entry,
                // given GUID "-1" and marked valid, then inserted first in the list.
                var empty = CustomConnectionToConnectionWithTypesConverter.ConvertToWithTypes(_rotatableConnection.CustomConnection.Definition, _rotatableConnection.CustomConnection.Definition, _rotatableConnection.CustomConnection);

                empty.ConfigurationName = Localization.GetString("listItemSelect", "-- Select --");
                empty.GUID = "-1";
                empty.IsConfigurationTypesValid = true;
                _rotatableConnection.CustomConnection.UiData.AllAvailableConfigurations.Insert(0, empty);
            }

            // Each item's type definition gets the current document. The next step also covers
            // nested join item types where they exist.
            _rotatableConnection.CustomConnection.Definition.Items.ForEachExt(x => x.TypeDefinition._doc = _document);

            _rotatableConnection.CustomConnection.Definition.Items
                .Where(x => x.JoinItemDefinition?.TypeDefinition != null).ForEachExt(x =>
                x.JoinItemDefinition.TypeDefinition._doc = _document);

            // Each item gets its own combo model over the shared type list, built with that item's
            // TypeUID.
            _rotatableConnection.CustomConnection.Definition.Items.ForEachExt(x =>
                x.ComboBoxRevitVMDataContext =
                new CommonControls.UI.ItemsSelection.ComboBoxRevitVM(_rotatableConnection.CustomConnection.ComboBoxRevitVMDataContext.Items, x.TypeDefinition.TypeUID));

            // The preview holds the JoinItemDefinition of every definition item, in the same
            // order.
            _rotatableConnection.CustomConnection.UiData.PreviewData = new CustomJoinVm()
            {
                Items = new ObservableCollectionEx<ItemInJoinVm>
                    (_rotatableConnection.CustomConnection.Definition.Items.Select(x => x.JoinItemDefinition))
            };

            // When the definition raises its list change, this notifies that UiData's
            // AllAvailableConfigurations changed, so bound lists refresh.
            _rotatableConnection.CustomConnection.Definition.RaiseConfigurationListChangedEvent = new WeakAction(() =>
            {
                _rotatableConnection.CustomConnection.UiData.OnPropertyChanged("AllAvailableConfigurations");
            }, isStaticOrAnonymousMethod: false); //intentionly mehod should not be static
            _rotatableConnection.CustomConnection.Definition._eventAggregator = _eventAggregator;

            // PropertyChangedMy toggles this row by the name "customJoinRuleParameter" when the
            // join type changes.
            param = new RuleParameterExtended()
            {
                Name = "customJoinRuleParameter",
                ValueObject = _rotatableConnection.CustomConnection
            };

            RuleParameters.Add(param);
        }

        /// <summary>
        /// Refreshes type info on each custom join item and copies DepthByLayer into
        /// IsDepthDefinedByExternalSources. A single try covers the loop, so a failure on one item
        /// skips the items after it.
        /// </summary>
        private void UpdateCustomJoinParameters()
        {
            try
            {
                foreach (var joinItem in _rotatableConnection.CustomConnection.Definition.Items)
                {
                    joinItem.TypeDefinition.UpdateTypeInfo(_document);
                    joinItem.TypeDefinition.IsDepthDefinedByExternalSources = joinItem.JoinItemDefinition.DepthByLayer;
                    // Nested type definitions are refreshed only when present, with the same depth
                    // flag as the outer type.
                    if (joinItem.JoinItemDefinition?.TypeDefinition != null)
                    {
                        joinItem.JoinItemDefinition.TypeDefinition.UpdateTypeInfo(_document);
                        joinItem.JoinItemDefinition.TypeDefinition.IsDepthDefinedByExternalSources = joinItem.JoinItemDefinition.DepthByLayer;
                    }
                }
            }
            catch
            {
            }
        }
    }
}
