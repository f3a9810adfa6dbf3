/*
 * Static helpers that prepare global state for a framing command and reset part of it afterwards.
 * InitalizeAppDomain clears the global cache, sets framing flags, and registers user-settings
 * folders and library paths in ConfigAppDomain. It also picks metric or imperial prefixes from the
 * document's display units. InitAndStartTransaction opens a transaction group and then a
 * transaction carrying a framing failure preprocessor. CommandEndedActions clears per-command
 * globals and hides the progress bar.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.CompoundStructureExtensions.Utilities;
using EltaTo.GeometryAnalyzer.Analyzers;
using EltaTo.ProgressBar;
using EltaTo.Revit.Extentions.InsertElements;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Cache;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using EltaTo.Revit.FramingExtensions4D.Classes.Library;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingMissingTypes;
using EltaTo.Revit.FramingExtensions4D.Properties;
using EltaTo.Utilities;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Wpf.Extensions;
using Ac.Mui;
using System;
using System.Collections.Generic;
using System.IO;

namespace EltaTo.Revit.FramingExtensions4D.Classes.StartUp {
    public static class FramingStartupUtils
    {
        /// <summary>
        /// Passes the product application-data folder name from resources as the parent folder, and
        /// reuses componentDisplayName as the main tool display name.
        /// </summary>
        public static string InitalizeAppDomain(Document doc, string toolFolderName,
            string helpUrl, string installedComponentLibraryLocation, string componentDisplayName, int versionMajor)
        {

            return InitalizeAppDomain(doc, Properties.Resources.ApplicationData_ProductG51, toolFolderName,
                helpUrl, installedComponentLibraryLocation, componentDisplayName, versionMajor, componentDisplayName);
        }

        private static string InitalizeAppDomain(Document doc, string parentFolderName, string toolFolderName, string helpUrl, string installedComponentLibraryLocation, string componentDisplayName, int versionMajor, string mainToolDisplayName)
        {
            // Runs before any flag or path setup, so everything set below starts from an emptied
            // global cache.
            Cache.GlobalCache.CacheManager.Clear();
            UniqueComparer.IsFramingTool = true;
            GLOBAL_SETTINGS.UseFramingDimensioningSystem = true;

            ConfigAppDomain.InitAppDomain(Localization.Language, parentFolderName,
                toolFolderName, helpUrl, componentDisplayName);
            // InitUserSpecificFolders builds its folder name from
            // ConfigAppDomain.GetComponentDisplayName, so the component name is set here before
            // that call.
            ConfigAppDomain.SetComponentName(componentDisplayName);
            // The version text is the string "20" followed by versionMajor in decimal, with no
            // padding; the same text is used for the tool folder and the main tool folder.
            InitUserSpecificFolders("20"+versionMajor);
            InitUserSpecificFoldersMainTool("20" + versionMajor, mainToolDisplayName);
            ConfigAppDomain.SetValue("ApplicationData_SubProductG51_HACK", Path.Combine(ConfigurationRepositoryPathUtils.GetFramingToolsMainToolFolder(), "Workshop Configurations"));
            // The library location depends on the document's display unit system, so doc must not
            // be null here, even though InitalizeLibraryTypeByMetricImperial below accepts null.
            var libraryPathFull = LibraryUtilities.GetLibraryLocation(doc.DisplayUnitSystem,installedComponentLibraryLocation, false);
            InitalizeLibraryTypeByMetricImperial(doc);
            // Both library paths are stored with a trailing backslash. The full path is returned
            // below without one.
            ConfigAppDomain.SetValue("PelreLiaRevitBidExtentionsG51.LibraryPathFull", libraryPathFull + @"\");
            ConfigAppDomain.SetValue("PelreLiaRevitBidExtentionsG51.LibraryPath", installedComponentLibraryLocation + @"\");
            new WpfStylesPreload();
            return libraryPathFull;
        }

        /// <summary>
        /// Builds the folder name "&lt;display name&gt; &lt;version&gt; User Settings" and its
        /// "Window Settings" subfolder under application data. If the versioned folder does not
        /// exist yet but an unversioned "&lt;display name&gt; User Settings" folder does, that
        /// folder is copied with its subfolders into the new one. Both resolved paths are then
        /// stored in ConfigAppDomain.
        /// </summary>
        private static void InitUserSpecificFolders(string toolsRevitVersionYears)
        {
            var currentToolDisplayName = ConfigAppDomain.GetComponentDisplayName();
            var userSpecificFilesFolderName = currentToolDisplayName+" " + toolsRevitVersionYears + " User Settings";
            var window = Path.Combine(userSpecificFilesFolderName, "Window Settings");
            // The paths are resolved with false here and kept for storing; the same calls with
            // true are made only after the copy check.
            var applicationDataAndToolFolderWindow = ApplicationData.GetApplicationDataAndToolFolder(window, false);
            var parentUserApplicationDataAndToolFolder = ApplicationData.GetApplicationDataAndToolFolder(userSpecificFilesFolderName, false);
            if (!InputOutputUtilities.DirectoryExists(parentUserApplicationDataAndToolFolder))
            {
                var oldUserApplicationDataAndToolFolder = ApplicationData.GetApplicationDataAndToolFolder(currentToolDisplayName+" User Settings", false);
                if (InputOutputUtilities.DirectoryExists(oldUserApplicationDataAndToolFolder))
                {
                    InputOutputUtilities.CreateDirectory(parentUserApplicationDataAndToolFolder);
                    InputOutputUtilities.CopyDirectoryAndSubDirectories(oldUserApplicationDataAndToolFolder, parentUserApplicationDataAndToolFolder, true, "*.*");
                }
            }
            ApplicationData.GetApplicationDataAndToolFolder(window, true);
            ApplicationData.GetApplicationDataAndToolFolder(userSpecificFilesFolderName, true);
            ConfigAppDomain.SetValue("PelreLiaRevitBidExtentionsG51.SpecialFolderForUserSpecificFiles", parentUserApplicationDataAndToolFolder);
            ConfigAppDomain.SetValue("PelreLiaRevitBidExtentionsG51.SpecialFolderForUserSpecificFiles.Window", applicationDataAndToolFolderWindow);
        }
        
        /// <summary>
        /// Same steps as InitUserSpecificFolders, but for the main tool's display name, without the
        /// Window Settings subfolder and without copying from an unversioned folder.
        /// </summary>
        private static void InitUserSpecificFoldersMainTool(string toolsRevitVersionYears, string mainToolComponentDisplayName)
        {
            var userSpecificFilesFolderName = mainToolComponentDisplayName + " " + toolsRevitVersionYears + " User Settings";
            var parentUserApplicationDataAndToolFolder = ApplicationData.GetApplicationDataAndToolFolder(userSpecificFilesFolderName, false);
            ApplicationData.GetApplicationDataAndToolFolder(userSpecificFilesFolderName, true);
            ConfigAppDomain.SetValue("PelreLiaRevitBidExtentionsG51.MainTool.SpecialFolderForUserSpecificFiles", parentUserApplicationDataAndToolFolder);
        }

        /// <summary>
        /// A null document leaves every prefix untouched. Any unit system other than IMPERIAL is
        /// treated as metric.
        /// </summary>
        public static void InitalizeLibraryTypeByMetricImperial(Document doc)
        {
            if (doc != null)
            {
                if (doc.DisplayUnitSystem == DisplayUnit.IMPERIAL)
                {
                    GLOBAL_PARAMETERS.CONF_PREFIX = "Imperial";
                    GLOBAL_PARAMETERS.CONF_PREFIX_SHORT = "I";
                    GLOBAL_PARAMETERS.DUT = doc.DisplayUnitSystem;
                    ConfigAppDomain.SetComponentLibraryUnitType("Imperial");
                }
                else
                {
                    GLOBAL_PARAMETERS.CONF_PREFIX = "Metric";
                    GLOBAL_PARAMETERS.CONF_PREFIX_SHORT = "M";
                    GLOBAL_PARAMETERS.DUT = doc.DisplayUnitSystem;
                    ConfigAppDomain.SetComponentLibraryUnitType("Metric");
                }
            }
        }

        /// <summary>
        /// The failure options are built and attached before tr.Start and are also stored in
        /// GlobalTransaction.FailOpt. The group is started before the transaction, and both are
        /// handed back through ref.
        /// </summary>
        public static FailureHandlingOptions InitAndStartTransaction(UIDocument uiDoc, ref TransactionGroup transGroup,
            ref Transaction tr, string transactionName, string action, string toolDisplayName)
        {
            new CustomLoadFamilyDefaultPath(uiDoc.Application.Application).Remove();
            transGroup = new TransactionGroup(uiDoc.Document);
            transGroup.Start(toolDisplayName);
            tr = new Transaction(uiDoc.Document);
            var failOpt = GetFailureHandlingOptions(tr);
            tr.SetFailureHandlingOptions(failOpt);
            tr.Start(transactionName);
            GlobalTransaction.FailOpt = failOpt;
            return failOpt;
        }

        public static FailureHandlingOptions GetFailureHandlingOptions(Transaction tr)
        {
            var failOpt = tr.GetFailureHandlingOptions();
            return InitFailureHandlingOptions(failOpt);
        }

        /// <summary>
        /// Changes the passed object in place by attaching a new FramingFailuresPreprocessor and
        /// turning on clearing of failures after rollback, then returns that same object.
        /// </summary>
        public static FailureHandlingOptions InitFailureHandlingOptions(FailureHandlingOptions failOpt)
        {

            failOpt.SetFailuresPreprocessor(new FramingFailuresPreprocessor());
            failOpt.SetClearAfterRollback(true);

            return failOpt;
        }

        /// <summary>
        /// Any exception from attaching the options is swallowed.
        /// </summary>
        public static void SetFailureHandlingOptions(Transaction tr, FailureHandlingOptions failOpt)
        {
            try
            {
                tr.SetFailureHandlingOptions(failOpt);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Sets the global optimization switches to fixed values. Parameter caching, disabled
        /// refresh, and rollback in place of regenerate for both profile managers are turned on;
        /// every other switch listed here is set to false.
        /// </summary>
        public static void SetOptimizationFlags()
        {
            GLOBAL_SETTINGS.TRY_TO_REFRESH_AFTER_ASSIGNING_CURVE = false;
            GLOBAL_SETTINGS.ENABLE_PARAMETER_CACHE = true;
            GLOBAL_SETTINGS.OPTIMIZATION_DISABLE_REFRESH = true;
            GLOBAL_SETTINGS.OPTIMIZATION_DISABLE_SET_EXTENDED = false;
            GLOBAL_SETTINGS.OPTIMIZATION_DISABLE_DISSALLOW_JOINS = false;
            OpeningProfilesUtilities.OPTIMIZATION_REPLACE_REGENERATE_WITH_ROLLBACK = true;
            BaseProfileManager.OPTIMIZATION_REPLACE_REGENERATE_WITH_ROLLBACK = true;
            GLOBAL_SETTINGS.OPTIMIZATION_DISABLE_CENTER_PARAMETRS = false;
            GLOBAL_SETTINGS.OPTIMIZATION_DISABLE_SECTION_ROTATION_PARAMETER = false;
            GlobalTransaction.OPTIMIZATION_DISABLE_COMMIT = false;
        }

        public static string GetMainLibraryFilesLocation()
        {
            // For example, the result is <metric or imperial component
            // library>\Library\<MainFamilies folder>.
            return Path.Combine(ConfigAppDomain.GetComponentLibaryPathToMetricOrImperial(), "Library", LoadFramingTypesFromLibraryService.MainFamilies);
        }
        
        public static string GetWorkshopGridAndGravityPointMainLibraryFilesLocation()
        {
            // Wood walls and wood floors share one gravity point and grid family folder, wood
            // roofs use their own, and every other tool falls back to the main library location.
            if (GLOBAL_STATE.IsWoodWall() || GLOBAL_STATE.IsWoodFloor())
            {
                return Path.Combine(ConfigAppDomain.GetComponentLibaryPathToMetricOrImperial(), "Library", LoadFramingTypesFromLibraryService.GravityPointAndGridFamilies);
            }
            else if (GLOBAL_STATE.IsWoodRoof())
            {
                return Path.Combine(ConfigAppDomain.GetComponentLibaryPathToMetricOrImperial(), "Library", LoadFramingTypesFromLibraryService.GravityPointAndGridFamiliesRoof);
            }
            else
            {
                return GetMainLibraryFilesLocation();
            }
        }

        /// <summary>
        /// The resets run in order, and an exception stops the remaining ones and is swallowed. For
        /// example, a failure while resetting the parameter persistor leaves the error log and the
        /// progress bar untouched.
        /// </summary>
        public static void CommandEndedActions()
        {
            try
            {
                GLOBAL_SETTINGS.GlobalBeamsCache = null;
                GLOBAL_SETTINGS.GlobalDetailsStatic = null;
                GLOBAL_STATE.ResetParameterPersistor();
                GLOBAL_STATE.CreateAssemblyCalback = null;
                FramingMissingTypesErrorLoger.LogItems = new List<AssemblyErrorLogItemFraming>();

                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
            }
            catch
            {
                // ignored
            }
        }
    }
}
