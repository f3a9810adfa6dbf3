/*
 * Holds the add-in's process-wide settings as public static fields that any code can read or
 * change, plus a few helpers that depend on the active tool reported by GLOBAL_STATE. The
 * Get…Disabled… methods build new lists of layer and configuration types to hide for the current
 * wall, floor or roof tool, and GetDisabledFrameTypes also merges in the types the user deselected
 * in the configuration filter. SetStaticDocument must run first, because the two lazily built
 * beam-type caches read DocumentStatic and stay null while it is null. The IsAnyBeamPresent family
 * checks the beam cache for usable types of the current structural material and can prompt the
 * user to load them from the library. After a Yes answer it restarts the global transaction.
 */
#region Namespaces
using System;
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB;
using EltaTo.ProgressBar;
using EltaTo.Revit.Extentions;
using EltaTo.Revit.Extentions.InsertElements;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Assembly.Manager;
using EltaTo.Revit.FramingExtensions4D.Classes.Configuration.ConfigurationFilters;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.Revit.FramingExtensions4D.Classes.Library;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using EltaTo.CommonControls.UI;
using EltaTo.Utilities.AppDomainUtils;
#endregion
namespace EltaTo.Revit.FramingExtensions4D
{
    public static class GLOBAL_SETTINGS
    {
        /// <summary>
        /// Wraps the private field ENABLE_MAIN_ASSEMBLY_AND_COPIES_MODE, which starts false;
        /// SA_ENABLE_MAIN_ASSEMBLY_AND_COPIES_MODE further down is a separate field that this
        /// property never reads or writes.
        /// </summary>
        public static bool EnableMainAssemblyAndCopiesMode
        {
            get { return ENABLE_MAIN_ASSEMBLY_AND_COPIES_MODE; }
            set { ENABLE_MAIN_ASSEMBLY_AND_COPIES_MODE = value; }
        }
        public static bool SeparateCustomJoinConfigsByFrameType = false;
        public static bool EnableLinkToConfiguration = false;
        public static bool CustomStudsOnlyTwoRowsTwoCount = false;
        public static bool CustomNoggingsOnlyOneRow = false;
        public static bool Rotate180StudVisibleInWoodTools = false;

        /// <summary>
        /// The default 0.7 is a fraction of one, not a number on a 0 to 100 scale, even though the
        /// name ends in Percentage.
        /// </summary>
        public static double PartAssemblyIncludePartFromOtherLayerIfOverlapByPercentage = 0.7;

        /// <summary>
        /// This flag and the ones after it up to DeleteCantMakeTypeErrors have no initializer, so
        /// C# starts each one as false until something assigns it.
        /// </summary>
        public static bool AllowSeparateCutsOnEnd;
        public static bool AllowHeaderToTopPlateTrimmerTypeInSimpleOpenings;
        public static bool AutomaticallyLoadTypesByNameFromLibrary;
        public static bool AutomaticallyCreateNewTypes;
        public static bool ActivateTypesFilter;
        public static bool CheckForWallSweepsAndReveals;
        public static bool ExcludeBuildInPlaceElementsForCncMarking;
        public static bool CopyMaterialFromLayerToElements;
        public static bool NoOpeningSplitLinesForParts;
        public static bool DeleteCantMakeTypeErrors;
        public static bool BraceOperationsAlwaysForceShortUpdate = true;

        public static bool SplitTopBottomPlatesWithFrameCommand = false;
        public static bool SplitBridgingWithFrameCommand = false;
        public static bool SplitStudsWithFrameCommand = false;

        public static bool CreatePartsWithFrameCommand = true;
        public static bool SplitPartsWithFrameCommand = false;
        public static bool ExcludePartWithFrameWallCommand = false;
        public static bool AddDetailsWithFrameCommand = true;
        public static bool UseShortUpdateWerePossible = true;

        /// <summary>
        /// A single shared instance, so a change made through this field is seen by every caller
        /// for the rest of the session.
        /// </summary>
        public static ResolveFramingQuestionsOptions ResolveFramingQuestions = new ResolveFramingQuestionsOptions();

        public static bool OPTIMIZATION_ENABLE_ARRAYS = false;
        public static bool OPTIMIZATION_REGENERATE = false;
        public static bool OPTIMIZATION_DISABLE_REFRESH = false;
        public static bool OPTIMIZATION_DISABLE_CENTER_PARAMETRS = false;
        public static bool OPTIMIZATION_DISABLE_SECTION_ROTATION_PARAMETER = false;
        public static bool OPTIMIZATION_DISABLE_SET_EXTENDED = false;
        public static bool OPTIMIZATION_DISABLE_DISSALLOW_JOINS = false;

        public static double ThinLongOpeningWithOnlyCrriplesWidthToHeightRatio = 10;

        public static bool USE_SHEET_NUMBER_POSTFIX = false;
        /// <summary>
        /// If enabled only one unique identity code will be created for each type by view type. <para/>
        /// Identity codes may share between assemblies.<para/>
        /// Model groups are excluded from it's unique calculation.<para/>
        /// If model group type is present in any of the assemblies it will affect identity code, 
        /// aand all hosts will be common for any assemblies of same type.
        /// </summary>
        public static bool ModelGroupTypeAffectFrameHostIdentity = false;

        /// <summary>
        /// If enabled only one unique identity code will be created for each type by view type. <para/>
        /// Identity codes may share between assemblies.<para/>
        /// Model groups are excluded from it's unique calculation.<para/>
        /// If model group type is present in any of the assemblies it will affect identity code, 
        /// aand all hosts will be common for any assemblies of same type.
        /// </summary>
        public static bool ModelGroupInstanceAffectFrameHostIdentity = false;

        /// <summary>
        /// If on, Host identity commands shall make all host marks in assembly different
        /// from each other
        /// </summary>
        public static bool AllHostAreUniqueInGroup = false;

        public static bool TRY_TO_REFRESH_AFTER_ASSIGNING_CURVE = true;
        /// <summary>
        /// Private backing field for EnableMainAssemblyAndCopiesMode; outside code reaches it only
        /// through that property.
        /// </summary>
        static bool ENABLE_MAIN_ASSEMBLY_AND_COPIES_MODE = false;

        /// <summary>
        /// If on, running framinig  will copy all host in assembly and it's frame to the same host.
        /// </summary>
        public static bool START_FRAME_COPY_TRIGGER = false;

        public static bool CALCULATE_INSERTS_MASS = false;
        public static bool ADD_INSERTS_TO_ASSEMBLY = false;
        public static bool ADD_CORE_LAYERS_TO_ASSEMBLY = false;
        public static bool ADD_PART_HOSTED_ELEMENTS_TO_ASSEMBLY = true;
        public static bool ADD_FRAMEHOST_HOSTED_ELEMENTS_TO_ASSEMBLY = true;
        public static bool CALCULATE_ASSEMBLY_MASS = true;
        public static bool AUTO_ALLIGN_CRIPPLES_WITH_STUDS = true;
        public static bool ENABLE_PARAMETER_CACHE = true;
        public static bool DISALLOW_JOINS = false;
        public static bool ADD_TOP_OPENING_CRIPLES_IF_INTERSECTING_OTHER_OPENING = true;
        public static bool MITTER_TOP_BOTTOM_PLATES = false; // do not mitter
        public static bool MITTER_SIDE_STUDS_WITH_PLATES = false; // do not mitter
        public static bool SPLIT_TOP_BOTTOM_PLATE_PERPENDICULAR = true;
        public static bool USE_WEAK_EVENTS = true;
        public static bool TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE = false;
        public static bool TEMPORARY_FIND_TYPES_BY_ID = false;
        public static bool ALLOW_ALL_MATERIAL_TYPES_IN_TYPE_LIST = false;
        public static bool OPEN_ALL_TREE = false;
        public static bool DETAILS_FLIP_HAND = false;
        public static bool DETAILS_FILTER_TYPES_BY_MATERIAL = true;

        public static bool CREATE_SAME_ASSEMBLIES = true;

        /// <summary>
        /// When on framehost is included in assembly, due category filter in assembly element 
        /// Not sure what can go worng, may work default 
        /// </summary>
        public static bool INCLUDE_FRAME_HOST_TO_ASSEMBLY = false;
        public static bool LENGTHEN_ANALYTICAL_LINES = true;
        public static bool CutTopBottomPlatesForSteel = false;
        public static double NewRangeStep = 2;

        public static double NOGGING_BOTTOM_TOP_OVERLAP_DELTA = 0.03;
        public static bool USE_ZERO_LENGTH_SIDING_FOR_ALL = false;

        public static bool USE_KIRIL_INSERT_METHOD = true;
        /// <summary>
        /// The default Beam value from the Revit API enumeration is shared by all callers until
        /// reassigned.
        /// </summary>
        public static StructuralType STRUCTURAL_TYPE = StructuralType.Beam;
        public static bool USE_KIRILL_INSERT_METHOD_TOP_BOTTOM = true;
        public static bool REPLACE_ZERO_WITH_DOT_IN_DIMENSION = true;
        public static bool ROTATE90_TOP_BOTTOM_PLATE_VISIBLE = false;
        public static bool ROTATE180_BY_WALL_DRAW_DIRECTION = true;
        public static double MAX_WALL_CONNECTIONS_OFFSET = 0.5;
        public static bool DEPTH_OF_BEAM_IS_ALWAYS_READONLY = true; // does not play any role for wood
        public static bool IS_DEPTH_BY_CORE_READONLY = false; // does not play any role for wood
        public static bool ZALTEZA_BUILD = false;
        public static bool ALLOW_GENERIC_MODEL = false;
        public static bool DISABLE_SELECT_CONFIGURATION_CONFIG = true;
        public static bool DEPTH_BY_CORE_IS_VISBLE_FOR_OPENINGS = true;
        public static bool ROTATE180_READONLY_WOOD = false;
        public static bool CONFIGURATION_FAMILY_BY_SELECTED_SYMBOL_WOOD = false;
        public static bool LOCK_ONLY_ZALTEZA_WOOD_FAMILY = true;
        public static bool LOCK_MATERIAL = false;
        public static bool MATERIAL_VISIBLE = false;
        public static bool DBG_ROTATE_BEAMS = true;
        public static bool ASSEMBLY_VIEW_NAME_CHANGES_ON_VIEW_TYPE_CHANGED = true;
        public static RightSideRotateType RIGHT_SIDE_ROTATE_TYPE = RightSideRotateType.Rotate;
        public static bool ROTATE_WOOD_JOIN_TYPES_TO_INSIDE = false;
        public static bool DEPTH_BY_CORE_IS_NOT_READONLY_FORALL = true;
        public static bool SPLIT_WHEN_NON_MAIN_WALL_TB_1 = true;
        public static double SPLIT_TOPBOTTOM_TRESHOLD = 0.01;
        public static bool IsSmartAssemblies = true;
        public static bool IsSmartAssembliesTool = false;

        #region Standart header stud type
        /// <summary>
        /// Do not rename, used to search global tab settings
        /// </summary>
        public static StudType StandartHeaderStudType = StudType.HeaderStud;
        #endregion

        public static bool UseFramingDimensioningSystem = false;

        #region  Framing Dimensioning
        public static UserProficiencyLevel UserProficiencySmartDimensions = UserProficiencyLevel.Basic;
        /// <summary>
        /// One list object shared by every caller, so adding or removing an id here changes the set
        /// seen everywhere.
        /// </summary>
        public static List<string> OpeningTabIds = new List<string>()
        {
            "WindowFraming", "DoorFraming", "OpeningFraming"
        };

        public static bool ALLOW_CENTER_FOR_FREE_BOTH = false;
        public static bool ALLOW_DGLR_BIGGER_THEN_STUD_SPACING = true;
        public static bool ALLOW_ALLIGN_TO_SET_NEW_CENTER = false;

        /// <summary>
        /// Bug: Incorrect direction of insert into wood top bottom plate cutting 
        /// </summary>
        public static bool INVERSE_TOPBOTTOM_PLATE_CUT = true;

        /// <summary>
        /// When on instead of taking whole btplates bound box we consider castellated intersection of join. (old index 20 and 21 params only affected BT plates)
        /// Joins filter bound box 
        /// </summary>
        public static bool CONSIDER_JOINS_ON_ELEMENT_BOUNDS_AS_CROSSING = true;

        /// <summary>
        /// Delegate that picks one AssemblyInstance out of a list; it defaults to
        /// FramingAssemblyManagerUtils.GetMainAssemblieByOwningViews, and because it is a public
        /// field a caller can swap in a different selection rule.
        /// </summary>
        public static System.Func<List<Autodesk.Revit.DB.AssemblyInstance>, Autodesk.Revit.DB.AssemblyInstance> FramingMainAssemblyCallback
            = FramingAssemblyManagerUtils.GetMainAssemblieByOwningViews;
        #endregion

        // used to start framing main and copy assembly 
        public static bool SA_ENABLE_MAIN_ASSEMBLY_AND_COPIES_MODE = false;

        public static string SDC = "SDC";

        /// <summary>
        /// Evaluated once, when the static class is first initialized, so the text keeps the
        /// language that was active at that moment.
        /// </summary>
        public static string ASSEMBLY_CREATED = Localization.GetString("labelAssemblyCreatedUpdated", "Assembly Created-Updated");
        /// <summary>
        /// Set by SetStaticDocument and read by the GlobalBeamsCache and GlobalDetailsStatic
        /// getters to build their caches on first use.
        /// </summary>
        public static Document DocumentStatic;

        /// <summary>
        /// Backing field for GlobalBeamsCache; it stays null until the getter builds it from
        /// DocumentStatic or a caller assigns it.
        /// </summary>
        private static BeamTypesCahce _globalBeamsStatic;
        /// <summary>
        /// Backing field for GlobalDetailsStatic; it is public, so reading it directly skips the
        /// lazy build and can return null even when DocumentStatic is set.
        /// </summary>
        public static BeamTypesCahce _globalDetailsStatic;

        /// <summary>
        /// Builds a new list on every call from the tool that GLOBAL_STATE reports. For a steel
        /// wall with the extra tool flag off, the result is WoodLog, Nailer and Batting; for a wall
        /// tool that is not steel, the list is empty.
        /// </summary>
        public static List<FrameLayerType> GetDisabledLayerTypes()
        {
            List<FrameLayerType> ft = new List<FrameLayerType>();
            // Walls disable layers only for the steel tool; every other wall tool falls through
            // and returns the empty list.
            if (GLOBAL_STATE.IsWall())
            {
                if (GLOBAL_STATE.IsSteelTool())
                {
                    ft.Add(FrameLayerType.WoodLog);
                    ft.Add(FrameLayerType.Nailer);
                    ft.Add(FrameLayerType.Batting);

                    // Only steel walls reach this check; a Ralvolix tool on a floor or roof does
                    // not drop Siding here.
                    if (GLOBAL_STATE.IsRalvolixTool)
                    {
                        ft.Add(FrameLayerType.VerticalSiding);
                        ft.Add(FrameLayerType.Siding);
                    }
                }
            }
            else
            {
                // Any host that is not a wall always loses these three layers; the concrete check
                // below adds more, including Frame itself.
                ft.Add(FrameLayerType.WoodLog);
                ft.Add(FrameLayerType.Nailer);
                ft.Add(FrameLayerType.VerticalSiding);

                // floor and roof except wood and panelblock
                if (GLOBAL_STATE.IsConcreteTool())
                {
                    ft.Add(FrameLayerType.VerticalSiding);
                    ft.Add(FrameLayerType.Batting);
                    ft.Add(FrameLayerType.Sheeting);
                    ft.Add(FrameLayerType.Sheeting2);
                    ft.Add(FrameLayerType.Paneling);
                    ft.Add(FrameLayerType.SecondaryFrame);
                    ft.Add(FrameLayerType.Frame);
                }
            }

            return ft;
        }

        /// <summary>
        /// <see cref="ConfigurationFilters.FrameConfigurationsFilterVm"/> + others excluded by tool 
        /// From <see cref="FrameConfigurationsFilterVm.Model"/>
        /// Used to init <see cref="FrameTypeSelector"/>
        /// </summary>
        public static List<ConfigurationType> GetDisabledFrameTypes()
        {
            // Starts from the tool-based list, then appends every filter entry the user left
            // unselected, so the result covers both the tool rules and the user's choices.
            List<ConfigurationType> ft = GetDisabledFrameTypesForTool();

            // An exception while reading the filter view model is swallowed, and the method then
            // returns the tool-based list plus whatever was added before the failure.
            try
            {
                var invisibleTypes = FrameConfigurationsFilterVm.Get().Model.Filter.Where(x => !x.IsSelected);
                foreach (var invisible in invisibleTypes)
                {
                    // The All check adds an item only if it is not already in the list, so a type
                    // that is disabled by the tool and also deselected in the filter appears once
                    // in this step.
                    if (ft.All(x => x != invisible.Item))
                        ft.Add(invisible.Item);
                }
            }
            catch { }
            return ft;
        }

        /// <summary>
        /// Returns every ConfigurationType value, in the order Enum.GetValues gives (by underlying
        /// value), except those disabled for the current tool. The user's filter choices from
        /// GetDisabledFrameTypes are not applied here.
        /// </summary>
        public static List<ConfigurationType> GetAvailableConfigurationTypes()
        {
            List<ConfigurationType> disabled = GetDisabledFrameTypesForTool();
            List<ConfigurationType> configurationTypes = new List<ConfigurationType>();
            // Enum.GetValues lists every declared member, so a value added to ConfigurationType
            // later is offered automatically unless the tool rules below disable it.
            foreach (ConfigurationType ct in Enum.GetValues(typeof(ConfigurationType)))
            {
                if (!disabled.Contains(ct))
                    configurationTypes.Add(ct);
            }

            return configurationTypes;
        }

        /// <summary>
        /// NONE and Steel are always disabled. After that, three independent checks append more
        /// types. For a wood floor the result is NONE, Steel, WoodLog, WoodNailer and
        /// VerticalSiding. Entries are appended without checking, so a type can be listed twice;
        /// callers that only use Contains are unaffected.
        /// </summary>
        public static List<ConfigurationType> GetDisabledFrameTypesForTool()
        {
            List<ConfigurationType> ft = new List<ConfigurationType> { ConfigurationType.NONE, ConfigurationType.Steel };

            // disabled by tool
            if (GLOBAL_STATE.IsWall() && GLOBAL_STATE.IsSteelTool())
            {
                ft.Add(ConfigurationType.WoodLog);
                ft.Add(ConfigurationType.WoodNailer);
                ft.Add(ConfigurationType.Batting);
                if (GLOBAL_STATE.IsRalvolixTool)
                {
                    ft.Add(ConfigurationType.VerticalSiding);
                    ft.Add(ConfigurationType.Siding);
                }
            }
            // disabled by tool
            if (GLOBAL_STATE.IsFloorRoof())
            {
                ft.Add(ConfigurationType.WoodLog);
                ft.Add(ConfigurationType.WoodNailer);
                ft.Add(ConfigurationType.VerticalSiding);
                // floor and roof except wood and panelblock
                if (GLOBAL_STATE.IsConcreteTool())
                {
                    ft.Add(ConfigurationType.VerticalSiding);
                    ft.Add(ConfigurationType.Batting);
                    ft.Add(ConfigurationType.SecondaryFrame);
                    ft.Add(ConfigurationType.Wood);
                }
            }

            // This check runs for any tool, so in that app domain WoodLog is disabled even for a
            // wall tool that is not steel.
            if (ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
            {
                ft.Add(ConfigurationType.WoodLog);
            }

            return ft;
        }

        /// <summary>
        /// Keeps DocumentStatic and DetailSettings.doc pointing at the same document. It does not
        /// clear either beam-type cache, so a cache built for an earlier document remains until a
        /// caller assigns the cache property.
        /// </summary>
        public static void SetStaticDocument(Document doc)
        {
            DocumentStatic = doc;
            DetailSettings.doc = doc;
        }

        /// <summary>
        /// With no tool settings, the answer is true. The TopSupportHeaderStud type uses its own
        /// setting, and every other stud type uses the general header setting.
        /// </summary>
        public static bool IsConnectHeadersToInternalKing(ToolSettings toolSettings, StudType headerStudType)
        {
            if (toolSettings == null)
                return true;

            if (headerStudType == StudType.TopSupportHeaderStud)
            {
                return toolSettings.ConnectTopSupportHeadersToInternalKingStuds;
            }
            else
            {
                return toolSettings.ConnectHeadersToInternalKingStuds;
            }
        }

        /// <summary>
        /// Lazily builds the cache on first read by calling InitMaterialClassTypes with true. If
        /// DocumentStatic is still null, it returns null and tries again on the next read. Once
        /// built, the cache is reused until the setter replaces it.
        /// </summary>
        public static BeamTypesCahce GlobalBeamsCache
        {
            get
            {
                if (_globalBeamsStatic == null)
                {
                    if (DocumentStatic != null)
                        _globalBeamsStatic = DefaultSettingsUtilities.InitMaterialClassTypes(DocumentStatic, true);
                }

                return _globalBeamsStatic;
            }
            set { _globalBeamsStatic = value; }
        }

        /// <summary>
        /// Same lazy pattern as GlobalBeamsCache, but it calls InitMaterialClassTypes with false
        /// and stores the result in the public _globalDetailsStatic field.
        /// </summary>
        public static BeamTypesCahce GlobalDetailsStatic
        {
            get
            {
                if (_globalDetailsStatic == null)
                {
                    if (DocumentStatic != null)
                        _globalDetailsStatic = DefaultSettingsUtilities.InitMaterialClassTypes(DocumentStatic, false);
                }

                return _globalDetailsStatic;
            }
            set { _globalDetailsStatic = value; }
        }

        /// <summary>
        /// Returns true only when nogging is requested and the type is siding, WoodLog or Batting.
        /// On a wall-frame host all three qualify; on any other host only siding does. For example,
        /// Batting on a floor host with nogging true gives false.
        /// </summary>
        internal static bool IsTypePreviewVsible(ConfigurationType ct, bool nogging = false)
        {
            try
            {
                if (nogging)
                {
                    if (ConfigurationTypeUtils.IsSidingConfiguration(ct) || ct == ConfigurationType.WoodLog || ct == ConfigurationType.Batting)
                    {
                        // The second half of the or-condition applies only to hosts other than
                        // wall frames, where only siding configurations qualify.
                        if (GLOBAL_STATE.FRAME_HOST_TYPE == Classes.DataClasses.FrameHostType.WallFrame || (ConfigurationTypeUtils.IsSidingConfiguration(ct) && GLOBAL_STATE.FRAME_HOST_TYPE != Classes.DataClasses.FrameHostType.WallFrame))
                        {
                            return true;
                        }
                    }
                }

            }
            catch
            {
            }
            return false;

        }

        /// <summary>
        /// Used in rotations, Should call only in new window, otherwise it wont update. 
        /// Called on references to <see cref="Settings.FRAME_HOST_TYPE"/>
        /// </summary>
        /// <returns></returns>
        public static bool IsRotate180Visible()
        {
            // Returns false only when the current structural material is Wood and OPEN_ALL_TREE is
            // false. Every other material, and any exception while reading the material, gives
            // true.
            try
            {
                if (GLOBAL_STATE.GetCurrentStructuralMaterialType() == StructuralMaterialType.Wood
                    && OPEN_ALL_TREE == false)
                {
                    return false; // ALWAYS
                }
                else
                {
                    return true;
                }
            }
            catch
            {
            }

            return true;
        }

        /// <summary>
        /// Returns false only when the beam cache exists but holds no type for the current
        /// structural material whose beam usage is non-blank. A null cache, which happens when no
        /// document has been set, and any exception both count as present and return true.
        /// </summary>
        public static bool IsAnyBeamPresent(bool showMessage = true)
        {
            try
            {
                if (GlobalBeamsCache != null) // this may be empty if no any file 
                {
                    var mt = GLOBAL_STATE.GetCurrentStructuralMaterialType();
                    if (GlobalBeamsCache.BeamTypesByStrMaterial != null &&
                        GlobalBeamsCache.BeamTypesByStrMaterial.ContainsKey(mt)
                        && GlobalBeamsCache.BeamTypesByStrMaterial[mt].Count > 0)
                    {
                        // Types whose usage from BeamCreator.GetBeamUsage is null or whitespace do
                        // not count, so a material entry that holds only such types still leads to
                        // the warning below.
                        if (GlobalBeamsCache.BeamTypesByStrMaterial[mt].Any(x => !string.IsNullOrWhiteSpace(BeamCreator.GetBeamUsage(x))))
                        {
                            return true;
                        }
                    }

                    // This warning is reached both when the material has no entry and when none of
                    // its types has a usage; passing false suppresses it, as the prompting methods
                    // below do.
                    if (showMessage)
                        MessageBoxUtilities.ShowMessage1(Localization.GetString("messageRunLoadTypesCommand"), System.Windows.Forms.MessageBoxIcon.Warning, true, false);
                    return false;
                }
            }
            catch { }
            return true;
        }

        /// <summary>
        /// used in framing family
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static bool IsAnyBeamPresentIfNoPromptToLoad(Document doc, bool initDetails = false)
        {
            // Checks silently first; the user is asked only when no usable beam type is found.
            // After a successful library load, the result is re-evaluated against the rebuilt
            // cache.
            var anyPresent = IsAnyBeamPresent(false);
            try
            {
                if (anyPresent == false)
                {
                    bool wasHidden = false;
                    // The progress window is hidden so the question dialog is not covered, and it
                    // is shown again only if this method was the one that hid it.
                    if (Progress.IsShown)
                    {
                        wasHidden = true;
                        Progress.Hide();
                    }

                    if (MessageBoxUtilities.ShowMessageYesNo(Localization.GetString("messageNoStrFramingTypesRunLoadTypesCommand"), System.Windows.Forms.MessageBoxIcon.Question, false, false) == System.Windows.Forms.DialogResult.Yes)
                    {
                        // load types from library
                        var libService = new LoadFramingTypesFromLibraryService(new UIApplication(doc.Application), GlobalTransaction.Transaction);
                        var result = libService.LoadFamiliesFromLibrary(System.Windows.Visibility.Visible);
                        if (result == Result.Succeeded)
                        {
                            // The cache is reset and rebuilt, rather than built only if missing,
                            // so the newly loaded families are included before the second presence
                            // check.
                            GlobalBeamsCache = DefaultSettingsUtilities.ResetThenInitMaterialClassTypes(doc, true);
                            anyPresent = IsAnyBeamPresent(false);
                        }
                        // This runs after any Yes answer, whether or not the load succeeded, so
                        // the work that follows runs in a freshly started global transaction. A No
                        // answer leaves the transaction untouched and returns false.
                        GlobalTransaction.StartTransaction();
                    }

                    if (wasHidden)
                    { Progress.Show(false, false); }
                }
            }
            catch { }

            return anyPresent;
        }

        /// <summary>
        /// Returns false only when the cache exists, a required family name is known for the
        /// current tool, and FindTypeByFamilyName finds no matching type. A null cache, a blank
        /// name or an exception all give true.
        /// </summary>
        static bool CheckIfSpecificBeamsArePresent(Document doc)
        {
            try
            {
                if (GlobalBeamsCache != null) // this may be empty if no any file 
                {
                    string requiredFamilyName = GetRequiredFamilyName(doc);
                    if (!string.IsNullOrWhiteSpace(requiredFamilyName))
                    {
                        return GlobalBeamsCache?.FindTypeByFamilyName(requiredFamilyName, GLOBAL_STATE.GetCurrentStructuralMaterialType(), DefaultFrameInfoWPF.GetEmptyTypesFilter()) != null;
                    }
                }
            }
            catch { }

            return true;
        }

        /// <summary>
        /// Chooses the expected family name from the current tool. Documents whose display unit
        /// system is METRIC get the M_ name, and all others get the I_ name. Steel walls and steel
        /// floors share one family. A tool that matches none of the branches, or an exception,
        /// yields string.Empty, which the caller treats as nothing to check.
        /// </summary>
        static string GetRequiredFamilyName(Document doc)
        {
            try
            {
                if (GLOBAL_STATE.IsWoodWall())
                {
                    if (doc.DisplayUnitSystem == DisplayUnit.METRIC)
                    {
                        return "M_WF Stud";
                    }
                    else
                    {
                        return "I_WF Stud";
                    }
                }
                else if (GLOBAL_STATE.IsWoodFloor())
                {
                    if (doc.DisplayUnitSystem == DisplayUnit.METRIC)
                    {
                        return "M_WF Joist";
                    }
                    else
                    {
                        return "I_WF Joist";
                    }
                }
                else if (GLOBAL_STATE.IsWoodRoof())
                {
                    if (doc.DisplayUnitSystem == DisplayUnit.METRIC)
                    {
                        return "M_Roof_Frame Common Joist";
                    }
                    else
                    {
                        return "I_Roof_Frame Common Joist";
                    }
                }
                else if (GLOBAL_STATE.IsSteelWall() || GLOBAL_STATE.IsSteelFloor())
                {
                    if (doc.DisplayUnitSystem == DisplayUnit.METRIC)
                    {
                        return "M_MF Stud-Joist";
                    }
                    else
                    {
                        return "I_MF Stud-Joist";
                    }
                }
                else if (GLOBAL_STATE.IsSteelRoof())
                {
                    if (doc.DisplayUnitSystem == DisplayUnit.METRIC)
                    {
                        return "M_MF Rafter Joist";
                    }
                    else
                    {
                        return "I_MF Rafter Joist";
                    }
                }
            }
            catch { }

            return string.Empty;
        }

        /// <summary>
        /// used in framing family
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static bool IsAnyBeamPresentIfNoPromptToLoadAlsoInitDetails(Document doc, ref BeamTypesCahce globalDetails)
        {
            // Follows the same prompt-and-load flow as IsAnyBeamPresentIfNoPromptToLoad, but after
            // a successful load it also rebuilds a details cache into the caller's ref variable.
            // The static GlobalDetailsStatic is not touched.
            var anyPresent = IsAnyBeamPresent(false);
            try
            {
                if (anyPresent == false)
                {
                    bool wasHidden = false;
                    if (Progress.IsShown)
                    {
                        wasHidden = true;
                        Progress.Hide();
                    }

                    // !!! question if user want to continue only if matrials are not found 
                    if (MessageBoxUtilities.ShowMessageYesNo(Localization.GetString("messageNoStrFramingTypesRunLoadTypesCommand"), System.Windows.Forms.MessageBoxIcon.Question, false, false) == System.Windows.Forms.DialogResult.Yes)
                    {
                        // load types from library
                        var libService = new LoadFramingTypesFromLibraryService(new UIApplication(doc.Application), GlobalTransaction.Transaction);
                        var result = libService.LoadFamiliesFromLibrary(System.Windows.Visibility.Visible);
                        if (result == Result.Succeeded)
                        {

                            GlobalBeamsCache = DefaultSettingsUtilities.ResetThenInitMaterialClassTypes(doc, true);
                            anyPresent = IsAnyBeamPresent(false);
                            // Assigned only when the library load succeeds; on any other path the
                            // caller's variable keeps the value it had. It is built with
                            // InitMaterialClassTypes, not the reset variant used for the beam
                            // cache above.
                            globalDetails = DefaultSettingsUtilities.InitMaterialClassTypes(doc, false);
                        }
                        // As in the sibling method, the global transaction is restarted after any
                        // Yes answer, whatever the load result.
                        GlobalTransaction.StartTransaction();
                    }

                    if (wasHidden)
                    { Progress.Show(false, false); }
                }
            }
            catch { }

            return anyPresent;
        }

        /// <summary>
        /// Returns true for every configuration type and document; neither argument is read.
        /// </summary>
        public static bool IsFrameEndSplitsEnabled(ConfigurationType ct, Document doc)
        {
            return true;

        }
    }
}
