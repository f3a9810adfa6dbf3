/*
 * Runs a framing command inside Revit and builds the floating command menus it offers. Start
 * passes StartProtected to a license check. SetExecutor registers a CustomActionExecutor with two
 * callbacks: OnCommandStarting sets culture and static tool fields, copies library configuration
 * files and opens the transaction group and transaction, and PostCommandActions commits or rolls
 * them back according to Result. Result must therefore hold the command's outcome before the end
 * callback runs. The Show methods either toggle collapsible sub-views through static fields shared
 * by every Core instance, or fill a FramingAssembliesCommandProvider with localized command
 * actions and hand it to MainAndCopiesShowManager.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Media.Imaging;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Common.Excecutors.AppDomainBasedStatic;
using EltaTo.Common.Excecutors.Implementations;
using EltaTo.DataAnalytics.GoogleAnalytics;
using EltaTo.Licensing;
using EltaTo.Revit.FramingDimensioning.Plugin;
using EltaTo.Revit.FramingDimensioning.Plugin.Providers;
using EltaTo.Revit.FramingDimensioning.Plugin.Starts;
using EltaTo.Revit.Extentions;
using EltaTo.Revit.Extentions.Common.Culture;
using EltaTo.Revit.Extentions.InsertElements;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingExtensions4D;
using EltaTo.Revit.FramingExtensions4D.Classes;
using EltaTo.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups;
using EltaTo.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly.MainAndSecondarySelection;
using EltaTo.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly.MainAndSecondarySelection.Commands;
using static EltaTo.Revit.FramingExtensions4D.Classes.Cache.GlobalCache;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Dimensions;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using static EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.MultiHostMiscServices;
using EltaTo.Revit.FramingExtensions4D.Classes.StartUp;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.RoofPlus.Commands.AddAdditional;
using EltaTo.Revit.RoofPlus.Commands.Assembly;
using EltaTo.Revit.RoofPlus.Commands.IdenticalHosts;
using EltaTo.Revit.RoofPlus.Menu;
using EltaTo.Revit.SmartTags;
using EltaTo.Survey;
using EltaTo.Utilities;
using EltaTo.Wpf.Controls.CustomControls.GroupItem;
using EltaTo.Wpf.Extensions;
using EltaTo.Wpf.Styles;

namespace EltaTo.Revit.RoofPlus
{
    internal partial class Core
    {
        /// <summary>
        /// Prepares the process-wide state for a command on doc and returns the value produced by
        /// FramingStartupUtils.InitalizeAppDomain. The variable name suggests a flag, but
        /// OnCommandStarting stores the result in _libraryPath, and OpAppStart uses it as the
        /// source folder for most configuration copies. A change to what InitalizeAppDomain returns
        /// therefore changes where those files are read from.
        /// </summary>
        public static string SetStaticFieldsAndDirectories(Document doc)
        {
            // The tool identity is bound to this document before the app domain is initialized.
            // OnCommandFinished undoes this with UnSetStaticFields, but only once no modeless
            // command remains active.
            RoofToolIdentity.SetSetStaticFields(doc);
            // Stores the settings folder name in GLOBAL_STATE before initialization, so anything
            // that runs afterwards sees the folder that matches the current framing type.
            SetAppDataToolFolderName();
            // The installed component's library location is resolved to the concrete installed
            // library folder and passed to the app domain initializer, together with the component
            // display name, the help URL and the major version.
            var libraryPath = CurrentComponent.InstalledComponent.LibraryLocation.GetInstalledLibraryLocation();
            var doesChangesNeedToBeSaved
                = FramingStartupUtils.InitalizeAppDomain(doc, CurrentComponent.Component.DisplayName,
                                                         RoofPlus.Commands.cEHelp.GetHelpUrl(),
                                                         libraryPath, CurrentComponent.Component.DisplayName,
                                                         CurrentComponent.Component.Definition.VersionMajor);
            return doesChangesNeedToBeSaved;
        }

        /// <summary>
        /// Writes into the static GLOBAL_STATE.CommonSettingFolderName, which every later reader in
        /// the process shares. Calling it again after the FramingType parameter changes replaces
        /// the earlier value.
        /// </summary>
        public static void SetAppDataToolFolderName()
        {
            GLOBAL_STATE.CommonSettingFolderName = GetAppDataToolFolderName();
        }

        /// <summary>
        /// Maps the component's FramingType parameter to a per-tool configuration folder name,
        /// comparing after lowercasing. For example, "SIP" and "sip" both give the SIP folder,
        /// "Steel" gives the steel folder, and any other value, including "wood" or an empty
        /// string, falls through to the default folder.
        /// </summary>
        public static string GetAppDataToolFolderName()
        {
            // InitializeGA reads the same parameter with the same three-way split. Adding a new
            // framing type means updating both places to keep folder and tracking selection
            // consistent.
            var type = CurrentComponent.Component.Parameters.GetValue("FramingType");

            if (type.ToLower() == "steel")
            {
                return "Roof+M2021 Configurations";
            }
            else if (type.ToLower() == "sip")
            {
                return "SIP Roof+ Configurations";
            }
            else
            {
                return "Roof+2021 Configurations";
            }
        }

        /// <summary>
        /// Fluent setter: returning this lets a caller chain it directly after the constructor, as
        /// in new Core(...).SetSelectedElements(items).
        /// </summary>
        public Core SetSelectedElements(object[] selectedElements)
        {
            _selectedElements = selectedElements;
            return this;
        }

        /// <summary>
        /// Parameterless constructor leaves UiApp, _command, TransactionName and Action unset.
        /// Action stays null until assigned, and Action is the key PostCommandActions localizes for
        /// the undo name.
        /// </summary>
        public Core()
        {
        }

        /// <summary>
        /// Captures the Revit application, the command start object and the transaction name.
        /// Action starts as "default"; callers replace it with a command key such as "cCutBeams"
        /// before the run, because that key names the transaction group and is passed to
        /// InitAndStartTransaction.
        /// </summary>
        public Core(UIApplication uiApp, ICommandStart command, string transactionName)
        {
            UiApp = uiApp;
            _command = command;
            TransactionName = transactionName;
            Action = "default";
        }

        /// <summary>
        /// Outcome of the command. PostCommandActions reads it twice: to commit or roll back the
        /// command transaction, and to either assimilate or roll back the whole transaction group.
        /// Any value other than Succeeded is treated as failure.
        /// </summary>
        public Result Result;
        public UIApplication UiApp;
        private Document _doc;
        private UIDocument _uiDoc;
        public string TransactionName;
        public bool IsSmartDimensionsCommand;

        /// <summary>
        /// One-shot callback. When it is non-null, OnCommandStarting runs it through
        /// CopyCustomFraimingJoinsFromLibraryFolder, clears it, and skips InitializeGA for that
        /// run.
        /// </summary>
        public Action CalledFromCLT = null;
        /// <summary>
        /// Command key string. It is used as the localization key for the undo name, passed to
        /// InitAndStartTransaction, compared in OnCommandFinished and dispatched on in
        /// ExecuteSmartDimensionsCommand.
        /// </summary>
        public string Action;
        /// <summary>
        /// Filled by reference inside FramingStartupUtils.InitAndStartTransaction during
        /// OnCommandStarting, and finished in PostCommandActions. Both fields stay null until the
        /// start callback runs.
        /// </summary>
        private Transaction _transaction;
        private TransactionGroup _transactionGroup;
        /// <summary>
        /// Library folder returned by SetStaticFieldsAndDirectories. OpAppStart reads it, so it
        /// must be set first, as OnCommandStarting does.
        /// </summary>
        private string _libraryPath;

        /// <summary>
        /// These three fields are static so they survive between Core instances. A later invocation
        /// of the same menu command finds the close action stored by an earlier one and closes that
        /// view instead of opening another.
        /// </summary>
        private static Action _viewCloseEditElements;
        private static OpenAsyncCollapsableSubView _openAsyncView;
        private static Action _viewCloseShowModifyElements;

        private ICommandStart _command = null;
        private object[] _selectedElements = null;

        /// <summary>
        /// Hands StartProtected and the license check delegate to LicencingValidation.StartIfValid,
        /// which decides whether the protected start runs.
        /// </summary>
        public void Start()
        {
            LicencingValidation.StartIfValid(StartProtected, Licenses.CheckForRoofMSandwichPanelsLicense);
        }

        /// <summary>
        /// Wires the command lifecycle into the modeless task executor. OnCommandStarting runs
        /// first, and the end lambda finishes transactions and then re-binds the static document.
        /// Registering executor.Execute with TaskExecutor lets later modeless framing tasks run
        /// through the same start and end steps. Any exception while building or registering the
        /// executor is caught and discarded.
        /// </summary>
        private void SetExecutor()
        {
            try
            {
                var executor = new CustomActionExecutor(UiApp, OnCommandStarting, () =>
                {
                    PostCommandActions();
                    // Runs after PostCommandActions, so GLOBAL_SETTINGS points at this command's
                    // document once the transactions have been committed or rolled back.
                    GLOBAL_SETTINGS.SetStaticDocument(_doc);
                });
                TaskExecutor.SetModellesFramingTaskExecutor(executor.Execute);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Finishes a command run by finalizing transactions through PostCommandActions, then tears
        /// down shared state when appropriate.
        /// </summary>
        private void OnCommandFinished()
        {
            if (Action != "cTransferProjectStandarts" || Action != "cOpenSplitSettings")
            {
                PostCommandActions();
            }

            // Static caches and tool fields are cleared only when no modeless command is active.
            // An open modeless window keeps using the cache, the identity fields and the app
            // domain setup until it ends.
            if (!EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig.ModlessCommandState.Active)
            {
                CacheManager.Clear();
                RoofToolIdentity.UnSetStaticFields();
                FramingStartupUtils.CommandEndedActions();
            }
        }

        /// <summary>
        /// Order matters here. The UI culture is set first so later localized strings use the
        /// installed package language. The static fields and _libraryPath come next, because
        /// OpAppStart reads _libraryPath. The transaction is opened before OpAppStart, so the
        /// shared parameters and settings it writes to the document fall inside that transaction
        /// and its group.
        /// </summary>
        private void OnCommandStarting()
        {
            // Preload wpf styles for faster loading
            var preload = new EltaTo.Wpf.Styles.WpfStylesPreload();

            // Culture comes from the installed package language rather than from the Revit UI
            // language.
            CultureUtils.SetUiCulture(CurrentPackage.InstalledPackage.Language);
            // Also sets GLOBAL_STATE.CommonSettingFolderName and the tool identity for _doc; see
            // SetStaticFieldsAndDirectories.
            _libraryPath = SetStaticFieldsAndDirectories(_doc);

            // A set CalledFromCLT callback selects the custom-joins copy path and suppresses
            // analytics initialization. Without it, only InitializeGA runs.
            if (CalledFromCLT != null)
            {
                CopyCustomFraimingJoinsFromLibraryFolder();
            }
            else
            {
                InitializeGA();
            }

            // The group and transaction fields are assigned through ref, so after this call
            // _transactionGroup and _transaction refer to the objects PostCommandActions later
            // commits or rolls back.
            var failure = FramingStartupUtils.InitAndStartTransaction(_uiDoc, ref _transactionGroup, ref _transaction, TransactionName, Action, CurrentComponent.Component.DisplayName);
            // Publishes the command transaction to the static GlobalTransaction holder.
            // PostCommandActions also checks that holder, so code that replaces it still gets its
            // transaction finished.
            GlobalTransaction.Transaction = _transaction;

            // Copies configuration files, creates shared parameters and loads settings now that a
            // transaction is open. Smart tags are prepared afterwards, with the settings already
            // in static fields.
            OpAppStart();
            SmartTagsInitializer.PrepareSmartTags(UiApp);
        }

        /// <summary>
        /// Runs the CalledFromCLT callback once, then seeds the user's custom framing joins folder
        /// from the library. Clearing the field right after invoking it means the callback cannot
        /// run again unless it is reassigned.
        /// </summary>
        private void CopyCustomFraimingJoinsFromLibraryFolder()
        {
            CalledFromCLT();
            CalledFromCLT = null;

            // Destination is the main tool folder plus "CustomFramingJoins".
            var dest = System.IO.Path.Combine(ConfigurationRepositoryPathUtils.GetFramingToolsMainToolFolder(), "CustomFramingJoins");
            // Source is built from three parts: the installed library location, the library name
            // for the document's display unit system, and "CustomFramingJoins". For a library at
            // L, that gives L, then the unit-specific library folder under L, then its
            // CustomFramingJoins subfolder.
            var source = CurrentComponent.InstalledComponent?.LibraryLocation;
            source = System.IO.Path.Combine(source, _doc.DisplayUnitSystem.GetLibraryName());
            source = System.IO.Path.Combine(source, "CustomFramingJoins");

            // Copying happens only when the destination is missing and the source exists. An
            // existing destination folder is never touched, so files already in it are kept, even
            // if the library has newer ones.
            if (!InputOutputUtilities.DirectoryExists(dest))
            {
                if (InputOutputUtilities.DirectoryExists(source))
                {
                    InputOutputUtilities.CreateDirectory(dest);
                    // Copies only files matching "*.xml", including those in subdirectories. The
                    // true argument is passed straight to the copy utility.
                    InputOutputUtilities.CopyDirectoryAndSubDirectories(source, dest, true, "*.xml");
                }
            }
        }

        /// <summary>
        /// Initializes the smart dimensions composition root for UiApp, then dispatches on the
        /// action key to one dimension command. Each command receives the configuration folder from
        /// SmartDimensionConfigurationRepository. An unrecognized key runs nothing, and the method
        /// returns Succeeded in every case, because the switch has no failure path.
        /// </summary>
        private Result ExecuteSmartDimensionsCommand(string action)
        {
            SmartDimensionsCompositeRoot.InitSmartDimensions(UiApp);

            switch (action)
            {
                case "cSDimOpenConfigurations":
                    new OpenConfigurations(SmartDimensionConfigurationRepository.GetPathToFrameDimensioningNewConfigurationsMainFolder()).Start(UiApp);
                    break;
                case "cSDimDimensionElementsInView":
                    // This view model receives the path getter as a method group instead of a
                    // resolved path, so it can look the folder up itself. The same view model type
                    // serves both the in-view and the selected-elements dimension actions.
                    new SmartDimensionsAsyncMainViewVM(false,
                                                       SmartDimensionConfigurationRepository.GetPathToFrameDimensioningNewConfigurationsMainFolder,
                                                       UiApp).DimensionElementsInView(UiApp);
                    break;
                case "cSDimUpdateDimensionsInView":
                    new UpdateDimensionsInView(SmartDimensionConfigurationRepository.GetPathToFrameDimensioningNewConfigurationsMainFolder()).Start(UiApp);
                    break;
                case "cSDimDeleteDimensionsInView":
                    new DeleteDimensionsInView(SmartDimensionConfigurationRepository.GetPathToFrameDimensioningNewConfigurationsMainFolder()).Start(UiApp);
                    break;
                case "cSDimModifyDimensions":
                    new ModifyDimensions(SmartDimensionConfigurationRepository.GetPathToFrameDimensioningNewConfigurationsMainFolder()).Start(UiApp);
                    break;
                case "cSDimDimensionSelectedElements":
                    new SmartDimensionsAsyncMainViewVM(false,
                                                       SmartDimensionConfigurationRepository.GetPathToFrameDimensioningNewConfigurationsMainFolder,
                                                       UiApp).DimensionSelectedElements(UiApp);
                    break;
                case "cSDimUpdateDimensions":
                    new UpdateDimensions(SmartDimensionConfigurationRepository.GetPathToFrameDimensioningNewConfigurationsMainFolder()).Start(UiApp);
                    break;
                case "cSDimDeleteDimensions":
                    new DeleteDimensions(SmartDimensionConfigurationRepository.GetPathToFrameDimensioningNewConfigurationsMainFolder()).Start(UiApp);
                    break;
                case "cSDimDimensionElement":
                    new DimensionElement(SmartDimensionConfigurationRepository.GetPathToFrameDimensioningNewConfigurationsMainFolder()).Start(UiApp);
                    break;
                case "cSDimOpenElementConfiguration":
                    new OpenElementConfiguration(SmartDimensionConfigurationRepository.GetPathToFrameDimensioningNewConfigurationsMainFolder()).Start(UiApp);
                    break;
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Builds the captions for the modify-additional dialogs from localization keys. The stud
        /// caption uses the "cModifyVerAdditionalElement" key, not a key named after studs, so
        /// changing that caption means editing that entry.
        /// </summary>
        private ModifyAdditionalCaptions GetModifyAdditionalElementsCaptions()
        {
            return new ModifyAdditionalCaptions
            {
                ModifyAdditionalHorizontal = Localization.GetString("cModifyAdditionalElement"),
                ModifyAdditionalSupportStud = Localization.GetString("cModifyAdditionalSupportStud"),
                ModifyAdditionalStud = Localization.GetString("cModifyVerAdditionalElement")
            };
        }

        /// <summary>
        /// Finalizes the work opened in OnCommandStarting, based on Result. The command transaction
        /// is committed or rolled back first. Then, on success, the group is named after the
        /// localized Action, still-started transactions are committed and the group is assimilated.
        /// On failure, still-started transactions are rolled back and the whole group is discarded.
        /// Every step sits inside catch blocks that discard exceptions.
        /// </summary>
        private void PostCommandActions()
        {
            try
            {
                try
                {
                    // First attempt to finish the command transaction. If it was already finished
                    // by the command itself, the exception is discarded by the empty catch and the
                    // group handling below still runs.
                    if (Result == Result.Succeeded)
                    {
                        _transaction.Commit();
                    }
                    else
                    {
                        _transaction.RollBack();
                    }
                }
                catch
                {
                }

                if (Result == Result.Succeeded)
                {
                    // The undo entry is named after the localized Action key. For example, Action
                    // "cCutBeams" gives the entry the text stored under "cCutBeams".
                    _transactionGroup.SetName(Localization.GetString(Action));
                    try
                    {
                        // These status checks commit only transactions that are still open. After
                        // the first Commit, _transaction is no longer Started and is skipped.
                        // GlobalTransaction.Transaction is committed only if it refers to a
                        // transaction that is still running.
                        if (_transaction != null && _transaction.GetStatus() == TransactionStatus.Started)
                        {
                            _transaction.Commit();
                        }

                        if (GlobalTransaction.Transaction != null &&
                            GlobalTransaction.Transaction.GetStatus() == TransactionStatus.Started)
                        {
                            GlobalTransaction.Transaction.Commit();
                        }
                    }
                    catch { }
                    // Assimilate merges every transaction committed in the group into one undo
                    // item carrying the name set above. The group is reached only after its inner
                    // transactions have been finished.
                    _transactionGroup.Assimilate();
                }
                else
                {
                    // Failure path: any still-running transaction is rolled back before the group,
                    // so the group rollback does not meet open inner transactions.
                    try
                    {
                        if (_transaction?.GetStatus() == TransactionStatus.Started)
                        {
                            _transaction.RollBack();
                        }
                        if (GlobalTransaction.Transaction?.GetStatus() == TransactionStatus.Started)
                        {
                            GlobalTransaction.Transaction.RollBack();
                        }
                    }
                    catch { }

                    // Rolling back the group discards everything committed inside it during this
                    // command, including the OpAppStart changes.
                    _transactionGroup.RollBack();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Seeds the user folders from the library in a fixed order: framing, sheathing, paneling,
        /// hip/valley, hip/valley mark and selection filter configurations. It then creates shared
        /// parameters in _doc, copies workshop configurations, turns off the extensions' dynamic
        /// update for _doc, and finally loads tool settings into static fields.
        /// </summary>
        private void OpAppStart()
        {
            CopyFilesFromLibraryService.CopyFramingConfigurationFiles(_libraryPath);
            CopyFilesFromLibraryService.CopySheathingConfigurationFiles(_libraryPath);
            CopyFilesFromLibraryService.CopyPanelingConfigurationFiles(_libraryPath);
            CopyFilesFromLibraryService.CopyHipValleyConfigurationFiles(_libraryPath);
            // Hip/valley mark files always come from the imperial library location, whatever the
            // document's units are, unlike the copies above that use _libraryPath.
            CopyFilesFromLibraryService.CopyHipValleyMarkConfigurationFiles(LibraryUtilities.GetLibraryLocation(DisplayUnit.IMPERIAL, LibraryUtilities.GetInstalledLibraryLocation(CurrentComponent.InstalledComponent?.LibraryLocation), false));
            CopyFilesFromLibraryService.CopySelectionFiltersConfigurationsFiles(_libraryPath);
            FramingSharedParameterStartupCreator.CreateSharedParameters(_doc, _libraryPath);
            // Workshop configurations are read from the installed library location itself, not
            // from _libraryPath.
            CopyFilesFromLibraryService.CopyWorkshopConfigurations(CurrentComponent.InstalledComponent?.LibraryLocation.GetInstalledLibraryLocation());
            RevitExtensionsDynamicUpdate.TurnOffRevitExtensionsDynamicUpdate(_doc);

            // Settings are loaded after all configuration copies, then pushed into static fields
            // for _doc, where later framing code reads them.
            var config = ToolSettings.GetConfig(null);
            config.SetSettingsToStaticFields(_doc);
        }

        /// <summary>
        /// Selects the GA4 measurement ID and API secret according to FramingType, using the same
        /// steel, sip or default split as GetAppDataToolFolderName. It then passes the Revit login
        /// user ID, the Revit version number, the package name and the package minor version to
        /// Ga4Helper. Any exception inside is caught and discarded, so analytics setup cannot stop
        /// OnCommandStarting.
        /// </summary>
        private void InitializeGA()
        {
            try
            {
                string userId = UiApp.Application.LoginUserId;
                string gaId = "YOUR_GA4_MEASUREMENT_ID";
                string apiSecret = "YOUR_GA4_API_SECRET";

                // The default ID and secret assigned above stay in effect for any type other than
                // steel or sip.
                var type = CurrentComponent.Component.Parameters.GetValue("FramingType");

                if (type.ToLower() == "steel")
                {
                    gaId = "YOUR_GA4_STEEL_MEASUREMENT_ID";
                    apiSecret = "YOUR_GA4_STEEL_API_SECRET";
                }
                else if (type.ToLower() == "sip")
                {
                    gaId = "YOUR_GA4_SIP_MEASUREMENT_ID";
                    apiSecret = "YOUR_GA4_SIP_API_SECRET";
                }
                string appVersion = UiApp.Application.VersionNumber;
                string packageName = CurrentPackage.InstalledPackage.Name;
                string versionMinor = CurrentPackage.Package.VersionMinor.ToString();

                Ga4Helper.InitializeGA4Tracking(userId, gaId, apiSecret, appVersion, packageName, versionMinor);
            }
            catch { }
        }

        /// <summary>
        /// Toggles the add/modify elements sub-view. If the view model reports Disposed, a new view
        /// model and sub-view are started, the view's close call is stored, and Start's result is
        /// returned. If a view is live and a close action is stored, that view is closed, both
        /// statics are cleared and Succeeded is returned. A live view model with no stored close
        /// action returns Failed.
        /// </summary>
        private Result ShowAddModifyElementsCollapsableMenu()
        {
            if (AddModifyElementsViewModel.Disposed)
            {
                var viewModel = new AddModifyElementsViewModel(UiApp);

                _openAsyncView = new OpenAsyncCollapsableSubView(UiApp, viewModel);

                var result = _openAsyncView.Start(UiApp, viewModel);

                var view = _openAsyncView.GetView();
                // The lambda captures this view object directly. Closing still works after
                // _openAsyncView is replaced or cleared by another menu.
                _viewCloseShowModifyElements = () => { view.Close(); };

                return result;
            }
            else if (_viewCloseShowModifyElements != null)
            {
                // The stored close action is cleared after use, so a repeated call cannot close
                // the same view twice. The next call then finds the view model disposed and opens
                // a new view.
                _viewCloseShowModifyElements();
                _viewCloseShowModifyElements = null;
                _openAsyncView = null;

                return Result.Succeeded;
            }
            return Result.Failed;
        }

        /// <summary>
        /// Same toggle as ShowAddModifyElementsCollapsableMenu but for edit elements, with its own
        /// close action field. Both methods assign and clear the shared _openAsyncView.
        /// </summary>
        private Result ShowEditElementsCollapsableMenu()
        {
            if (EditElementsViewModel.Disposed)
            {
                var viewModel = new EditElementsViewModel();

                _openAsyncView = new OpenAsyncCollapsableSubView(UiApp, viewModel);

                var result = _openAsyncView.Start(UiApp, viewModel);

                var view = _openAsyncView.GetView();
                _viewCloseEditElements = () => { view.Close(); };

                return result;
            }
            else if (_viewCloseEditElements != null)
            {
                _viewCloseEditElements();
                _viewCloseEditElements = null;
                _openAsyncView = null;

                return Result.Succeeded;
            }
            return Result.Failed;
        }

        /// <summary>
        /// Opens the align elements view only when its view model is disposed. A call while it is
        /// open does nothing, so unlike the two toggles above this one never closes the view. An
        /// existing _openAsyncView is reused with the new view model passed to Start.
        /// ShowModelessSplitElements, ShowModelessAddBraceElements and ShowModelessDetailsMenu
        /// follow the same pattern; they differ only in view model type and the last argument to
        /// Start.
        /// </summary>
        private void ShowModelessAllignElementsMenu()
        {
            if (AlignElementsViewModel.Disposed)
            {
                var viewModel = new AlignElementsViewModel();

                if (_openAsyncView == null)
                {
                    _openAsyncView = new OpenAsyncCollapsableSubView(UiApp, viewModel);
                }
                _openAsyncView.Start(UiApp, viewModel, false, 300);
            }
        }

        private void ShowModelessSplitElements()
        {
            if (SplitElementsViewModel.Disposed)
            {
                var viewModel = new SplitElementsViewModel();

                if (_openAsyncView == null)
                {
                    _openAsyncView = new OpenAsyncCollapsableSubView(UiApp, viewModel);
                }
                _openAsyncView.Start(UiApp, viewModel, false, 320);
            }
        }

        private void ShowModelessAddBraceElements()
        {
            if (AddModifyBracingViewModel.Disposed)
            {
                var viewModel = new AddModifyBracingViewModel();

                if (_openAsyncView == null)
                {
                    _openAsyncView = new OpenAsyncCollapsableSubView(UiApp, viewModel);
                }
                _openAsyncView.Start(UiApp, viewModel, false, 300);
            }
        }

        private void ShowModelessDetailsMenu()
        {
            if (AddModifyDetailsViewModel.Disposed)
            {
                var viewModel = new AddModifyDetailsViewModel();

                if (_openAsyncView == null)
                {
                    _openAsyncView = new OpenAsyncCollapsableSubView(UiApp, viewModel);
                }
                _openAsyncView.Start(UiApp, viewModel, false, 220);
            }
        }

        /// <summary>
        /// Builds the mirror group floating menu with ShowOtherMenus turned off. It has three
        /// group-membership commands, a separator, then two mirror lookup commands. Tooltips go
        /// through GetTooltip, so an entry with no tooltip text shows its caption instead.
        /// </summary>
        private void ShowModelessMirrorGroupMenu()
        {
            var assembliesManager = new MainAndCopiesShowManager();

            var commandProvider = new FramingAssembliesCommandProvider { ShowOtherMenus = false };

            commandProvider.AddToolCommandAction(RoofPlus.Commands.cCreateFramesGroup.Execute, "cCreateFramesGroup",
                                                 Localization.GetString("cCreateFramesGroup"),
                                                 GetTooltip("cCreateFramesGroup"));
            commandProvider.AddToolCommandAction(RoofPlus.Commands.cAddNewFrameHostToFramesGroup.Execute,
                                                 "cAddNewFrameHostToFramesGroup",
                                                 Localization.GetString("cAddNewFrameHostToFramesGroup"),
                                                 GetTooltip("cAddNewFrameHostToFramesGroup"));
            commandProvider.AddToolCommandAction(RoofPlus.Commands.cRemoveFromFramesGroup.Execute, "cRemoveFromFramesGroup",
                                                 Localization.GetString("cRemoveFromFramesGroup"),
                                                 GetTooltip("cRemoveFromFramesGroup"));

            commandProvider.AddSeparator();
            commandProvider.AddToolCommandAction(RoofPlus.Commands.cFindFrameHostMirrors.Execute, "cFindFrameHostMirrors",
                                                 Localization.GetString("cFindFrameHostMirrors"),
                                                 GetTooltip("cFindFrameHostMirrors"));
            commandProvider.AddToolCommandAction(RoofPlus.Commands.cFindOriginalFrameGroup.Execute, "cFindOriginalFrameGroup",
                                                 Localization.GetString("cFindOriginalFrameGroup"),
                                                 GetTooltip("cFindOriginalFrameGroup"));

            var addDetails = new CheckableGroupItem
            {
                Name = "addDetails",
                Header = "Add Details",
                ToolTip = "Add Details"
            };

            RoutedEventHandler onAddDetailsChanged = (s, e) =>
            { FrameGroupUtils.AddDetails = addDetails.IsChecked; };

            addDetails.Checked += onAddDetailsChanged;
            addDetails.Unchecked += onAddDetailsChanged;
            addDetails.Click += onAddDetailsChanged;

            addDetails.IsCheckable = true;
            addDetails.IsChecked = FrameGroupUtils.AddDetails;

            // The title is the component display name, ". ", then the localized menu name.
            assembliesManager.ShowFloatingMenu(UiApp, commandProvider,
                                               $"{AppDomainUtils.ConfigAppDomain.GetComponentDisplayName()}. {Localization.GetString("cShowMirrorGroupMenu")}", 250);
        }

        /// <summary>
        /// Builds the assemblies floating menu in four separated blocks: group copy and delete
        /// commands, similar-host copy, update and delete commands, the isolate commands supplied
        /// by the provider itself, and assembly creation and disassembly. Unlike the mirror menu,
        /// tooltips are read directly from each "&lt;key&gt;Tooltip" entry, with no caption
        /// fallback. ShowOtherMenus keeps its default here, while the other menus set it to false.
        /// </summary>
        private void ShowModelessAssembliesMenu()
        {
            var assembliesManager = new MainAndCopiesShowManager();

            var commandProvider = new FramingAssembliesCommandProvider();
            commandProvider.AddToolCommandAction(RoofPlus.Commands.cCopyGroup.Execute, "cCopyGroup",
                                                 Localization.GetString("cCopyGroup"),
                                                 Localization.GetString("cCopyGroupTooltip"));
            commandProvider.AddToolCommandAction(RoofPlus.Commands.cCopyGroupAllLayers.Execute,
                                                 "cCopyGroupAllLayers", Localization.GetString("cCopyGroupAllLayers"),
                                                 Localization.GetString("cCopyGroupAllLayersTooltip"));
            commandProvider.AddToolCommandAction(RoofPlus.Commands.cCopyFrameFromGroupToGroups.Execute,
                                                 "cCopyFrameFromGroupToGroups",
                                                 Localization.GetString("cCopyFrameFromGroupToGroups"),
                                                 Localization.GetString("cCopyFrameFromGroupToGroupsTooltip"));
            commandProvider.AddToolCommandAction(RoofPlus.Commands.cSelectHostsInModelGroup.Execute,
                                                 "cSelectHostsInModelGroup",
                                                 Localization.GetString("cSelectHostsInModelGroup"),
                                                 Localization.GetString("cSelectHostsInModelGroupTooltip"));
            commandProvider.AddToolCommandAction(RoofPlus.Commands.cDeleteFramesInGroups.Execute,
                                                 "cDeleteFramesInGroups",
                                                 Localization.GetString("cDeleteFramesInGroups"),
                                                 Localization.GetString("cDeleteFramesInGroupsTooltip"));

            commandProvider.AddSeparator();

            commandProvider.AddToolCommandAction(RoofPlus.Commands.cFindSimilarHostInstances.Execute, "cFindSimilarHostInstances",
                                                 Localization.GetString("cFindSimilarHostInstances"),
                                                 Localization.GetString("cFindSimilarHostInstancesTooltip"));

            commandProvider.AddToolCommandAction(RoofPlus.Commands.cCopyFramesToSimmilarReplace.Execute,
                                                 "cCopyFramesToSimmilarReplace",
                                                 Localization.GetString("cCopyFramesToSimmilarReplace"),
                                                 Localization.GetString("cCopyFramesToSimmilarReplaceTooltip"));

            // This entry uses cCopySheathingPaneling without the RoofPlus.Commands prefix, so it
            // resolves through the file's using directives.
            commandProvider.AddToolCommandAction(cCopySheathingPaneling.Execute, "cCopySheathingPaneling", Localization.GetString("cCopySheathingPaneling"), Localization.GetString("cCopySheathingPanelingTooltip"));
            commandProvider.AddToolCommandAction(RoofPlus.Commands.cCopyFramesToSimmilarReplaceAllLayers.Execute,
                                                 "cCopyFramesToSimmilarReplaceAllLayers",
                                                 Localization.GetString("cCopyFramesToSimmilarReplaceAllLayers"),Localization.GetString("cCopyFramesToSimmilarReplaceAllLayersTooltip"));
            commandProvider.AddToolCommandAction(RoofPlus.Commands.cFrameSimilar.Execute, "cFrameSimilar",
                                                 Localization.GetString("cFrameSimilar"),
                                                 Localization.GetString("cFrameSimilarTooltip"));
            commandProvider.AddToolCommandAction(RoofPlus.Commands.cFrameSimilarAllLayers.Execute,
                                                 "cFrameSimilarAllLayers",
                                                 Localization.GetString("cFrameSimilarAllLayers"),
                                                 Localization.GetString("cFrameSimilarAllLayersTooltip"));
            commandProvider.AddToolCommandAction(RoofPlus.Commands.cUpdateSimilar.Execute, "cUpdateSimilar",
                                                 Localization.GetString("cUpdateSimilar"),
                                                 Localization.GetString("cUpdateSimilarTooltip"));
            commandProvider.AddToolCommandAction(RoofPlus.Commands.cUpdateSimilarByHostLink.Execute,
                                                 "cUpdateSimilarByHostLink",
                                                 Localization.GetString("cUpdateSimilarByHostLink"),
                                                 Localization.GetString("cUpdateSimilarByHostLinkTooltip"));
            commandProvider.AddToolCommandAction(RoofPlus.Commands.cDeleteIdentical.Execute, "cDeleteIdentical",
                                                 Localization.GetString("cDeleteIdentical"),
                                                 Localization.GetString("cDeleteIdenticalTooltip"));

            commandProvider.AddSeparator();

            // The provider adds its own isolate commands, so this block is not listed in this
            // method.
            commandProvider.AddIsolateFrameHostCommands();

            commandProvider.AddSeparator();

            commandProvider.AddToolCommandAction(RoofPlus.Commands.cCreateAssemblyFromSimilarHosts.Execute,
                                                 "cCreateAssemblyFromSimilarHosts",
                                                 Localization.GetString("cCreateAssemblyFromSimilarHosts"),
                                                 Localization.GetString("cCreateAssemblyFromSimilarHostsTooltip"));
            commandProvider.AddToolCommandAction(RoofPlus.Commands.cDisasembleIdentical.Execute, "cDisasembleIdentical",
                                                 Localization.GetString("cDisasembleIdentical"),
                                                 Localization.GetString("cDisasembleIdenticalTooltip"));

            assembliesManager.ShowFloatingMenu(UiApp, commandProvider, Localization.GetString("cShowAssemblies"), 400);
        }


        /// <summary>
        /// Picks a 16-pixel pack URI resource from the framing extensions assembly. Wood tools get
        /// one icon and every other tool type gets the second.
        /// </summary>
        private static BitmapImage GetIcon()
        {
            if (GLOBAL_STATE.IsWoodTool())
            {
                return new BitmapImage(new Uri("pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component/Resources/Icons/RoofPlus16.png", UriKind.RelativeOrAbsolute));
            }
            else
            {
                return new BitmapImage(new Uri("pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component/Resources/Icons/RoofPlusM16.png", UriKind.RelativeOrAbsolute));
            }
        }

        /// <summary>
        /// Builds the cut, delete and move floating menu in separated blocks: stud delete/restore,
        /// plate delete/restore, flip studs, stud move/restore, copied elements, beam cuts and
        /// beam-end cuts. The flip block and its separator are added only for the steel tool, so
        /// other tools get one block fewer. The plate entries use GetTooltip; the others read
        /// "&lt;key&gt;Tooltip" directly.
        /// </summary>
        private void ShowModelessCutDeleteMoveElements()
        {
            var assembliesManager = new MainAndCopiesShowManager();

            var commandProvider = new FramingAssembliesCommandProvider { ShowOtherMenus = false };

            commandProvider.AddToolCommandAction(RoofPlus.Commands.Studs.cDeleteStuds.Execute, "cDeleteStuds", Localization.GetString("cDeleteStuds"), Localization.GetString("cDeleteStudsTooltip"));
            commandProvider.AddToolCommandAction(RoofPlus.Commands.Studs.cRestoreDeleteStuds.Execute,
                                                 "cRestoreDeleteStuds",
                                                 Localization.GetString("cRestoreDeleteStuds"),
                                                 Localization.GetString("cRestoreDeleteStudsTooltip"));

            commandProvider.AddSeparator();

            commandProvider.AddToolCommandAction(RoofPlus.Commands.Studs.cDeletePlates.Execute, "cDeletePlates", Localization.GetString("cDeletePlates"), GetTooltip("cDeletePlates"));
            commandProvider.AddToolCommandAction(RoofPlus.Commands.Studs.cRestoreDeletePlates.Execute,
                                                 "cRestoreDeletePlates",
                                                 Localization.GetString("cRestoreDeletePlates"),
                                                 GetTooltip("cRestoreDeletePlates"));

            commandProvider.AddSeparator();

            if (GLOBAL_STATE.IsSteelTool())
            {
                commandProvider.AddToolCommandAction(
                                                     RoofPlus.Commands.Studs.cFlipStuds.Execute,
                                                     "cFlipStuds",
                                                     Localization.GetString("cFlipStuds"),
                                                     Localization.GetString("cFlipStudsTooltip"));
                
                commandProvider.AddSeparator();
            }

            commandProvider.AddToolCommandAction(RoofPlus.Commands.Studs.cMoveStuds.Execute, "cMoveStuds", Localization.GetString("cMoveStuds"), Localization.GetString("cMoveStudsTooltip"));
            commandProvider.AddToolCommandAction(RoofPlus.Commands.Studs.cRestoreMovedStuds.Execute, "cRestoreMovedStuds", Localization.GetString("cRestoreMovedStuds"), Localization.GetString("cRestoreMovedStudsTooltip"));

            commandProvider.AddSeparator();

            commandProvider.AddToolCommandAction(RoofPlus.Commands.cAddCopiedElementToFrame.Execute,
                                                 "cAddCopiedElementToFrame",
                                                 Localization.GetString("cAddCopiedElementToFrame"),
                                                 Localization.GetString("cAddCopiedElementToFrameTooltip"));
            commandProvider.AddToolCommandAction(RoofPlus.Commands.cDeleteCopiedElements.Execute,
                                                 "cDeleteCopiedElements",
                                                 Localization.GetString("cDeleteCopiedElements"),
                                                 Localization.GetString("cDeleteCopiedElementsTooltip"));

            commandProvider.AddSeparator();

            commandProvider.AddToolCommandAction(RoofPlus.Commands.cCutBeams.Execute, "cCutBeams", Localization.GetString("cCutBeams"), Localization.GetString("cCutBeamsTooltip"));
            commandProvider.AddToolCommandAction(RoofPlus.Commands.cCutBeamsWithVoid.Execute, "cCutBeamsWithVoid", Localization.GetString("cCutBeamsWithVoid"), Localization.GetString("cCutBeamsWithVoidTooltip"));
            commandProvider.AddToolCommandAction(RoofPlus.Commands.cUnCutBeams.Execute, "cUnCutBeams", Localization.GetString("cUnCutBeams"), Localization.GetString("cUnCutBeamsTooltip"));

            commandProvider.AddSeparator();

            commandProvider.AddToolCommandAction(RoofPlus.Commands.cCutBeamEnds.Execute, "cCutBeamEnds", Localization.GetString("cCutBeamEnds"), Localization.GetString("cCutBeamEndsTooltip"));
            commandProvider.AddToolCommandAction(RoofPlus.Commands.cCutWithBeamEnds.Execute,
                                                 "cCutWithBeamEnds",
                                                 Localization.GetString("cCutWithBeamEnds"),
                                                 Localization.GetString("cCutWithBeamEndsTooltip"));
            commandProvider.AddToolCommandAction(RoofPlus.Commands.cUnCutBeamEnds.Execute, "cUnCutBeamEnds", Localization.GetString("cUnCutBeamEnds"), Localization.GetString("cUnCutBeamEndsTooltip"));

            assembliesManager.ShowFloatingMenu(UiApp, commandProvider, Localization.GetString("cShowCutDeleteMoveElementsFloatingMenu"), 320);
        }
        /// <summary>
        /// Returns the "&lt;key&gt;Tooltip" string, or falls back to the string for the key itself
        /// when the tooltip is blank or starts with "$". For example, "cDeletePlates" first looks
        /// up "cDeletePlatesTooltip"; if that is whitespace or "$"-prefixed, the "cDeletePlates"
        /// caption is shown instead.
        /// </summary>
        public static string GetTooltip(string localizationKey)
        {
            var tooltip = Localization.GetString(localizationKey + "Tooltip");
            if (string.IsNullOrWhiteSpace(tooltip) || tooltip.StartsWith("$"))
            {
                tooltip = Localization.GetString(localizationKey);
            }
            return tooltip;
        }
        /// <summary>
        /// Builds the additional elements floating menu in three separated blocks: additional and
        /// vertical elements with change and delete, external free frame add/remove, and external
        /// horizontal additional assemblies add/remove. Tooltips are read directly from the
        /// "&lt;key&gt;Tooltip" entries.
        /// </summary>
        private void ShowModelessAddAditionalElements()
        {
            var assembliesManager = new MainAndCopiesShowManager();

            var commandProvider = new FramingAssembliesCommandProvider { ShowOtherMenus = false };

            commandProvider.AddToolCommandAction(RoofPlus.Commands.cAddAditionalElement.Execute, "cAddAditionalElement",
                                                Localization.GetString("cAddAditionalElement"),
                                                Localization.GetString("cAddAditionalElementTooltip"));
            commandProvider.AddToolCommandAction(RoofPlus.Commands.cAddVerAditionalElement.Execute,
                                                "cAddVerAditionalElement", Localization.GetString("cAddVerAditionalElement"),
                                                Localization.GetString("cAddVerAditionalElementTooltip"));
            commandProvider.AddToolCommandAction(cAddVerticalBlock.Execute, "cAddVerticalBlock",
                                                Localization.GetString("cAddVerticalBlock"), Localization.GetString("cAddVerticalBlockTooltip"));
            commandProvider.AddToolCommandAction(RoofPlus.Commands.cAddAditionalSupportStud.Execute,
                                                "cAddAditionalSupportStud", Localization.GetString("cAddAditionalSupportStud"),
                                                Localization.GetString("cAddAditionalSupportStudTooltip"));
            commandProvider.AddToolCommandAction(RoofPlus.Commands.cChageAdditionalElements.Execute,
                                                "cChageAdditionalElements", Localization.GetString("cChageAdditionalElements"),
                                                Localization.GetString("cChageAdditionalElementsTooltip"));
            commandProvider.AddToolCommandAction(RoofPlus.Commands.cDeleteDetails.Execute, "cDeleteDetails",
                                                Localization.GetString("cDeleteDetails"),
                                                Localization.GetString("cDeleteDetailsTooltip"));

            commandProvider.AddSeparator();

            commandProvider.AddToolCommandAction(RoofPlus.Commands.cAddExternalFreeFrameElement.Execute,
                                                "cAddExternalFreeFrameElement",
                                                Localization.GetString("cAddExternalFreeFrameElement"),
                                                Localization.GetString("cAddExternalFreeFrameElementTooltip"));
            commandProvider.AddToolCommandAction(RoofPlus.Commands.cRemoveExternalFreeFrameElement.Execute,
                                                "cRemoveExternalFreeFrameElement",
                                                Localization.GetString("cRemoveExternalFreeFrameElement"),
                                                Localization.GetString("cRemoveExternalFreeFrameElementTooltip"));

            commandProvider.AddSeparator();

            commandProvider.AddToolCommandAction(RoofPlus.Commands.cAddExternalElementsAssHorAdditionalOnSlopedSplitingVertically.Execute,
                                                "cAddExternalElementsAssHorAdditionalOnSlopedSplitingVertically", Localization.GetString("cAddExternalElementsAssHorAdditionalOnSlopedSplitingVertically"), Localization.GetString("cAddExternalElementsAssHorAdditionalOnSlopedSplitingVerticallyTooltip"));
            commandProvider.AddToolCommandAction(RoofPlus.Commands.cAddExternalElementsAssHorAdditional.Execute,
                                                "cAddExternalElementsAssHorAdditional",
                                                Localization.GetString("cAddExternalElementsAssHorAdditional"),
                                                Localization.GetString("cAddExternalElementsAssHorAdditionalTooltip"));

            commandProvider.AddToolCommandAction(RoofPlus.Commands.cRemoveExternalElementsAssHorAdditional.Execute,
                                                "cRemoveExternalElementsAssHorAdditional",
                                                Localization.GetString("cRemoveExternalElementsAssHorAdditional"),
                                                Localization.GetString("cRemoveExternalElementsAssHorAdditionalTooltip"));

            assembliesManager.ShowFloatingMenu(UiApp, commandProvider, Localization.GetString("cShowAdditionalElementsFloatingMenu"), 450);
        }

        /// <summary>
        /// SIP tools get the layout from ShowSipModelessSelectElements. Other tools get frame-scope
        /// and all-selection commands, then frame modules, then the shared part selection block.
        /// Captions use short keys such as "cElementsByFilter", while actions keep the command keys
        /// such as "cSelectElementsByFilter".
        /// </summary>
        private void ShowModelessSelectElements()
        {
            if (CreateMenu.IsSip)
            {
                ShowSipModelessSelectElements();
            }
            else
            {
                var assembliesManager = new MainAndCopiesShowManager();

                var commandProvider = new FramingAssembliesCommandProvider { ShowOtherMenus = false };

                commandProvider.AddToolCommandAction(RoofPlus.Commands.cSelectElementsByFilter.Execute,
                                                     "cSelectElementsByFilter", Localization.GetString("cElementsByFilter"),
                                                     Localization.GetString("cSelectElementsByFilterTooltip"));
                commandProvider.AddToolCommandAction(RoofPlus.Commands.cSelectElementsInFrame.Execute,
                                                     "cSelectElementsInFrame", Localization.GetString("cElementsInFrame"),
                                                     Localization.GetString("cSelectElementsInFrameTooltip"));
                commandProvider.AddToolCommandAction(RoofPlus.Commands.cSelectElementsInAllFrames.Execute,
                                                     "cSelectElementsInAllFrames", Localization.GetString("cElementsInAllFrames"),
                                                     Localization.GetString("cSelectElementsInAllFramesTooltip"));
                commandProvider.AddToolCommandAction(RoofPlus.Commands.cSelectElementsInFramesByLevel.Execute,
                                                     "cSelectElementsInFramesByLevel",
                                                     Localization.GetString("cElementsInFramesByLevel"),
                                                     Localization.GetString("cSelectElementsInFramesByLevelTooltip"));
                commandProvider.AddToolCommandAction(RoofPlus.Commands.cSelectAll.Execute, "cSelectAll", Localization.GetString("cAll"),
                                                     Localization.GetString("cSelectAllTooltip"));
                commandProvider.AddToolCommandAction(RoofPlus.Commands.cSelectAllElementsInAllFrames.Execute,
                                                     "cSelectAllElementsInAllFrames",
                                                     Localization.GetString("cAllElementsInAllFrames"),
                                                     Localization.GetString("cSelectAllElementsInAllFramesTooltip"));

                commandProvider.AddSeparator();

                commandProvider.AddToolCommandAction(RoofPlus.Commands.cSelectFrameModules.Execute, "cSelectFrameModules",
                                                     Localization.GetString("cFrameModules"),
                                                     Localization.GetString("cSelectFrameModulesTooltip"));

                commandProvider.AddSeparator();

                AddSelectPartsCommands(commandProvider);

                // The title key includes a trailing colon, "cShowSelect:", and this menu has no
                // component name prefix, unlike the SIP variant.
                assembliesManager.ShowFloatingMenu(UiApp, commandProvider, Localization.GetString("cShowSelect:"), 305);
            }
        }
        
        /// <summary>
        /// SIP ordering puts the filter first, then the shared part selection block,
        /// assembly-by-layer selection, frame-scope selection, whole-project selection and frame
        /// modules, each block separated. The title is prefixed with the component display name.
        /// </summary>
        private void ShowSipModelessSelectElements()
        {
            var assembliesManager = new MainAndCopiesShowManager();
            
            var commandProvider = new FramingAssembliesCommandProvider { ShowOtherMenus = false };

            commandProvider.AddToolCommandAction(
                                                 RoofPlus.Commands.cSelectElementsByFilter.Execute,
                                                 "cSelectElementsByFilter", Localization.GetString("cElementsByFilter"),
                                                 Localization.GetString("cSelectElementsByFilterTooltip"));

            commandProvider.AddSeparator();

            AddSelectPartsCommands(commandProvider);

            commandProvider.AddSeparator();

            commandProvider.AddToolCommandAction(cSelectAssembliesByLayer.Execute, "cSelectAssembliesByLayer",
                                                 Localization.GetString("cAssembliesByLayer"),GetTooltip("cSelectAssembliesByLayer"));
            commandProvider.AddToolCommandAction(cSelectAssembliesByLayerForSplittedRoof.Execute,
                                                 "cSelectAssembliesByLayerForSplittedRoof",
                                                 Localization.GetString("cAssembliesByLayerForSplittedRoof"),GetTooltip("cSelectAssembliesByLayerForSplittedRoof"));

            commandProvider.AddSeparator();

            commandProvider.AddToolCommandAction(RoofPlus.Commands.cSelectElementsInFrame.Execute, "cSelectElementsInFrame", Localization.GetString("cElementsInFrame"), Localization.GetString("cSelectElementsInFrameTooltip"));
            commandProvider.AddToolCommandAction(RoofPlus.Commands.cSelectElementsInAllFrames.Execute, "cSelectElementsInAllFrames", Localization.GetString("cElementsInAllFrames"), Localization.GetString("cSelectElementsInAllFramesTooltip"));
            commandProvider.AddToolCommandAction(RoofPlus.Commands.cSelectElementsInFramesByLevel.Execute, "cSelectElementsInFramesByLevel", Localization.GetString("cElementsInFramesByLevel"),Localization.GetString("cSelectElementsInFramesByLevelTooltip"));
            commandProvider.AddSeparator();
            commandProvider.AddToolCommandAction(RoofPlus.Commands.cSelectAll.Execute, "cSelectAll", Localization.GetString("cAll"), Localization.GetString("cSelectAllTooltip"));
            commandProvider.AddToolCommandAction(RoofPlus.Commands.cSelectAllElementsInAllFrames.Execute, "cSelectAllElementsInAllFrames", Localization.GetString("cAllElementsInAllFrames"),
                                                 Localization.GetString("cSelectAllElementsInAllFramesTooltip"));

            commandProvider.AddSeparator();
            
            commandProvider.AddToolCommandAction(RoofPlus.Commands.cSelectFrameModules.Execute, "cSelectFrameModules", Localization.GetString("cFrameModules"), GetTooltip("cSelectFrameModules"));

            assembliesManager.ShowFloatingMenu(UiApp, commandProvider, AppDomainUtils.ConfigAppDomain.GetComponentDisplayName() + ". " + Localization.GetString("cShowSelect:"), 305);
        }

        /// <summary>
        /// Builds the part assembly floating menu in four blocks: create, part selection,
        /// assembly-by-layer selection, and disassemble/update. cCreatePartAssembly and
        /// cSelectAssembliesByLayerForSplittedRoof use the caption key as their tooltip too.
        /// </summary>
        private void ShowModelessPartAssemblies()
        {
            var assembliesManager = new MainAndCopiesShowManager();

            var commandProvider = new FramingAssembliesCommandProvider { ShowOtherMenus = false };

            commandProvider.AddToolCommandAction(cCreatePartAssembly.Execute, "cCreatePartAssembly", Localization.GetString("cCreatePartAssembly"),Localization.GetString("cCreatePartAssembly"));
            
            commandProvider.AddSeparator();

            AddSelectPartsCommands(commandProvider);

            commandProvider.AddSeparator();

            commandProvider.AddToolCommandAction(cSelectAssembliesByLayer.Execute, "cSelectAssembliesByLayer",
                                                 Localization.GetString("cSelectAssembliesByLayer"),
                                                 Localization.GetString("cSelectAssembliesByLayerTooltip"));
            commandProvider.AddToolCommandAction(cSelectAssembliesByLayerForSplittedRoof.Execute,
                                                 "cSelectAssembliesByLayerForSplittedRoof",
                                                 Localization.GetString("cSelectAssembliesByLayerForSplittedRoof"),Localization.GetString("cSelectAssembliesByLayerForSplittedRoof"));
            
            commandProvider.AddSeparator();

            commandProvider.AddToolCommandAction(RoofPlus.Commands.cDisassembleAssembly.Execute, "cDisassembleAssembly", Localization.GetString("cDisassembleAssembly"), Localization.GetString("cDisassembleAssemblyTooltip"));

            commandProvider.AddToolCommandAction(cUpdatePartAssembly.Execute, "cUpdatePartAssembly", Localization.GetString("cUpdatePartAssembly"), Localization.GetString("cUpdatePartAssemblyTooltip"));

            assembliesManager.ShowFloatingMenu(UiApp, commandProvider, Localization.GetString("cShowPartAssemblyFloatingMenu"), 400);
        }

        /// <summary>
        /// Static helper shared by the standard select, SIP select and part assembly menus, so part
        /// selection shows the same four commands in the same order everywhere. It adds no
        /// separators; callers place those around it.
        /// </summary>
        private static void AddSelectPartsCommands(FramingAssembliesCommandProvider commandProvider)
        {
            commandProvider.AddToolCommandAction(RoofPlus.Commands.Select.cSelectPartsByLayer.Execute,
                                                 "cSelectPartsByLayer", Localization.GetString("cPartsByLayer"),
                                                 Localization.GetString("cSelectPartsByLayerTooltip"));
            // The tooltip key here is the command key itself, without the "Tooltip" suffix the
            // other three entries use.
            commandProvider.AddToolCommandAction(RoofPlus.Commands.Select.cSelectPartsByLayerForSplittedRoof.Execute,
                                                 "cSelectPartsByLayerForSplittedRoof", Localization.GetString("cPartsByLayerForSplittedRoof"), Localization.GetString("cSelectPartsByLayerForSplittedRoof"));
            commandProvider.AddToolCommandAction(RoofPlus.Commands.Select.cSelectPartsByLayerInLevel.Execute,
                                                 "cSelectPartsByLayerInLevel", Localization.GetString("cPartsByLayerInLevel"),
                                                 Localization.GetString("cSelectPartsByLayerInLevelTooltip"));
            commandProvider.AddToolCommandAction(RoofPlus.Commands.Select.cSelectPartsByLayerInProject.Execute,
                                                 "cSelectPartsByLayerInProject", Localization.GetString("cPartsByLayerInProject"),
                                                 Localization.GetString("cSelectPartsByLayerInProjectTooltip"));
        }
    }
}
