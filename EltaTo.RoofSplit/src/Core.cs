/*
 * Runs one named ribbon command of the roof panel layout tool and turns its outcome into a single
 * undo step or no change at all. The caller sets uiApp, TransactionName and action and calls
 * Start; StartProtected then fixes the culture and language, sets up the app domain configuration,
 * opens a transaction group with one transaction, and publishes that transaction through
 * GlobalTransaction. A switch on action calls a private wrapper, which usually builds a
 * RoofSplitManager and maps its bool onto a Revit Result. Succeeded commits and assimilates the
 * group; any other result, or an exception, rolls everything back, and the progress display and
 * survey run last.
 */
using Autodesk.Revit.UI;
using EltaTo.ElementUtils;
using System;
using EltaTo.Licensing;
using EltaTo.Revit.Extentions.Utilities;
using Autodesk.Revit.DB;
using EltaTo.Survey.BusinessLogic;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Utilities.Extensions;
using Ac.Mui;

namespace EltaTo.RoofSplit
{
    /// <summary>
    /// Runs one ribbon command, named by action, inside a single transaction group, so the whole
    /// command becomes one undo step or nothing.
    /// </summary>
    class Core
    {
        /// <summary>
        /// Outcome of the last StartProtected run, read by the caller after Start returns; it also
        /// decides between commit and rollback, and it stays Failed when the run stops at the
        /// global error check.
        /// </summary>
        public Result Result;
        /// <summary>
        /// Must be set before Start: the active document comes from it, and every manager,
        /// container and static helper below is given it.
        /// </summary>
        public UIApplication uiApp;
        /// <summary>
        /// Passed with action to InitAndStartTransaction when the group is opened; on success the
        /// group is renamed from the localized action, so this name is not the final undo label.
        /// </summary>
        public string TransactionName;
        /// <summary>
        /// Set from the active document only after the global error check, so it is null until
        /// StartProtected gets that far.
        /// </summary>
        private Document _doc;
        private UIDocument _uidoc;
        public string message;
        public ElementSet elements;
        /// <summary>
        /// Selects the switch case and is also the resource key looked up for the undo name, so one
        /// string drives both dispatch and labelling.
        /// </summary>
        public string action;
        public string actionParam;
        /// <summary>
        /// Filled by reference when the transaction is started and replaced after the
        /// cRoofToPanelsSplit path; the catch block checks its status before rolling back.
        /// </summary>
        private Transaction _transaction;
        /// <summary>
        /// Filled by reference together with _transaction; rolling it back undoes every transaction
        /// committed inside it during the command.
        /// </summary>
        private TransactionGroup _transactionGroup;
        string _libraryPath;
        /// <summary>
        /// Each manager wrapper maps the manager's bool result onto a Revit Result. False becomes
        /// Failed, which rolls the whole group back in StartProtected.
        /// </summary>
        private Autodesk.Revit.UI.Result AllignSplits(EltaTo.SplitExtentions.Enums.AllignType allignType, EltaTo.SplitExtentions.Models.LayoutSplitOptions splitOptions)
        {
            var result = Autodesk.Revit.UI.Result.Failed;

            // A fresh manager is built from uiApp on every call, so no manager state carries from
            // one command to the next.
            var manager = new SplitManager.RoofSplitManager(uiApp);

            if (manager.AllignSplits(allignType, splitOptions))
            {
                result = Autodesk.Revit.UI.Result.Succeeded;
            }

            return result;
        }
        private Autodesk.Revit.UI.Result CollectRoofInfoByFace()
        {
            return Autodesk.Revit.UI.Result.Succeeded;
        }
        /// <summary>
        /// creationType picks what is created: Both, SidePanels or RoofPanels, one per create
        /// action; unlike the split commands, no designer line styles are made first.
        /// </summary>
        private Autodesk.Revit.UI.Result CreateRoofFromPanel(EltaTo.SplitExtentions.Enums.CreateForType creationType)
        {
            var result = Autodesk.Revit.UI.Result.Failed;

            var manager = new SplitManager.RoofSplitManager(uiApp);

            if (manager.CreateRoofFromPanel(creationType))
            {
                result = Autodesk.Revit.UI.Result.Succeeded;
            }

            return result;
        }
        /// <summary>
        /// StartProtected runs only when the roof panel layout licence check passes.
        /// </summary>
        public void Start()
        {
            LicencingValidation.StartIfValid(StartProtected, Licenses.CheckForRoofPanelLayoutLicense);
        }
        public void StartProtected()
        {
            // The culture is reset before the language is chosen, and the English decimal format
            // is forced after that. This keeps number parsing and formatting independent of the
            // user's regional settings.
            Ac.Mui.Utils.Culture.ResetCurrentCultureToOriginal();
            Ac.Mui.Localization.Language = ConfigAppDomain.GetDesiredLanguage("en");
            Ac.Mui.Utils.Culture.SetEnglishDecimalNumberFormat();

            // Needs the language chosen just above; the help address comes from cEHelp.GetHelpURL,
            // so it follows the component's EHelpUrl parameter when that is set.
            ConfigAppDomain.InitAppDomain(Ac.Mui.Localization.Language, Properties.Resources.ApplicationData_ProductVELNONIX, Properties.Resources.ApplicationData_SubProductVELNONIX, Commands.cEHelp.GetHelpURL(), CurrentComponent.Component.DisplayName);
            // The name stored here is read back by GetComponentName as the title of the error
            // message box in the catch block.
            ConfigAppDomain.SetComponentName(CurrentComponent.Component.DisplayName);
            // Failed is the default, so an early return, or an action not listed below, ends with
            // nothing committed.
            Result = Result.Failed;

            // Stops before touching the document or opening any transaction when earlier global
            // errors were recorded.
            if (EltaTo.Revit.Extentions.Utilities.GlobalErrorHandler.HaveGlobalErrors())
            {
                return;
            }

            // Needs an open active document. These lines run before the try, so an exception here
            // does not reach the catch below, and no transaction has been opened yet.
            _doc = this.uiApp.ActiveUIDocument.Document;
            _uidoc = this.uiApp.ActiveUIDocument;

            // The ?. hands null to GetInstalledLibraryLocation when there is no installed
            // component, leaving that helper to decide the path in that case.
            ConfigAppDomain.SetComponentLibaryPath(EltaTo.Revit.Extentions.Utilities.LibraryUtilities.GetInstalledLibraryLocation(CurrentComponent.InstalledComponent?.LibraryLocation));

            // Opens the transaction group and its transaction. The transaction is then published
            // globally so that element-insertion helpers write into the same transaction.
            EltaTo.Revit.FramingExtensions4D.Classes.StartUp.FramingStartupUtils.InitAndStartTransaction(_uidoc, ref _transactionGroup, ref _transaction, TransactionName, action, CurrentComponent.Component.DisplayName);
            EltaTo.Revit.Extentions.InsertElements.GlobalTransaction.Transaction = _transaction;
            // The try begins only after the group and transaction are open, so the catch below can
            // query their status and roll them back.
            try
            {

                // Settings commands return Cancelled, so any changes they make are rolled back and
                // no undo entry is left.
                switch (action)
                {
                    case "cFloatingMenu":
                        // ShowFloatingMenu returns Succeeded after showing the menu, or Cancelled
                        // when the menu is already open.
                        Result = ShowFloatingMenu();
                        break;
                    case "cSplitRoofSettings":
                        Result = SplitRoofSettings();
                        break;
                    case "cSplitPanelSettings":
                        Result = OpenSplitPanelSettings();
                        break;
                    case "cSplitRoof":
                        {
                            // Every split, join, modify and align command ensures the designer
                            // line styles exist before laying out curves. Delete, create and erase
                            // commands skip this.
                            EltaTo.RoofSplit.SplitManager.RoofSplitManager.CreateLineStylesForDesigner(_doc);
                            // A new LayoutSplitOptions is built from the two GLOBAL_SETTINGS flags
                            // at the moment the command runs, so a change to those settings
                            // applies to the next command without a restart.
                            Result = SplitRoof(EltaTo.SplitExtentions.Enums.SplitType.RoofToRoof, new EltaTo.SplitExtentions.Models.LayoutSplitOptions(EltaTo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.ALLOW_CENTER_FOR_FREE_BOTH, EltaTo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.ALLOW_DGLR_BIGGER_THEN_STUD_SPACING));
                            break;
                        }
                    case "cSplitRoofBySegments":
                        {
                            EltaTo.RoofSplit.SplitManager.RoofSplitManager.CreateLineStylesForDesigner(_doc);
                            // Same wrapper as cSplitRoof; only the split type differs,
                            // RoofSegments instead of RoofToRoof.
                            Result = SplitRoof(EltaTo.SplitExtentions.Enums.SplitType.RoofSegments, new EltaTo.SplitExtentions.Models.LayoutSplitOptions(EltaTo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.ALLOW_CENTER_FOR_FREE_BOTH, EltaTo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.ALLOW_DGLR_BIGGER_THEN_STUD_SPACING));
                            break;
                        }
                    case "cSplitRoofSide":
                        {
                            EltaTo.RoofSplit.SplitManager.RoofSplitManager.CreateLineStylesForDesigner(_doc);
                            // Face-based splits report Cancelled rather than Failed when the
                            // manager returns false; either way the group is rolled back.
                            Result = SplitRoofByFace(EltaTo.SplitExtentions.Enums.SplitType.RoofToRoof, new EltaTo.SplitExtentions.Models.LayoutSplitOptions(EltaTo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.ALLOW_CENTER_FOR_FREE_BOTH, EltaTo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.ALLOW_DGLR_BIGGER_THEN_STUD_SPACING));
                            break;
                        }
                    case "cSplitRoofFaceBySegments":
                        {
                            EltaTo.RoofSplit.SplitManager.RoofSplitManager.CreateLineStylesForDesigner(_doc);
                            // Face-based counterpart of cSplitRoofBySegments, using the
                            // RoofSegments split type.
                            Result = SplitRoofByFace(EltaTo.SplitExtentions.Enums.SplitType.RoofSegments, new EltaTo.SplitExtentions.Models.LayoutSplitOptions(EltaTo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.ALLOW_CENTER_FOR_FREE_BOTH, EltaTo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.ALLOW_DGLR_BIGGER_THEN_STUD_SPACING));
                            break;
                        }
                    case "cSplitPanelByMiddle":
                        EltaTo.RoofSplit.SplitManager.RoofSplitManager.CreateLineStylesForDesigner(_doc);
                        // The six panel split actions differ only in the SplitBy value;
                        // cSplitPanelToPanels maps to ByCountAndOffsets.
                        Result = SplitPanelToPanels(EltaTo.SplitExtentions.Enums.SplitBy.Middle, new EltaTo.SplitExtentions.Models.LayoutSplitOptions(EltaTo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.ALLOW_CENTER_FOR_FREE_BOTH, EltaTo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.ALLOW_DGLR_BIGGER_THEN_STUD_SPACING));
                        break;
                    case "cSplitPanelFromBothEnds":
                        EltaTo.RoofSplit.SplitManager.RoofSplitManager.CreateLineStylesForDesigner(_doc);
                        Result = SplitPanelToPanels(EltaTo.SplitExtentions.Enums.SplitBy.FromBothEnds, new EltaTo.SplitExtentions.Models.LayoutSplitOptions(EltaTo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.ALLOW_CENTER_FOR_FREE_BOTH, EltaTo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.ALLOW_DGLR_BIGGER_THEN_STUD_SPACING));
                        break;
                    case "cSplitPanelByMaximalSpacing":
                        EltaTo.RoofSplit.SplitManager.RoofSplitManager.CreateLineStylesForDesigner(_doc);
                        Result = SplitPanelToPanels(EltaTo.SplitExtentions.Enums.SplitBy.ByMaximalSpacingWhenNecessary, new EltaTo.SplitExtentions.Models.LayoutSplitOptions(EltaTo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.ALLOW_CENTER_FOR_FREE_BOTH, EltaTo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.ALLOW_DGLR_BIGGER_THEN_STUD_SPACING));
                        break;
                    case "cSplitPanelByArrayFromMiddle":
                        EltaTo.RoofSplit.SplitManager.RoofSplitManager.CreateLineStylesForDesigner(_doc);
                        Result = SplitPanelToPanels(EltaTo.SplitExtentions.Enums.SplitBy.ByArrayFromMiddle, new EltaTo.SplitExtentions.Models.LayoutSplitOptions(EltaTo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.ALLOW_CENTER_FOR_FREE_BOTH, EltaTo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.ALLOW_DGLR_BIGGER_THEN_STUD_SPACING));
                        break;
                    case "cSplitPanelByMiddleAndArray":
                        EltaTo.RoofSplit.SplitManager.RoofSplitManager.CreateLineStylesForDesigner(_doc);
                        Result = SplitPanelToPanels(EltaTo.SplitExtentions.Enums.SplitBy.ByMiddleAndArray, new EltaTo.SplitExtentions.Models.LayoutSplitOptions(EltaTo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.ALLOW_CENTER_FOR_FREE_BOTH, EltaTo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.ALLOW_DGLR_BIGGER_THEN_STUD_SPACING));
                        break;
                    case "cSplitPanelToPanels":
                        EltaTo.RoofSplit.SplitManager.RoofSplitManager.CreateLineStylesForDesigner(_doc);
                        Result = SplitPanelToPanels(EltaTo.SplitExtentions.Enums.SplitBy.ByCountAndOffsets, new EltaTo.SplitExtentions.Models.LayoutSplitOptions(EltaTo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.ALLOW_CENTER_FOR_FREE_BOTH, EltaTo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.ALLOW_DGLR_BIGGER_THEN_STUD_SPACING));
                        break;
                    case "cSplitPanelByFirstToSecond":
                        EltaTo.RoofSplit.SplitManager.RoofSplitManager.CreateLineStylesForDesigner(_doc);
                        // Options are always passed here, so the null default of
                        // SplitPanelBySelected is not used by this switch.
                        Result = SplitPanelBySelected(new EltaTo.SplitExtentions.Models.LayoutSplitOptions(EltaTo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.ALLOW_CENTER_FOR_FREE_BOTH, EltaTo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.ALLOW_DGLR_BIGGER_THEN_STUD_SPACING));
                        break;
                    case "cJoinPanels":
                        EltaTo.RoofSplit.SplitManager.RoofSplitManager.CreateLineStylesForDesigner(_doc);
                        // Joining takes no split options; only the line styles are prepared.
                        Result = JoinPanels();
                        break;
                    case "cModifyRoofSidePanelsLayout":
                        EltaTo.RoofSplit.SplitManager.RoofSplitManager.CreateLineStylesForDesigner(_doc);
                        // Takes no options; the manager reads what it needs itself.
                        Result = ModifyRoofSidePanelsLayout();
                        break;

                    case "cAllignOneByOne":
                        EltaTo.RoofSplit.SplitManager.RoofSplitManager.CreateLineStylesForDesigner(_doc);
                        // The three align actions map to OneByOne, SplitsByOne and SplitsByTwo,
                        // all with the same options.
                        Result = AllignSplits(EltaTo.SplitExtentions.Enums.AllignType.OneByOne, new EltaTo.SplitExtentions.Models.LayoutSplitOptions(EltaTo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.ALLOW_CENTER_FOR_FREE_BOTH, EltaTo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.ALLOW_DGLR_BIGGER_THEN_STUD_SPACING));
                        break;
                    case "cAllignSplitByOne":
                        EltaTo.RoofSplit.SplitManager.RoofSplitManager.CreateLineStylesForDesigner(_doc);
                        Result = AllignSplits(EltaTo.SplitExtentions.Enums.AllignType.SplitsByOne, new EltaTo.SplitExtentions.Models.LayoutSplitOptions(EltaTo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.ALLOW_CENTER_FOR_FREE_BOTH, EltaTo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.ALLOW_DGLR_BIGGER_THEN_STUD_SPACING));
                        break;
                    case "cAllignSplitsByTwo":
                        EltaTo.RoofSplit.SplitManager.RoofSplitManager.CreateLineStylesForDesigner(_doc);
                        Result = AllignSplits(EltaTo.SplitExtentions.Enums.AllignType.SplitsByTwo, new EltaTo.SplitExtentions.Models.LayoutSplitOptions(EltaTo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.ALLOW_CENTER_FOR_FREE_BOTH, EltaTo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.ALLOW_DGLR_BIGGER_THEN_STUD_SPACING));
                        break;
                    case "cDeleteLayoutFromSide":
                        // Delete actions go straight to the manager, without line styles and
                        // without options.
                        Result = DeleteLayoutFromSide();
                        break;
                    case "cDeleteLayoutFromRoof":
                        Result = DeleteLayoutFromRoof();
                        break;
                    case "cCreateRoofFromPanel":
                        // cCreateRoofFromPanel creates both kinds; the next two actions restrict
                        // creation to side panels or roof panels.
                        Result = CreateRoofFromPanel(EltaTo.SplitExtentions.Enums.CreateForType.Both);
                        break;
                    case "cCreateAllSidePanels":
                        Result = CreateRoofFromPanel(EltaTo.SplitExtentions.Enums.CreateForType.SidePanels);
                        break;
                    case "cCreateAllRoofPanels":
                        Result = CreateRoofFromPanel(EltaTo.SplitExtentions.Enums.CreateForType.RoofPanels);
                        break;

                    case "cDeleteAllSidePanels":
                        // DeleteRoof hands back the static helper's Result unchanged, so that
                        // helper alone decides between commit and rollback.
                        Result = DeleteRoof(EltaTo.SplitExtentions.Enums.CreateForType.SidePanels);
                        break;
                    case "cDeleteAllRoofPanels":
                        Result = DeleteRoof(EltaTo.SplitExtentions.Enums.CreateForType.RoofPanels);
                        break;
                    case "cInsertHipValley":
                        // Needs a roof face pick; its result rules are described on
                        // InsertHipValley.
                        Result = InsertHipValley();
                        break;
                    case "cEraseSchema":
                        // Any exception inside EraseSchema becomes Cancelled, which rolls the
                        // group back.
                        Result = EraseSchema();
                        break;
                    case "cRoofToPanelsSplit":
                        {

                            // This path shares the open transaction and group with the splitter
                            // through a DocumentContainer.
                            var documentContainer = new EltaTo.ElementExtentions.DocumentContainer(uiApp);
                            // The container receives the very objects opened above, so the
                            // splitter works inside this command's undo step.
                            documentContainer.TransactionGroup = _transactionGroup;
                            documentContainer.Transaction = _transaction;

                            // Returns a Revit Result directly, with no bool mapping;
                            // LayerType.Zalteza is handed to the splitter as it stands.
                            Result = EltaTo.SplitExtentions.Utilities.RoofToPanelsSplit.Split(documentContainer, EltaTo.ElementUtils.LayerType.Zalteza);

                            // The splitter may replace the transaction or group, so both are read
                            // back. The commit or rollback below must act on the current objects.
                            _transaction = documentContainer.Transaction;
                            _transactionGroup = documentContainer.TransactionGroup;
                            // Republished so that the commit or rollback below, which goes through
                            // GlobalTransaction, reaches the transaction now in use.
                            EltaTo.Revit.Extentions.InsertElements.GlobalTransaction.Transaction = _transaction;

                            break;
                        }

                }
                // On success, the undo entry is named after the localized action before the group
                // is merged into one step. Commit errors are swallowed so that Assimilate still
                // runs.
                if (Result == Autodesk.Revit.UI.Result.Succeeded)
                {
                    // Localization.GetString is called here with only the action key, unlike the
                    // call with a fallback text in InsertHipValley.
                    _transactionGroup.SetName(Localization.GetString(action));
                    // The inner transaction is closed before Assimilate merges the group into one
                    // undo entry.
                    try { EltaTo.Revit.Extentions.InsertElements.GlobalTransaction.Transaction.Commit(); } catch { }
                    _transactionGroup.Assimilate();
                }
                else
                {
                    // Any result other than Succeeded, including Cancelled, discards all changes
                    // made by the command.
                    try { EltaTo.Revit.Extentions.InsertElements.GlobalTransaction.Transaction.RollBack(); } catch { }
                    // Rolling back the group also undoes transactions that helpers already
                    // committed inside it.
                    _transactionGroup.RollBack();
                }
            }
            catch (Exception e)
            {
                // Rolls back only a transaction that is still open. RollBack on a committed or
                // ended transaction would throw inside this handler.
                if (_transaction.GetStatus() == Autodesk.Revit.DB.TransactionStatus.Started)
                {
                    _transaction.RollBack();
                }
                if (_transactionGroup.GetStatus() == Autodesk.Revit.DB.TransactionStatus.Started)
                {
                    _transactionGroup.RollBack();
                }
                // Shows the full exception text, not just its message, so the user sees the type
                // and stack trace as well.
                System.Windows.Forms.MessageBox.Show(e.ToString(), ConfigAppDomain.GetComponentName(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            // Runs whether the command succeeded, failed or threw.
            EltaTo.Revit.Extentions.Utilities.ProgressUtilities.Hide();
            // Runs after the progress display is hidden, on every path that reaches the end,
            // including the catch path.
            SurveyHelper.InitializeSurvey();
        }

        /// <summary>
        /// Failed unless the manager reports true; the line styles are not prepared for this
        /// command.
        /// </summary>
        private Autodesk.Revit.UI.Result DeleteLayoutFromRoof()
        {
            var result = Autodesk.Revit.UI.Result.Failed;
            var manager = new SplitManager.RoofSplitManager(uiApp);
            if (manager.DeleteLayoutFromRoof())
            {
                result = Autodesk.Revit.UI.Result.Succeeded;
            }
            return result;
        }
        private Autodesk.Revit.UI.Result DeleteLayoutFromSide()
        {
            var result = Autodesk.Revit.UI.Result.Failed;
            var manager = new SplitManager.RoofSplitManager(uiApp);
            if (manager.DeleteLayoutFromSide())
            {
                result = Autodesk.Revit.UI.Result.Succeeded;
            }
            return result;
        }
        private Autodesk.Revit.UI.Result DeleteRoof(EltaTo.SplitExtentions.Enums.CreateForType deleteType)
        {
            // Hands over uiApp instead of a manager instance; deleteType is SidePanels or
            // RoofPanels from the switch.
            return SplitManager.RoofSplitManagerUtils.DeleteRoof(this.uiApp, deleteType);
        }
        /// <summary>
        /// Any exception is reported as Cancelled and the group is rolled back.
        /// </summary>
        private Autodesk.Revit.UI.Result EraseSchema()
        {
            try
            {
                var schemaManager = new EltaTo.Revit.Extentions.Common.MySchemaManager();
                // Works on _doc, the active document set in StartProtected.
                schemaManager.ManageSchemas(_doc);

                return Autodesk.Revit.UI.Result.Succeeded;
            }
            catch
            {
            }
            // Reached only through the empty catch, so any failure inside ManageSchemas discards
            // its changes.
            return Autodesk.Revit.UI.Result.Cancelled;
        }

        /// <summary>
        /// Asks the user to pick one roof face and analyzes it for beam types. Only elements in the
        /// Roofs category with a resolved face are processed.
        /// </summary>
        private Autodesk.Revit.UI.Result InsertHipValley()
        {
            try
            {
                // The host schema is created before the pick, so it is built even when the user
                // selects nothing.
                var hostSchema = EltaTo.SplitExtentions.Persistance.Schemas.HostInfoPersistanceSchema.CreateRoofSplitHostDataSchema();
                var documentContainer = new EltaTo.ElementExtentions.DocumentContainer(uiApp);
                // The filter is built over all documents in the container with LayerType.Revit,
                // and the same document list is used to resolve the picked reference.
                EltaTo.ElementUtils.RoofFaceSelectionFilter hostSelectionFilter = new ElementUtils.RoofFaceSelectionFilter(documentContainer.AllDocuments, EltaTo.ElementUtils.LayerType.Revit);
                // The user cancelling the pick, or a non-roof selection, still ends in Succeeded.
                // An exception anywhere ends in Cancelled, which rolls everything back.
                var roofRef = EltaTo.ElementUtils.SelectionUtils.PromptUserToSelectAndGetReference(documentContainer.UiApp, Autodesk.Revit.UI.Selection.ObjectType.Face, hostSelectionFilter, Localization.GetString("messageSelectRoofFace", "Select roof face"));
                if (roofRef != null)
                {
                    // rVt and rLt are in-out arguments, starting as null and LayerType.Revit; the
                    // helper may replace them with the face's transform and layer.
                    Transform rVt = null;
                    EltaTo.ElementUtils.LayerType rLt = LayerType.Revit;
                    Autodesk.Revit.DB.HostObject roof = null;
                    var rFace = EltaTo.ElementUtils.RoofUtilities.GetFaceAndRoofByReference(documentContainer.AllDocuments, roofRef, ref rVt, out roof, ref rLt);

                    // Compares the category id numerically with OST_Roofs. IntOrLong covers
                    // element ids stored as either int or long.
                    if (roof != null && roof.Category != null && roof.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Roofs && rFace != null)
                    {
                        // Bundles the face, its reference, the roof and the transform rVt so the
                        // model builder gets them as one object.
                        var faceInfo = new EltaTo.GeometryAnalyzer.Models.FaceInfo(rFace, roofRef, roof, rVt);
                        // The roof is handed over as RoofBase. A roof that is not a RoofBase
                        // arrives as null.
                        var hostInfoModel = EltaTo.SplitExtentions.Utilities.RoofToPanelsSplit.CreateRoofHostSplitModel(documentContainer, roof as RoofBase, faceInfo, hostSchema, EltaTo.SplitExtentions.Persistance.Schemas.LayoutCurvePersistanceSchema.CreatePanelingLayoutCurveDataSchema());
                        if (hostInfoModel != null)
                        {
                            // Analysis runs on the model's HostModel only when a model was built;
                            // a null model still leads to Succeeded.
                            var roofAnalyzer = new EltaTo.GeometryAnalyzer.Analyzers.RoofAnalyzer(hostInfoModel.HostModel);
                            roofAnalyzer.AnalyzeSelectedFaceForBeamTypes();
                        }
                    }
                }

                return Autodesk.Revit.UI.Result.Succeeded;
            }
            catch
            {
            }
            return Autodesk.Revit.UI.Result.Cancelled;
        }
        private Autodesk.Revit.UI.Result JoinPanels()
        {
            var result = Autodesk.Revit.UI.Result.Failed;

            var manager = new SplitManager.RoofSplitManager(uiApp);
            if (manager.JoinPanels())
            {
                result = Autodesk.Revit.UI.Result.Succeeded;
            }
            return result;

        }
        private Autodesk.Revit.UI.Result ModifyRoofPanel()
        {
            return Autodesk.Revit.UI.Result.Failed;
        }
        private Autodesk.Revit.UI.Result ModifyRoofSidePanelsLayout()
        {

            var result = Autodesk.Revit.UI.Result.Failed;

            // Same mapping as the other wrappers: false or no change ends in Failed and a
            // rollback.
            var manager = new SplitManager.RoofSplitManager(uiApp);

            if (manager.ModifyRoofSidePanelsLayout())
            {
                result = Autodesk.Revit.UI.Result.Succeeded;
            }
            return result;
        }


        /// <summary>
        /// Only one floating menu is allowed. If it is already open it is brought to the front and
        /// the command cancels, so no empty undo step is created.
        /// </summary>
        private Autodesk.Revit.UI.Result ShowFloatingMenu()
        {
            if (EltaTo.Utilities.FormUtilities.CheckIfFormIsAlreadyOpenAndBringToFron("FormRoofSplitFloatingMenuPelreLia"))
            {
                return Autodesk.Revit.UI.Result.Cancelled;
            }
            var manager = new SplitManager.RoofSplitManager(uiApp);
            // Returns Succeeded after the menu is shown, so whatever is open in the group is
            // committed under the localized action name.
            manager.ShowFloatingManagerMenuWpf();
            return Autodesk.Revit.UI.Result.Succeeded;
        }

        /// <summary>
        /// Settings dialogs change no model data that should be kept. Cancelled makes the caller
        /// roll back the group.
        /// </summary>
        private Autodesk.Revit.UI.Result OpenSplitPanelSettings()
        {

            // The dialog runs inside the open group; changes made meanwhile are discarded by the
            // Cancelled result.
            var manager = new SplitManager.RoofSplitManager(uiApp);
            manager.OpenSplitPanelSettings();
            return Autodesk.Revit.UI.Result.Cancelled;
        }

        private Autodesk.Revit.UI.Result SplitPanelToPanels(EltaTo.SplitExtentions.Enums.SplitBy splitType, EltaTo.SplitExtentions.Models.LayoutSplitOptions splitOptions)
        {
            var result = Autodesk.Revit.UI.Result.Failed;

            // The split is chosen by splitType; splitOptions carries the two global flags read
            // when the command started.
            var manager = new SplitManager.RoofSplitManager(uiApp);
            if (manager.SplitPanelToPanels(splitType, splitOptions))
            {
                result = Autodesk.Revit.UI.Result.Succeeded;
            }
            return result;
        }

        /// <summary>
        /// A null splitOptions is passed straight to the manager.
        /// </summary>
        private Autodesk.Revit.UI.Result SplitPanelBySelected(EltaTo.SplitExtentions.Models.LayoutSplitOptions splitOptions = null)
        {
            var result = Autodesk.Revit.UI.Result.Failed;

            // Only the options are passed; the manager works out which panels to split.
            var manager = new SplitManager.RoofSplitManager(uiApp);
            if (manager.SplitPanelBySelected(splitOptions))
            {
                result = Autodesk.Revit.UI.Result.Succeeded;
            }
            return result;
        }

        private Autodesk.Revit.UI.Result SplitRoof(EltaTo.SplitExtentions.Enums.SplitType splitType, EltaTo.SplitExtentions.Models.LayoutSplitOptions splitOptions)
        {
            Autodesk.Revit.UI.Result result = Autodesk.Revit.UI.Result.Failed;

            var manager = new SplitManager.RoofSplitManager(uiApp);
            // splitType picks roof-to-roof or segment splitting; false from the manager leaves
            // Failed.
            if (manager.SplitRoof(splitType, splitOptions))
            {
                result = Autodesk.Revit.UI.Result.Succeeded;
            }

            return result;

        }

        private Autodesk.Revit.UI.Result SplitRoofSettings()
        {
            var manager = new SplitManager.RoofSplitManager(uiApp);
            // Same pattern as OpenSplitPanelSettings: Cancelled is returned whatever the dialog
            // does.
            manager.OpenSplitRoofSettings();
            return Autodesk.Revit.UI.Result.Cancelled;
        }

        private Autodesk.Revit.UI.Result SplitRoofByFace(EltaTo.SplitExtentions.Enums.SplitType splitType, EltaTo.SplitExtentions.Models.LayoutSplitOptions splitOptions)
        {
            var manager = new SplitManager.RoofSplitManager(uiApp);
            // Unlike SplitRoof, the result is returned directly from each branch without a result
            // variable.
            if (manager.SplitRoofByFace(splitType, splitOptions))
            {
                return Autodesk.Revit.UI.Result.Succeeded;
            }
            return Autodesk.Revit.UI.Result.Cancelled;
        }
    }
}
