/*
 * Holds shared static state for the framing tools: parameter-name strings that are read and
 * written on Revit elements, category lists, mode flags, and methods that resolve configuration
 * folders on disk. The folder methods read IsWallPlus, the steel-tool state and the
 * application-domain checks each time they run, so those values must be set before a path is
 * requested. Most path methods try the saved path settings first, swallow any exception, and fall
 * back to application-data folders. The config-path methods under the common tool folder also
 * create the target folder, ignoring any failure.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Utilities;
using System;
using System.Collections.Generic;
using System.IO;

namespace EltaTo.Revit.FramingExtensions4D
{
    public static class GLOBAL_PARAMETERS
    {
        /// <summary>
        /// Resolves the workshop-drawing configuration folder in priority order: the repository
        /// folder in WallPlus mode, then the saved path setting, then an application-data fallback.
        /// Any exception while reading settings is swallowed, so the caller gets the fallback path
        /// instead of an error.
        /// </summary>
        public static string GetWorkshopDrawingConfigurationPath()
        {
            // WallPlus mode returns at once and never consults the saved settings.
            if (GLOBAL_PARAMETERS.IsWallPlus)
            {
                return ConfigurationRepositoryPathUtils.GetPathToShopDrawingConfigurationsMainFolder();
            }

            try
            {
                // The null-conditional yields null when no settings object exists, which skips the
                // block below and reaches the fallback.
                var path = EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.ConfigurationPathConfigSmartAssembliesFr4d.GetSettings()?.GetPath(); 
                if (AppDomainUtils.ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
                {
                    // Under the wood-framing, CLT or documentation domain, the framing path
                    // setting replaces the value just read, even when that value was non-null.
                    path = FramingConfigurationPathConfigUtils.GetPathSettings();
                }

                if (path != null)
                {
                    if (AppDomainUtils.ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
                    {
                        // Inserts the assembly subfolder read from the domain config between the
                        // settings path and the workshop folder name.
                        string assemblyFolder = AppDomainUtils.ConfigAppDomain.GetValue("ApplicationData_SubProductG51CLT", "Assemblies");
                        path = Path.Combine(path, assemblyFolder);
                    }

                    // For example, a settings path of C:\Conf outside that domain gives
                    // C:\Conf\WorkshopDrawingConfigurations.
                    return Path.Combine(path, VIEW_CONFS_FOLDER_NAME);
                }
            }
            catch
            {
            }

            // Reached when the settings gave no path or reading them threw.
            if (!GLOBAL_PARAMETERS.IsWallPlus)
            {
                return Path.Combine(AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder("SmartAssemblies1401"), VIEW_CONFS_FOLDER_NAME);
            }


            return ConfigurationRepositoryPathUtils.GetPathToShopDrawingConfigurationsMainFolder();
        }

        /// <summary>
        /// Picks the view-configuration folder; unlike GetWorkshopDrawingConfigurationPath it reads
        /// no saved settings and does not check IsWallPlus. Nothing here catches exceptions, so a
        /// failed directory move reaches the caller.
        /// </summary>
        public static string GetWorkshopDrawingConfigurationPathForSmartViews()
        {
            if (AppDomainUtils.ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
            {
                return Path.Combine(AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder(), "Views", "View Configurations");
            }

            // When the configured sub-product is the views tool, a folder at the older location
            // directly under the tool folder is moved under Views.
            if (AppDomainUtils.ConfigAppDomain.GetValue("ApplicationData_SubProductG51", "") == Global.GlobalConstants.ToolNameSmartViews)
            {
                string oldFolder = Path.Combine(AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder(), "View Configurations");
                string newFolder = Path.Combine(AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder(), "Views", "View Configurations");
                // The move runs only when the old folder exists and the new one does not, so after
                // one successful move later calls skip it; Directory.Move throws if the
                // destination already exists.
                if (Directory.Exists(oldFolder) && !Directory.Exists(newFolder))
                {
                    // Directory.Move needs the destination's parent to exist, so Views is created
                    // first; CreateDirectory does nothing if it is already there.
                    Directory.CreateDirectory(Path.Combine(AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder(), "Views"));
                    Directory.Move(oldFolder, newFolder);
                }

                // The new path is returned whether or not it exists; this method does not create
                // it.
                return newFolder;
            }


            return Path.Combine(AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder("SmartAssemblies1401"), VIEW_CONFS_FOLDER_NAME);
        }

        public static string External = "External";
        public static string Internal = "Internal";

        /// <summary>
        /// Shared, writable unit setting that starts as imperial.
        /// </summary>
        public static DisplayUnit DUT = DisplayUnit.IMPERIAL;

        public static string SplitPart = "Split Part";
        public static string XDistance = "X Distance";

        public static string JoinsOnStartType = "Start Type";
        public static string JoinsOnEndType = "End Type";

        public static string ExtendStartDistance = "Extend Start Distance X";
        public static string ExtendEndDistance = "Extend End Distance X";

        public static string ExtendStart = "Extend_Start_Configuration";
        public static string ExtendEnd = "Extend_End_Configuration";

        public static string IsHeader = "Header";
        public static string IsSill = "Sill";
        public static string IsTopSupportHeader = "Top_Header";

        public static string ReverseStartEndConnections = "Reverse Start/End Connections";

        public static string ROTATED = "Rotated";
        public static string ROTATED180 = "Rotated 180";

        public static string IS_ASSEMBLY_INSTANCE_MAIN_ASSEMBLY = "Assembly_IsMain";

        public static string SIDING_FROM_END = "From End";
        public static string SIDING_NUMBER = "FM Number";
        public static string ROW = "Row";
        public static string GroupIndex = "FM Layout Number";

        public static string BUILD_IN_PLACE = "Build in Place";
        public static string LINK_TO_WALL = "Link to Connected Wall";
        /// <summary>
        /// Holds the same text as BUILD_IN_PLACE, and the next field holds the same text as
        /// LINK_TO_WALL, so each pair names one parameter.
        /// </summary>
        public static string EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE = "Build in Place";

        public static string EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE2 = "Link to Connected Wall";

        public static string CENTERED = "Centered";

        public static string START_V = "Start_V";
        public static string END_V = "End_V";

        /// <summary>
        /// Subfolder appended by the config-path methods below, so every folder they build ends in
        /// this name; CONF_PREFIX_SHORT is its one-letter form.
        /// </summary>
        public static string CONF_PREFIX = "Imperial";
        public static string CONF_PREFIX_SHORT = "I";

        public static string TOP_FLANGE = "Top Flange";
        public static string BOTTOM_FLANGE = "Bottom Flange";

        public static string BUTT_CONNECTION = "Butt Connection";

        public static string START_CUT_OFFSET = "Start Cut Offset";
        public static string END_CUT_OFFSET = "End Cut Offset";

        public static string OFFSET = "Offset";
        public static string START_OFFSET = "Start Offset";
        public static string END_OFFSET = "End Offset";

        public static string START_C = "Start C";
        public static string END_C = "End C";

        public static string START = "Start";
        public static string END = "End";

        public static string START_FLANGE = "Start Flange";
        public static string END_FLANGE = "End Flange";

        public static string LEFT_SIDE = "Left";
        public static string RIGHT_SIDE = "Right";

        public static string IS_T_CONNECTION_START = "Start_TB";
        public static string IS_T_CONNECTION_END = "End_TB";

        public static string CUT_OFFSET = "Cut Offset";
        public static string FACE_OFFSET = "Face Offset";

        public static string LOCK_POSITION = "Lock Position";

        public static string TOP_BOTTOM_PLATE = "Top&Bottom Plate";

        public static string ANALYTICAL_START = "Analytical_Start";
        public static string ANALYTICAL_END = "Analytical_End";

        public static string B_START = "B_Start";
        public static string B_END = "B_End";

        public static string FM_START = "FM Start";
        public static string FM_END = "FM End";

        public static string SLOPE_TOP = "Top Slope";
        public static string SLOPE_BOTTOM = "Bottom Slope";

        /// <summary>
        /// The _SF suffix marks the on-Z-plane variants; the angle pair further down follows the
        /// same pattern.
        /// </summary>
        public static string SLOPE_START_ON_Z_PLANE = "Start Slope_SF";
        public static string SLOPE_END_ON_Z_PLANE = "End Slope_SF";

        public static string SLOPE_START2 = "Start Slope";
        public static string SLOPE_END2 = "End Slope";

        public static string SLOPE_START = "Slope_Angle_Start";
        public static string SLOPE_END = "Slope_Angle_End";

        public static string SLOPE_START_T = "Slope_Angle_Start_T";
        public static string SLOPE_END_T = "Slope_Angle_End_T";

        public static string ROOF_SLOPE = "Slope";

        public static string ROTATED_BY_SLOPE = "Rotated by Slope";

        public static string SLOPE_ANGLE_START = "Slope Angle Start";
        public static string SLOPE_ANGLE_END = "Slope Angle End";

        public static string START_RIM_SLOPE = "Start Rim Slope";
        public static string END_RIM_SLOPE = "End Rim Slope";

        public static string NOGGING_CUT_START_TOP = "Cut_Start_Top";
        public static string NOGGING_CUT_START_BOT = "Cut_Start_Bot";
        public static string NOGGING_CUT_START_HEIGHT = "Cut_Start_Height";

        public static string NOGGING_CUT_END_TOP = "Cut_End_Top";
        public static string NOGGING_CUT_END_BOT = "Cut_End_Bot";
        public static string NOGGING_CUT_END_HEIGHT = "Cut_End_Height";

        public static string ROOF_SLOPE2 = "Roof Slope";

        public static string V_JOIN_ANGLE_START = "Join_Angle_Start";
        public static string V_JOIN_ANGLE_END = "Join_Angle_End";
        public static string V_JOIN_POSITION = "Position";

        public static string SPLIT_LENGTHEN_START = "Split_Lengthen_Start";
        public static string SPLIT_LENGTHEN_END = "Split_Lengthen_End";
        public static string SPLIT_GAP_START = "Split Gap Start";
        public static string SPLIT_GAP_END = "Split Gap End";

        public static string BRACE_INSERT_RIGHT = "Insert_Right";
        public static string BRACE_INSERT_LEFT = "Insert_Left";
        public static string BRACE_SIDE_OFFSET = "Side Offset";

        public static string SLOPE_ANGLE_START_ON_Z_Plane = "Slope_Angle_Start_SF";
        public static string SLOPE_ANGLE_END_ON_Z_PLANE = "Slope_Angle_End_SF";

        //for Brace
        public static string BRACE_TOP_BOTTOM_PLATES = "Cut Top_Bottom Plates";
        /// <summary>
        /// Brace slope angles use the same parameter names as SLOPE_START and SLOPE_END.
        /// </summary>
        public static string BRACE_SLOPE_ANGLE_START = "Slope_Angle_Start";
        public static string BRACE_SLOPE_ANGLE_END = "Slope_Angle_End";
        public static string BRACE_LENGTHEN_START = "Lengthen_Start";
        public static string BRACE_LENGTHEN_END = "Lengthen_End";

        //for Beam
        public static string BEAM_LENGTHEN_START = "Lengthen_Start";
        public static string BEAM_LENGTHEN_END = "Lengthen_End";

        public static string BEAM_LENGTHEN_START_METAL = "LengthenStart";
        public static string BEAM_LENGTHEN_END_METAL = "LengthenEnd";

        /// <summary>
        /// Steel tools use the metal parameter name without an underscore; every other tool gets
        /// Lengthen_Start.
        /// </summary>
        public static string GetBeamLenghthenStartParameterName()
        {
            if (GLOBAL_STATE.IsSteelTool())
            {
                return GLOBAL_PARAMETERS.BEAM_LENGTHEN_START_METAL;
            }
            else
            {
                return GLOBAL_PARAMETERS.BEAM_LENGTHEN_START;
            }
        }

        /// <summary>
        /// Same selection as the start name: LengthenEnd for steel tools, Lengthen_End otherwise.
        /// </summary>
        public static string GetBeamLenghthenEndParameterName()
        {
            if (GLOBAL_STATE.IsSteelTool())
            {
                return GLOBAL_PARAMETERS.BEAM_LENGTHEN_END_METAL;
            }
            else
            {
                return GLOBAL_PARAMETERS.BEAM_LENGTHEN_END;
            }
        }



        public static string LAST = "Last";
        public static string SPACING = "Spacing";

        public static string BLOCKING_BEAM_TAG = "BLOCKING";
        public static string NOGGING_BEAM_TAG = "NOGGING";

        /// <summary>
        /// These tags share the TMP_ prefix with the cripple, trimmer and side tags below.
        /// </summary>
        public static string TMP_KING_TAG = "KING";
        public static string TMP_TRIMMER_TAG = "TRIMMER";
        public static string TMP_TJOIN_TAG = "TJOIN";

        public static string TMP_BOTTOM_CRIPPLE_TAG = "BOTTOM_CRIPPLE";
        public static string TMP_TOP_CRIPPLE_TAG = "TOP_CRIPPLE";

        public static string TMP_TOP_TRIMMER_TAG = "TOP_TRIMMER";
        public static string TMP_BOTTOM_TRIMMER_TAG = "BOTTOM_TRIMMER";

        public static string TMP_SIDE_TAG = "SIDE";

        /// <summary>
        /// The three sloped-frame split names and the flange one are used verbatim as keys, so
        /// their spelling must match wherever they are stored.
        /// </summary>
        public static string IsSplittingElementOnSlopedFrameSplitVertically = "IsSplittingElementOnSlopedFrameSplitVertically";
        public static string IsSplittingElementOnSlopedFrameSplitVerticallyStart = "IsSplittingElementOnSlopedFrameSplitVerticallyStart";
        public static string IsSplittingElementOnSlopedFrameSplitVerticallyEnd = "IsSplittingElementOnSlopedFrameSplitVerticallyEnd";
        public static string IsSplittingElementDoNotSetFalanges = "IsSplittingElementDoNotSetFalanges";

        public static string PlacementIsFromStart = "From Start";
        public static string PlacementIsFromEnd = "From End";
        /// <summary>
        /// Element categories listed by enum value; allowedCategoriesInt below holds the same two
        /// categories as long values, so the two lists must be changed together.
        /// </summary>
        public static List<BuiltInCategory> allowedCategories = new List<BuiltInCategory>()
        {
            BuiltInCategory.OST_StructuralFraming, BuiltInCategory.OST_GenericModel
        };

        public static List<long> allowedCategoriesInt = new List<long>()
        {
            (long)BuiltInCategory.OST_StructuralFraming, (long)BuiltInCategory.OST_GenericModel
        };

        /// <summary>
        /// Built from a raw numeric category id, and the same id is the first entry of
        /// TagCategories.
        /// </summary>
        public static BuiltInCategory TagCategory = (BuiltInCategory)(-2005015L);

        /// <summary>
        /// Three categories cast from raw numeric ids; the list is writable, so later code can
        /// change it.
        /// </summary>
        public static IList<BuiltInCategory> TagCategories = new List<BuiltInCategory>() { (BuiltInCategory)(-2005015L), (BuiltInCategory)(-2009020L), (BuiltInCategory)(-2009040L) };

        public static string DIM_CONFS_FOLDER_NAME = "DimensioningConfigurations";

        public static string SDIM_CONFS_FOLDER_NAME = "Smart Dimensions";

        public static string Folder_Configurations = "Configurations";

        public static string VIEW_CONFS_FOLDER_NAME = "WorkshopDrawingConfigurations";

        /// <summary>
        /// Combines the tool's application-data folder with Configurations and does not create the
        /// folder.
        /// </summary>
        public static string GetConfigurationsFolderPath()
        {
            return Path.Combine(AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder(), GLOBAL_PARAMETERS.Folder_Configurations);
        }

        /// <summary>
        /// Dimensioning configurations sit under the root that
        /// GetRootFolderOfWorkshopAndDimensioning resolves, so they follow the same settings and
        /// fallbacks.
        /// </summary>
        public static string GetDimensioningConfigPath()
        {
            return Path.Combine(GetRootFolderOfWorkshopAndDimensioning(), DIM_CONFS_FOLDER_NAME);
        }

        /// <summary>
        /// Resolves the shared root without any subfolder: the framing path setting in the
        /// wood-framing, CLT or documentation domain, else the saved settings path, else an
        /// application-data folder. Settings are read before the domain check, so an exception
        /// while reading them skips the domain path too and lands on the fallback.
        /// </summary>
        public static string GetRootFolderOfWorkshopAndDimensioning()
        {
            try
            {
                var settings = EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.ConfigurationPathConfigSmartAssembliesFr4d.GetSettings();
                if (AppDomainUtils.ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
                {
                    return FramingConfigurationPathConfigUtils.GetPathSettings();
                }

                var path = settings?.GetPath();
                if (path != null)
                {
                    return path;
                }
            }
            catch
            {
            }

            // The fallback depends on IsWallPlus: when false, the fixed tool folder used elsewhere
            // in this class; when true, the current tool's own application-data folder.
            if (!GLOBAL_PARAMETERS.IsWallPlus)
            {
                return AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder("SmartAssemblies1401");
            }

            return AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder();
        }

        /// <summary>
        /// Builds &lt;common tool folder&gt;/&lt;configPath&gt;/&lt;CONF_PREFIX&gt;, leaving out
        /// the prefix when addUnitType is false, and tries to create that folder. For example,
        /// "Wall Configurations" with the default gives ...\Wall Configurations\Imperial. Creation
        /// errors are swallowed, so the returned path may not exist.
        /// </summary>
        public static string GetConfigPath(string configPath, bool addUnitType = true)
        {

            string CommonPathToUnit = Path.Combine(ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder(), configPath);

            if(addUnitType)
                CommonPathToUnit = Path.Combine(CommonPathToUnit, GLOBAL_PARAMETERS.CONF_PREFIX);

            try
            {
                // The existence check avoids a needless create call; CreateDirectory also builds
                // any missing parent folders.
                if (!Directory.Exists(CommonPathToUnit))
                {
                    Directory.CreateDirectory(CommonPathToUnit);
                }
            }
            catch
            {
            }
            return CommonPathToUnit;
        }

        /// <summary>
        /// Produces the same path as GetConfigPath("Sheathing Configurations"), including the unit
        /// prefix and the attempt to create the folder.
        /// </summary>
        public static string GetSplitSheathingPartsConfigPath()
        {
            string CommonPathToUnit = Path.Combine(ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder(), "Sheathing Configurations");

            CommonPathToUnit = Path.Combine(CommonPathToUnit, GLOBAL_PARAMETERS.CONF_PREFIX);

            try
            {
                if (!Directory.Exists(CommonPathToUnit))
                {
                    Directory.CreateDirectory(CommonPathToUnit);
                }
            }
            catch
            {
            }
            return CommonPathToUnit;
        }

        /// <summary>
        /// Produces the same path as GetConfigPath("Part Configurations"), including the unit
        /// prefix and the attempt to create the folder.
        /// </summary>
        public static string GetSplitPartsConfigPath()
        {
            string CommonPathToUnit = Path.Combine(ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder(), "Part Configurations");

            CommonPathToUnit = Path.Combine(CommonPathToUnit, GLOBAL_PARAMETERS.CONF_PREFIX);

            try
            {
                if (!Directory.Exists(CommonPathToUnit))
                {
                    Directory.CreateDirectory(CommonPathToUnit);
                }
            }
            catch
            {
            }
            return CommonPathToUnit;
        }

        /// <summary>
        /// Produces the same path as GetConfigPath("Details Configurations"), including the unit
        /// prefix and the attempt to create the folder.
        /// </summary>
        public static string GetFrameDetailsConfigPath()
        {
            string CommonPathToUnit = Path.Combine(ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder(), "Details Configurations");

            CommonPathToUnit = Path.Combine(CommonPathToUnit, GLOBAL_PARAMETERS.CONF_PREFIX);

            try
            {
                if (!Directory.Exists(CommonPathToUnit))
                {
                    Directory.CreateDirectory(CommonPathToUnit);
                }
            }
            catch
            {
            }
            return CommonPathToUnit;
        }

        /// <summary>
        /// Mode flags start false and are plain writable fields; the path methods above read
        /// IsWallPlus on each call, so its value at call time decides the folder.
        /// </summary>
        public static bool IsFramingTool = false;
        public static bool IsWallPlus = false;
        public static bool IsTruss = false;

        public static bool UseSepartateMetricAndImperialWorkshops = false;
        public static string IsUniqueFrame = "Unique Frame";
        /// <summary>
        /// The name contains a typographic apostrophe, which must match the element parameter name
        /// exactly for lookups to succeed.
        /// </summary>
        public static string IsUniqueFrameInGroup = "Unique Frame in Identical Wall’s Group";
    }
}
