/*
 * Runs one command of the add-in against the active document. StartProtected fills the document
 * fields, sets the executor, wraps the work in OnCommandStarting and OnCommandFinished, and shows
 * any exception in a message box. ExecuteAction picks the work in a fixed order: a command object
 * with its own Start, then the smart dimensions dispatch, then a case keyed by the Action string,
 * each returning a Result. Most cases hand _uiDoc, _doc, UiApp, _transaction or TransactionName to
 * a service. Per-frame work goes through ForEachFrame, and the beam cut cases get their beams from
 * PickedBeamsAndCutters.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.PartUtilities;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Assembly;
using EltaTo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.BeamsFromModelLines;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.JoinedOpenings.Modify;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Allign;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Align;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Cut;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameModules;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameSupport;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Selection.ByFilter;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Library;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort.Number;
using EltaTo.Revit.FramingExtensions4D.Classes.Mirror;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts.Dimensions;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts.Split;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts.Split.Modify;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Sleepers;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Sleepers.Providers;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using EltaTo.Revit.FramingExtensions4D.Classes.Settings;
using EltaTo.Revit.FramingExtensions4D.Classes.Split;
using EltaTo.Revit.FramingExtensions4D.Classes.Split.NoggingSplit;
using EltaTo.Revit.FramingExtensions4D.Classes.Split.StudSplit;
using EltaTo.Revit.FramingExtensions4D.Classes.TrimExtend;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost;
using EltaTo.Revit.FramingExtensions4D;
using EltaTo.Revit.FramingExtensions4D.Forms;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingMissingTypes.FixTypes;
using EltaTo.Revit.FramingExtensions4D.Forms.HostLink;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using EltaTo.Revit.SmartTags.ConfigWindows;
using EltaTo.RoofSplit.SplitManager;
using EltaTo.SplitExtentions.Utilities;
using EltaTo.Survey.BusinessLogic;
using EltaTo.Utilities.AppDomainUtils;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using static EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.MultiHostMiscServices;

namespace EltaTo.Revit.RoofPlus
{
    internal partial class Core
    {
        /// <summary>
        /// What a command runs once the licence check has let it through. The command's work runs
        /// between OnCommandStarting, which opens the transaction group, and OnCommandFinished,
        /// which keeps it when Result is Succeeded and rolls it back otherwise. Result starts as
        /// Failed, so an action not listed below, or one that throws, leaves the model unchanged.
        /// </summary>
        public void StartProtected()
        {
            // This is set before anything can return, so the early exit for a missing document
            // also ends with Failed.
            Result = Result.Failed;

            // _uiDoc and _doc are fields read by ExecuteAction and by both helpers at the end.
            // They are refreshed on every start, so they follow whichever document is active at
            // that moment.
            _uiDoc = UiApp.ActiveUIDocument;
            _doc = _uiDoc?.Document;
            // With no active UI document, or one without a Document, nothing further runs: no
            // executor, no OnCommandStarting or OnCommandFinished, and no survey.
            if (_doc == null)
            {
                return;
            }

            // SetExecutor sits before the try, so an exception from it is not caught here, and the
            // finally block does not run for it.
            SetExecutor();
            try
            {
                // ExecuteAction runs only after OnCommandStarting returns. If starting throws, the
                // action is skipped and the catch below reports the exception.
                OnCommandStarting();
                Result = ExecuteAction();
            }
            catch (Exception e)
            {
                // An exception from starting or from the action replaces any Result already set.
                // e.ToString gives the type, message and stack trace, shown in a modal box titled
                // with the component name.
                Result = Result.Failed;
                System.Windows.Forms.MessageBox.Show(e.ToString(), ConfigAppDomain.GetComponentName(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            finally
            {
                // The finally block runs after a normal return and after a caught exception alike.
                // OnCommandFinished runs before the progress display is hidden, so it sees the
                // final Result.
                OnCommandFinished();
                ProgressUtilities.Hide();
            }

            // This is reached after the finally on normal and caught paths. An exception thrown
            // from OnCommandFinished or ProgressUtilities.Hide leaves the method before it.
            SurveyHelper.InitializeSurvey();
        }

        /// <summary>
        /// A command built with a start of its own runs that; the smart dimensions commands run
        /// through their own dispatch; every other command is chosen by its Action.
        /// </summary>
        private Result ExecuteAction()
        {
            // _command takes precedence over both the smart dimensions check and the Action
            // switch; while it is set, Action is not read here.
            if (_command != null)
            {
                return _command.Start(UiApp);
            }

            // This check comes before the switch, so a smart dimensions command never reaches the
            // cases below, whatever its Action string is.
            if (IsSmartDimensionsCommand)
            {
                // The smart dimensions starts open transactions of their own, which the host
                // refuses while another is open: the command's transaction closes first, in its group.
                _transaction.Commit();
                // By this point _transaction is already committed, so only the enclosing group
                // remains for OnCommandFinished to keep or roll back.
                return ExecuteSmartDimensionsCommand(Action);
            }

            // C# matches a string switch by exact, case-sensitive comparison. A name with
            // different casing or spacing matches no case and falls through to Failed at the end.
            switch (Action)
            {
                // Floating menus: the window stays open after the command ends.
                case "cShowAddModifyElementsFloatingMenu":
                    // The two collapsable menus return their own Result. The modeless menus below
                    // report Succeeded as soon as their Show call returns.
                    return ShowAddModifyElementsCollapsableMenu();
                case "cEditElements":
                    return ShowEditElementsCollapsableMenu();
                case "cShowAlignElementsFloatingMenu":
                    // Succeeded depends only on the Show call returning; nothing done later in the
                    // window can change the Result of this command.
                    ShowModelessAllignElementsMenu();
                    return Result.Succeeded;
                case "cShowSplitElementsFloatingMenu":
                    ShowModelessSplitElements();
                    return Result.Succeeded;
                case "cShowBraceElementsFloatingMenu":
                    ShowModelessAddBraceElements();
                    return Result.Succeeded;
                case "cShowDetailsFloatingMenu":
                    ShowModelessDetailsMenu();
                    return Result.Succeeded;
                case "cShowMirrorGroupMenu":
                    ShowModelessMirrorGroupMenu();
                    return Result.Succeeded;
                case "cShowAssemblies":
                    ShowModelessAssembliesMenu();
                    return Result.Succeeded;
                case "cShowCutDeleteMoveElementsFloatingMenu":
                    ShowModelessCutDeleteMoveElements();
                    return Result.Succeeded;
                case "cShowAdditionalElementsFloatingMenu":
                    ShowModelessAddAditionalElements();
                    return Result.Succeeded;
                case "cShowSelectElementsFloatingMenu":
                    ShowModelessSelectElements();
                    return Result.Succeeded;
                case "cShowPartAssemblyFloatingMenu":
                    ShowModelessPartAssemblies();
                    return Result.Succeeded;

                // Framing, its configurations and its updates.
                case "cFramingConfiguration":
                    // This case takes the Document, not the UIDocument, so it does not depend on
                    // the user's current selection.
                    return OpenFramingConfigurationWindow(_doc);
                case "cFrameNailerLayers":
                    // Each run builds a new MultiHostFramingService on _uiDoc and passes the layer
                    // types to frame. Here the nailer layer is passed alone; the next case passes
                    // siding with vertical siding, and the one after passes every layer
                    // GetAllLayersToFrame returns.
                    return new MultiHostFramingService(_uiDoc).FrameLayers(FrameLayerType.Nailer);
                case "cFrameSidingLayers":
                    return new MultiHostFramingService(_uiDoc).FrameLayers(FrameLayerType.Siding, FrameLayerType.VerticalSiding);
                case "cFrameAllLayers":
                    return new MultiHostFramingService(_uiDoc).FrameLayers(FrameLayerTypeUtils.GetAllLayersToFrame());
                case "cFrameByLines":
                    // Unlike the layer cases, this service is built without arguments and receives
                    // _uiDoc in the call.
                    return new FrameByLinesService().FrameByLines(_uiDoc);
                case "cUpdateFrame":
                    return new MultiHostFrameUpdater(_uiDoc).UpdateFrame();
                case "cDeleteFrame":
                    // ForEachFrame with false works only on the frames of the hosts found from the
                    // selection; here each of those frames is removed from its host.
                    return ForEachFrame(false, (host, frame) => frame.DeleteFrameFrom(host));
                case "cModifyFrame":
                    return ModifyFrame(_uiDoc);
                case "cSaveFramingAsConfiguration":
                    return SaveConfigFromFrame(_uiDoc);
                case "cSaveOpeningConfiguration":
                    return SaveOpeningConfigFromFrame(_uiDoc);
                case "cChangeFramingParametersDEBUG":
                    return PromptToChangeFramingParameters(_uiDoc);
                case "cChageOpeningParametersDEBUG":
                    return PromptToChangeFramingParametersFrameOpeningJoin(_uiDoc);
                case "cChageWallJoinTParametersDEBUG":
                    return PromptToChangeWallJoin(_uiDoc);
                case "cMirrorFrame":
                    return MirrorFrames.PromptToMirrorFrame(_uiDoc);
                case "cLoadFamiliesAndSchedules":
                    // The loader receives UiApp and the command's own _transaction rather than a
                    // document.
                    return new LoadFramingTypesFromLibraryService(UiApp, _transaction).LoadFamiliesFromLibrary();
                case "cCheckWallFramings":
                    // The validation settings are read anew on every run and handed to a fresh
                    // validator, which checks _doc under TransactionName.
                    return new PreFrameHostValidator(PreFrameValidationSettingsHelper.Get()).Validate(_doc, TransactionName);
                case "cCheckCustomConnections":
                    return new CustomConnectionsMissingTypesRaport().CheckCustomConnectionTypes(_uiDoc, TransactionName);
                case "cWorkshopDrawingConfig":
                    // The lambda is only handed over, not run here. ShowWorkshopDrawingConfig
                    // decides whether and when the smart tags panel is started with UiApp.
                    return ShowWorkshopDrawingConfig(_doc, TransactionName, () => new ShowSmartTagsPanel().Start(UiApp));
                case "cAddSecondaryFrame":
                    return new MultiHostFramingService(_uiDoc).FrameLayers(FrameLayerType.SecondaryFrame);
                // Array.FindAll keeps the order of GetAllLayersToFrame and drops only Frame. If
                // that method returned {Frame, Nailer, Siding}, the service would get {Nailer,
                // Siding}; if it returned {Frame} alone, the service would get an empty array.
                case "cFrameAllAditionalLayers":
                    // Every layer kind framed besides the main frame.
                    return new MultiHostFramingService(_uiDoc).FrameLayers(Array.FindAll(FrameLayerTypeUtils.GetAllLayersToFrame(), x => x != FrameLayerType.Frame));
                case "cWallLink":
                    // The frame host string is read from GLOBAL_STATE each time the command runs
                    // and passed with the link information to the wall link window.
                    return LinkHostObjectLayers.ShowWallLinkWindow(_uiDoc, TransactionName, FrameHostTypesMegaConfig.GetAllLinkInfo, GLOBAL_STATE.GetToolFrameHostString());
                case "cModifyStructuralConnections":
                    // Both modify forms are static, take only UiApp, and return their own Result.
                    return ModifyStructuralConnectionsForm.ModifyStructuralConnectionTypes(UiApp);
                case "cModifyStructuralFramings":
                    return ModifyStructuralFramingsForm.ModifyStructuralFramingTypes(UiApp);

                // Studs, plates and the elements copied into frames.
                case "cDeleteStuds":
                    // The three deletes here and the three restores below come in matching pairs
                    // on DeleteStudService and DeletedStudRestoreService, each taking only _uiDoc.
                    return DeleteStudService.PromtToDeleteStuds(_uiDoc);
                case "cDeletePlates":
                    return DeleteStudService.PromtToDeletePlatesAndBnb(_uiDoc);
                case "cDeleteElements":
                    return DeleteStudService.PromtToDeleteFrameElements(_uiDoc);
                case "cRestoreDeleteStuds":
                    return DeletedStudRestoreService.PromtToRestoreDeletedStuds(_uiDoc);
                case "cRestoreDeletePlates":
                    return DeletedStudRestoreService.PromtToRestoreDeletedPlatesAndNogging(_uiDoc);
                case "cRestoreDeletedElements":
                    return DeletedStudRestoreService.PromtToRestoreDeletedFrameElements(_uiDoc);
                case "cRestoreMovedStuds":
                    return MovedStudsRestoreService.PromtToRestoreMovedStuds(_uiDoc);
                case "cFlipStuds":
                    return FlipStudService.PromtToFlipStuds(_uiDoc);
                case "cAddCopiedElementToFrame":
                    // Each of these services is a static call on _uiDoc, or a new instance built
                    // on _uiDoc for one run.
                    return AddCopiedElementService.PromtToAddCopiedElement(_uiDoc);
                case "cDeleteCopiedElements":
                    return DeleteCopiedElementService.PromptToRestoreSelectedDeletedStuds(_uiDoc);
                case "cAddExternalFreeFrameElement":
                    // Add and remove of external free frame elements each build a fresh service
                    // instance on _uiDoc.
                    return new AddFreeExternalFrameElementService(_uiDoc).PromtToAddExternalFreeFrameElement();
                case "cRemoveExternalFreeFrameElement":
                    return new AddFreeExternalFrameElementService(_uiDoc).PromtToRemoveExternalFreeFrameElement();
                case "cSplitTopBottomPlate":
                    return TopBottomPlateSplitManager.PromptToSplitTopBottomPlate(_uiDoc);
                case "cDeleteTopBottomPlateSplits":
                    return TopBottomPlateSplitManager.PromtToDeleteSplits(_uiDoc);
                case "cTrimmExtendElement":
                    return new TrimExtendFrameElementService(_uiDoc).PromtToTrimExtendFrameElement();
                case "cCutWithBeamEnds":
                    return new CutWithBeamEnds(_uiDoc).CutBeamEnds();

                // Cuts, splits and alignment.
                case "cCutBeams":
                    // PickedBeamsAndCutters(false) pairs each picked beam with every beam in its
                    // bounding box. Cut and Uncut then receive the same kind of list.
                    return MultiHostCutBeamsService.Cut(PickedBeamsAndCutters(false));
                case "cUnCutBeams":
                    return MultiHostCutBeamsService.Uncut(PickedBeamsAndCutters(false));
                case "cCutBeamEnds":
                    // Passing true narrows each beam's cutters to those at its ends, a subset of
                    // what cCutBeams would pass for the same beam.
                    return MultiHostCutBeamsService.Cut(PickedBeamsAndCutters(true));
                case "cUnCutBeamEnds":
                    return MultiHostCutBeamsService.Uncut(PickedBeamsAndCutters(true));
                case "cAutoSplitStud":
                    // A new AllFrameStudSplitter is built for each frame on the selected hosts.
                    // The next case passes true to ForEachFrame, so every framed host in the model
                    // is split instead.
                    return ForEachFrame(false, (host, frame) => new AllFrameStudSplitter(frame, host, true).Split());
                case "cAutoSplitAllFramesStuds":
                    return ForEachFrame(true, (host, frame) => new AllFrameStudSplitter(frame, host, true).Split());
                case "cAutoSplitTopBottomPlates":
                    // A frame manager is fetched per host and frame and passed to
                    // AutoSplitAndUpdate. The next case does the same for every framed host.
                    return ForEachFrame(false, (host, frame) => AutoPlateSplitter.AutoSplitAndUpdate(WallFramingManager.GetFrameManager(host, frame), true));
                case "cAutoSplitAllFramesTopBottomPlates":
                    return ForEachFrame(true, (host, frame) => AutoPlateSplitter.AutoSplitAndUpdate(WallFramingManager.GetFrameManager(host, frame), true));

                // Additional elements, bracing and details.
                case "cAddAditionalElement":
                    // The three additions differ only by AdditionalElementType: Horizontal,
                    // Vertical or SupportStudVertical. Each run builds a new creator with _uiDoc
                    // and TransactionName.
                    return new AditionalElementCreator(_uiDoc, TransactionName).AddAdditionalElements(AdditionalElementType.Horizontal);
                case "cAddVerAditionalElement":
                    return new AditionalElementCreator(_uiDoc, TransactionName).AddAdditionalElements(AdditionalElementType.Vertical);
                case "cAddAditionalSupportStud":
                    return new AditionalElementCreator(_uiDoc, TransactionName).AddAdditionalElements(AdditionalElementType.SupportStudVertical);
                case "cChageAdditionalElements":
                    // The captions for the modify prompt are gathered before the prompt opens.
                    return PromptToAdditionalElement(_uiDoc, GetModifyAdditionalElementsCaptions());
                case "cDeleteAdditionalElementsOrBraceOrCopiedElements":
                    return AditionalElementCreator.DeleteAdditionalElementsOrBraceOrCopiedElements(_uiDoc);
                case "cDeleteDetails":
                    return AditionalElementCreator.PromptToDeleteAdditionalElement(_uiDoc);
                case "cRemoveExternalFreeFrameElementOrRemoveExternalElementsAssHorAdditional":
                    // This runs the same removal call as cRemoveExternalFreeFrameElement, so both
                    // actions behave alike.
                    return new AddFreeExternalFrameElementService(_uiDoc).PromtToRemoveExternalFreeFrameElement();
                case "cAutoAddBracesBetweenTwo":
                    return new BracingBetweenTwoCreator(_uiDoc).PromptToCreateBracingBetweenTwo();
                case "cAddCornerBrace":
                    // No BraceAddPossiton is given here, unlike cAddCornerBraceExternalSide and
                    // cAddCornerBraceInternalSide further down.
                    return new AddFrameSupportService(_uiDoc).PromtToAdd();
                case "cDeleteBrace":
                    // The studs and their frames are gathered before the delete starts. The
                    // selection manager shows the localised messageSelectStud text and filters the
                    // picks with a BraceSelectionFilter.
                    return MultiHostBracingService.PromptToDeleteBrace(_uiDoc, WallStudSelectionManager.GetSelectedStudsWithFramePairs(_uiDoc, new BraceSelectionFilter(), FramingLocalizationUtils.GetString("messageSelectStud")));
                case "cDetailConfiguration":
                    return FrameDetailsShowConfiguration.ShowConfigurationWindow(_doc, TransactionName);
                case "cAddDetailsWithConfiguration":
                    // The caption passed is the localised text of the cModifyDetails key, not of
                    // this case's own action name.
                    return AddDetailsShow.ShowAddDetails(_doc, TransactionName, Localization.GetString("cModifyDetails"));
                case "cModifyDetails":
                    return ModifyDetailsInFrame.PromptToModifyDetails(_doc);
                case "cUpdateDetails":
                    // UpdateDetails takes only _doc, with no selection and no transaction name.
                    return AddDetailsShow.UpdateDetails(_doc);
                case "cAddDetailsOnVerticalFace":
                    return new AdditionalDetailsService().PromptToAddDetails(_uiDoc, TransactionName);
                case "cDeleteDetailsOnVerticalFace":
                    return AdditionalDetailsService.PromptToDeleteDetails(_uiDoc);

                // Openings joined into one.
                case "cModifyJoinedOpening":
                    // The bool is the only difference from the next case: true here, false for
                    // cModifySingleJoinedOpeningJoin.
                    return new JoinedOpeningModifyer(_uiDoc, true).PromptToModifyJoinedOpening();
                case "cModifySingleJoinedOpeningJoin":
                    return new JoinedOpeningModifyer(_uiDoc, false).PromptToModifyJoinedOpening();
                case "cModifyOneOpeningOfJoinedOpening":
                    // Sub-openings of a joined opening go through their own modifier, built on
                    // _uiDoc.
                    return new JoinedOpeningSubOpeningModifyer(_uiDoc).PromptToModifySubOpeningOfJoinedOpening();

                // Ridges, hips and valleys, sleepers and girders: the plain commands take the framing
                // layer's configurations, the roofing ones the siding layer's.
                case "cInsertRidge":
                    // A new inserter on UiApp is built for every roof case. The insert calls take
                    // a layer and TransactionName; the delete and configure prompts below take
                    // neither.
                    return new HipValleyInserterForMultiRoofs(UiApp).InsertRidge(FrameLayerType.Frame, TransactionName);
                case "cInsertAllRidges":
                    return new HipValleyInserterForMultiRoofs(UiApp).InsertAllRidges(FrameLayerType.Frame, TransactionName);
                case "cInsertRidgeRoofing":
                    return new HipValleyInserterForMultiRoofs(UiApp).InsertRidge(FrameLayerType.Siding, TransactionName);
                case "cInsertAllRidgesRoofing":
                    return new HipValleyInserterForMultiRoofs(UiApp).InsertAllRidges(FrameLayerType.Siding, TransactionName);
                case "cDeleteAllRidges":
                    return new HipValleyInserterForMultiRoofs(UiApp).PromptToDeleteAllRidges();
                case "cDeleteRidge":
                    return new HipValleyInserterForMultiRoofs(UiApp).PromptToDeleteSingleRidge();
                case "cInsertHipValley":
                    return new HipValleyInserterForMultiRoofs(UiApp).InsertHipValley(FrameLayerType.Frame, TransactionName);
                case "cInsertHipValleyRoofing":
                    return new HipValleyInserterForMultiRoofs(UiApp).InsertHipValley(FrameLayerType.Siding, TransactionName);
                case "cInsertHipValleyBetweenTwoRoofs":
                    return new HipValleyInserterForMultiRoofs(UiApp).InsertHipValleyBetweenTwoRoofs(FrameLayerType.Frame, TransactionName);
                case "cInsertHipValleyCapsBetweenTwoFaces":
                    // This calls the same between-two-roofs insert as the case above, with the
                    // siding layer in place of the frame layer.
                    return new HipValleyInserterForMultiRoofs(UiApp).InsertHipValleyBetweenTwoRoofs(FrameLayerType.Siding, TransactionName);
                case "cDeleteHipValley":
                    return new HipValleyInserterForMultiRoofs(UiApp).PromptToDeleteAllHipValleys();
                case "cConfigureHipValley":
                    return new HipValleyInserterForMultiRoofs(UiApp).PromptToConfigureHipValley();
                case "cInsertSleeper":
                    // Insert returns a collection. Three inserted sleepers give 3 > 0 and
                    // Succeeded; none gives Cancelled, not Failed.
                    return new SleeperInserterProvider(new DocumentContainer(UiApp, false, true), TransactionName).Provide().Insert().Count > 0 ? Result.Succeeded : Result.Cancelled;
                case "cDeleteSleepers":
                    // Delete returns a bool; false becomes Cancelled.
                    return new SleepersDeleterProvider(new DocumentContainer(UiApp, false, true)).Provide().Delete() ? Result.Succeeded : Result.Cancelled;
                case "cInsertGirder":
                    // When Construct returns null, the ?. makes the whole expression null, and
                    // null == true is false, so the command ends as Cancelled instead of throwing.
                    // The same applies to the modify case below.
                    return new WoodenGirderInserterFactory(TransactionName).Construct(UiApp)?.Insert() == true ? Result.Succeeded : Result.Cancelled;
                case "cModifyGirder":
                    return new WoodenGirderUpdaterFactory(TransactionName).Construct(UiApp)?.Modify() == true ? Result.Succeeded : Result.Cancelled;
                case "cDeleteAllGirders":
                    return new WoodenGirderDeleterFactory().Construct(UiApp).Delete() ? Result.Succeeded : Result.Cancelled;

                // Selection.
                case "cSelectElementsInFrame":
                    // Every selection mode here is a static call on MultiHostSelectionService
                    // taking only _uiDoc. Frame modules use a service instance of their own.
                    return MultiHostSelectionService.SelectSameElementTypeElementInFrame(_uiDoc);
                case "cSelectAll":
                    return MultiHostSelectionService.SelectAllElementsInFrame(_uiDoc);
                case "cSelectElementsInAllFrames":
                    return MultiHostSelectionService.SelectElementsInAllFrames(_uiDoc);
                case "cSelectAllElementsInAllFrames":
                    return MultiHostSelectionService.SelectAllElementsInAllFrames(_uiDoc);
                case "cSelectElementsInFramesByLevel":
                    return MultiHostSelectionService.SelectElementsInFramesByLevel(_uiDoc);
                case "cSelectFrameHostsInLevel":
                    return MultiHostSelectionService.SelectFramedHostInFramesByLevel(_uiDoc);
                case "cSelectSameFramesInLevel":
                    return MultiHostSelectionService.SelectSameFramesByLevel(_uiDoc);
                case "cSelectFrameModules":
                    return new FrameModuleSelectorService(_uiDoc).PromtToSelectFrameModules();

                // Marks and numbering.
                case "cNumberFrameElements":
                    // Numbering and sort-mark cases work on _doc rather than the UI document, and
                    // most also take _libraryPath and TransactionName.
                    return new SortNumberElementsInFrameManager(_doc, TransactionName).PromptToNumberFrames();
                case "cMarkAllFramesByNumberingSetup":
                    return new SortMarkAllFramesByNumberingSetup(_doc, _libraryPath).SortMark(TransactionName);
                case "cPartNumbering":
                    return new PartsSorter(_doc).Process();
                case "cSortAssemblyElementsById":
                    // Each static factory returns a marker set up with _doc, _libraryPath and
                    // TransactionName, and SortMark is called on it right away.
                    return FrameElementsSortMarker.GetStrFamingByIdSortMarker(_doc, _libraryPath, TransactionName).SortMark();
                case "cSortAssemblyElementsByMark":
                    return FrameElementsSortMarker.GetStrFamingByMarkSortMarker(_doc, _libraryPath, TransactionName).SortMark();
                case "cSortStructuralFramingByAssemblyName":
                    return FrameElementsSortMarker.GetStrFamingByAssemblyNameSortMarker(_doc, _libraryPath, TransactionName).SortMark();
                case "cSortAssemblyElements":
                    // This sorts framing and parts by mark, limited to the host types
                    // ValidFrameHostTypes returns.
                    return FramingSortMarkUtils.SortMarkFramingAndPart(_doc, _libraryPath, FramingSortMarkUtils.FrameSortType.ByMark, false, TransactionName, ValidFrameHostTypes.GetValidFrameHostTypes());
                case "cElementNumberingSetup":
                    // Succeeded is returned once ShowForm returns; no outcome of the form is
                    // checked.
                    NumberingSetupView.ShowForm(UiApp, TransactionName);
                    return Result.Succeeded;
                case "cWritePositionsForCNCMarking":
                    // The CNC marker receives the frames of every framed host from a new
                    // NumberingSetupFramesCache, not just the selected ones.
                    return FramingCncMarking.GetCncMarker(_uiDoc).WriteCncPositionsForMarking(new NumberingSetupFramesCache(_doc).AllFramesByHost, true);

                // Parts.
                case "cSheathingConfigurationForm":
                    // Sheathing and non-sheathing parts each open their own configuration window
                    // on UiApp.
                    return SheathingConfigurationVM.ShowPartConfigurationWindow(UiApp);
                case "cNonSheathingPartConfigurationForm":
                    return PartConfigurationVM.ShowPartConfigurationWindow(UiApp);
                case "cSplitParts":
                    // SplitParts returns nothing that is checked, so this case reports Succeeded
                    // whenever it does not throw. It works on the hosts and frames found from the
                    // selected studs or hosts.
                    new PartSplitter(_doc).SplitParts(TransactionName, FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(_doc, _uiDoc));
                    return Result.Succeeded;

                // Roof panels: the roof cut into panels between its layout curves.
                case "cSplitRoofToPanels":
                    // LayerType.Zalteza is passed as it stands. This DocumentContainer is built
                    // from UiApp alone, while the sleeper cases pass two extra flags.
                    return RoofToPanelsSplit.Split(new DocumentContainer(UiApp), LayerType.Zalteza);
                case "cUpdateRoofSplitedPanels":
                    // A false from CreateAllPanels gives Failed here, where most bool-returning
                    // cases give Cancelled.
                    return new RoofSplitManager(UiApp).CreateAllPanels() ? Result.Succeeded : Result.Failed;
                case "cDeleteRoofToPanels":
                    return new RoofSlpit.DeleteRoofPanelsService(UiApp).DeleteRoofPanels();

                // Where the configuration files are kept.
                case "cConfigurePaths":
                    // A false from ConfigurePath gives Cancelled.
                    return ConfigurationRepositoryPathUtils.ConfigurePath(TransactionName) ? Result.Succeeded : Result.Cancelled;

                // Frames groups, copies of frames, similar hosts and model groups.
                case "cCopyFrame":
                    return CopyFrames.PromptToCopyFrame(_uiDoc);
                // Creating a group, adding to one and adding a new host all fall through to the
                // same call, PromptToAddHostsToGroup.
                case "cCreateFramesGroup":
                case "cAddToFramesGroup":
                case "cAddNewFrameHostToFramesGroup":
                    return FramesGroupService.PromptToAddHostsToGroup(_uiDoc);
                case "cRemoveFromFramesGroup":
                    return FramesGroupService.PromptToRemoveFromGroup(_uiDoc);
                case "cFindFrameHostMirrors":
                    return FramesGroupService.PromptToSelectCopies(_uiDoc);
                case "cFindOriginalFrameGroup":
                    return FramesGroupService.PromptToSelectOriginals(_uiDoc);
                case "cUpdateSimilarByHostLink":
                    return FramesGroupService.PromptToUpdateGroup(_uiDoc);
                case "cFindSimilarHostInstances":
                    return new SimilarHostsService(_uiDoc).SelectSimilar();
                case "cFrameSimilar":
                    // FrameSimilar gets the frame layer alone here; the next case passes every
                    // layer GetAllLayersToFrame returns.
                    return new SimilarHostsService(_uiDoc).FrameSimilar(FrameLayerType.Frame);
                case "cFrameSimilarAllLayers":
                    return new SimilarHostsService(_uiDoc).FrameSimilar(FrameLayerTypeUtils.GetAllLayersToFrame());
                case "cCopyFramesToSimmilarReplace":
                    // The bool is the only difference from the next case: false here, true for the
                    // AllLayers variant.
                    return new SimilarHostsService(_uiDoc).CopyFramesToSimilar(false);
                case "cCopyFramesToSimmilarReplaceAllLayers":
                    return new SimilarHostsService(_uiDoc).CopyFramesToSimilar(true);
                case "cCopySheathingPaneling":
                    return new SimilarHostsService(_uiDoc).CopyPartsToSimilar();
                case "cUpdateSimilar":
                    return new SimilarHostsService(_uiDoc).UpdateSimilar();
                case "cDeleteIdentical":
                    return new SimilarHostsService(_uiDoc).DeleteSimilarFrames();
                case "cDisasembleIdentical":
                    return new SimilarHostsService(_uiDoc).DisassembleSimilar();
                case "cSelectHostsInModelGroup":
                    return new ModelGroupFramesService(_uiDoc).SelectHostsInGroups();
                case "cCopyFrameFromGroupToGroups":
                    return new ModelGroupFramesService(_uiDoc).CopyFramesToGroups();
                case "cCopyGroup":
                    // The same false/true split as the copy-to-similar pair above separates this
                    // case from cCopyGroupAllLayers.
                    return new ModelGroupFramesService(_uiDoc).CopyGroups(false);
                case "cCopyGroupAllLayers":
                    return new ModelGroupFramesService(_uiDoc).CopyGroups(true);
                case "cDeleteFramesInGroups":
                    return new ModelGroupFramesService(_uiDoc).DeleteFramesInGroups();

                // Parts, their selection by layer, the template project and the numbering of hosts.
                case "cRevitTemplateFilePathConfiguration":
                    // The help link is read from ConfigAppDomain at run time and handed to the
                    // template configuration window.
                    return ConfigureRevitTemplateFilesConfig.ShowConfiguration(ConfigAppDomain.GetHelpUrl());
                case "cTransferProjectStandarts":
                    return new ProjectStandardsTransferService(_doc).TransferTypesFromTemplateProject();
                case "cTransferRoofTypes":
                    // A predicate narrows which types are transferred: here only RoofType. In the
                    // next case only family symbols of an annotation category pass; a symbol with
                    // a null Category compares null against Annotation, which is false, so it is
                    // left out.
                    return new ProjectStandardsTransferService(_doc).TransferTypesFromTemplateProject(t => t is RoofType);
                case "cLoadAnnotationSymbols":
                    return new ProjectStandardsTransferService(_doc).TransferTypesFromTemplateProject(
                        t => t is FamilySymbol && t.Category?.CategoryType == CategoryType.Annotation);
                case "cFrameHostNumbering":
                    return new PartsSorter(_doc).ProcessFrameHosts();
                case "cResetParts":
                    // One host from the selection, or from a prompt, is reset. cResetAllParts
                    // instead takes every host in _doc that GetHostsWithParts returns.
                    return PartResetManager.ResetParts(FramedHostObjectSelectionManager.GetSelectedFrameHostToFrameOrPrompt(_uiDoc));
                case "cResetAllParts":
                    return PartResetManager.ResetParts(PartResetManager.GetHostsWithParts(_doc));
                case "cResetPartsNotPredefinedToBeFramed":
                    return PartResetManager.ResetPartsNotToBeFramed(FramedHostObjectSelectionManager.GetSelectedFrameHostToFrameOrPrompt(_uiDoc));
                case "cUpdatePartsParameters":
                    // The parts of host.ParentHost get their dimensions set once per frame. A host
                    // with two selected frames has the same parts set twice, each time with
                    // host.Fv.
                    return ForEachFrame(false, (host, frame) => new PartGabaritSetter().SetDimensions(host.ParentHost.GetAllParts(), host.Fv));
                case "cSplitOnePartOnTheFly":
                    return SinglePartSplitter.PromptToSplitPart(_uiDoc);
                case "cSelectPartsByLayer":
                    // The seven part-selection cases differ only by Scope and the final bool:
                    // false for the plain actions, true for the Identical ones.
                    return PartsByLayerSelectionService.SelectPartsByLayer(_uiDoc, PartsByLayerSelectionService.Scope.Host, false);
                case "cSelectPartsByLayerInLevel":
                    return PartsByLayerSelectionService.SelectPartsByLayer(_uiDoc, PartsByLayerSelectionService.Scope.Level, false);
                case "cSelectPartsByLayerInProject":
                    return PartsByLayerSelectionService.SelectPartsByLayer(_uiDoc, PartsByLayerSelectionService.Scope.Project, false);
                case "cSelectIdenticalPartsByLayer":
                    return PartsByLayerSelectionService.SelectPartsByLayer(_uiDoc, PartsByLayerSelectionService.Scope.Host, true);
                case "cSelectIdenticalPartsByLayerInLevel":
                    return PartsByLayerSelectionService.SelectPartsByLayer(_uiDoc, PartsByLayerSelectionService.Scope.Level, true);
                case "cSelectIdenticalPartsByLayerInProject":
                    return PartsByLayerSelectionService.SelectPartsByLayer(_uiDoc, PartsByLayerSelectionService.Scope.Project, true);
                case "cSelectPartsByLayerForSplittedRoof":
                    return PartsByLayerSelectionService.SelectPartsByLayer(_uiDoc, PartsByLayerSelectionService.Scope.SplitRoof, false);
                case "cApplySheathing":
                    // Sheathing is applied to the same host and frame set that cSplitParts uses.
                    return SheathingApplier.ApplySheathing(FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(_doc, _uiDoc));
                case "cModifyPartSplit":
                    return PartSplitModifyService.PromptToModifyPartSplit(_uiDoc);
                case "cModifySheathingPanelingOpenings":
                    return PartSplitModifyService.PromptToModifyOpenings(_uiDoc);

                // Alignment of studs, noggings and cripples, stud moves and stud splits.
                case "cAllignStudsBySelectedStud":
                    // The bool is the only difference from cAllignStudsByExternalStud, which
                    // passes true.
                    return StudAllignService.PromptToAllignByStud(_uiDoc, false);
                case "cAllignStudsByExternalStud":
                    return StudAllignService.PromptToAllignByStud(_uiDoc, true);
                case "cAllignStudsByTwoExternal":
                    return StudAllignService.PromptToAllignBetweenTwoExternal(_uiDoc);
                case "cAllignStudsByTwoFaces":
                    return StudAllignService.PromptToAllignBetweenTwoFaces(_uiDoc);
                case "cAllignStudsByExternalFaceAndStudFace":
                    return StudAllignService.PromptToAllignStudFaceWithExternalFace(_uiDoc);
                case "cAllignStutFromBothEnds":
                    // A method group passed to ForEachFrame must match Action<FramingHost,
                    // TotalFrame>, so these service methods take a host and a frame and return
                    // void.
                    return ForEachFrame(false, StudAllignService.AllignFromBothEnds);
                case "cAllignFrameByMainFrame":
                    return ForEachFrame(false, StudAllignService.AllignWithMainFrame);
                case "cAllignCripplesWithStuds":
                    // The same method serves this case and the next; only the final bool differs,
                    // true here and false in cDisAllignCripplesWithStuds.
                    return ForEachFrame(false, (host, frame) => StudAllignService.AllignCripplesWithStuds(host, frame, true));
                case "cDisAllignCripplesWithStuds":
                    return ForEachFrame(false, (host, frame) => StudAllignService.AllignCripplesWithStuds(host, frame, false));
                case "cAllignNogging":
                    return NoggingAllignService.PromptToAllignWithNogging(_uiDoc);
                case "cAlignNoggingsWithFace":
                    // The face alignment cases share one method; false here, true for
                    // cAlignNoggingsFaceWithFace.
                    return NoggingAllignService.PromptToAllignWithFace(_uiDoc, false);
                case "cAlignNoggingsFaceWithFace":
                    return NoggingAllignService.PromptToAllignWithFace(_uiDoc, true);
                case "cMoveStuds":
                    return MoveStudService.PromtToMoveStuds(_uiDoc);
                case "cPromtToSplitStud":
                    return StudSplitService.PromptToSplitStud(_uiDoc);
                case "cPromptToDeleteStudSplit":
                    return StudSplitService.PromptToDeleteStudSplits(_uiDoc);

                // Assemblies of framed hosts: made, updated, taken apart, measured and selected.
                case "cCreateAssembly":
                    // The creation and update cases are handed the command's _transaction along
                    // with the document or UI document.
                    return FrameAssemblyService.CreateByLayer(_uiDoc, _transaction);
                case "cCreateMultiHostAssembly":
                    return FrameAssemblyService.CreateMultiHost(_uiDoc, _transaction);
                case "cCreatePartAssembly":
                    return FrameAssemblyService.CreatePartAssemblies(_uiDoc, _transaction);
                case "cCreateAssemblyFromSimilarHosts":
                    return FrameAssemblyService.CreateFromSimilarHosts(_uiDoc, _transaction);
                case "cUpdateAssemblies":
                    // UpdateAll receives the assembly types to include: None alone here, None with
                    // FramedPart in the next case.
                    return FrameAssemblyService.UpdateAll(_doc, _transaction, FrameAssemblyType.None);
                case "cUpdatePartOrFrameAssemblies":
                    return FrameAssemblyService.UpdateAll(_doc, _transaction, FrameAssemblyType.None, FrameAssemblyType.FramedPart);
                case "cUpdateAssembliesPartially":
                    // UpdatePicked works on picked assemblies of the listed types;
                    // cUpdatePartAssembly lists FramedPart alone.
                    return FrameAssemblyService.UpdatePicked(_uiDoc, _transaction, FrameAssemblyType.None, FrameAssemblyType.FramedPart);
                case "cUpdatePartAssembly":
                    return FrameAssemblyService.UpdatePicked(_uiDoc, _transaction, FrameAssemblyType.FramedPart);
                case "cDisassembleAssembly":
                    return FrameAssemblyService.PromptToDisassemble(_uiDoc);
                case "cCalculateAssemblyDimensions":
                    return FrameAssemblyService.PromptToCalculateDimensions(_uiDoc);
                case "cSelectAssembliesByLayer":
                    return FrameAssemblyService.PromptToSelectByLayer(_uiDoc, false);
                case "cSelectAssembliesByLayerForSplittedRoof":
                    // The bool is the only difference from cSelectAssembliesByLayer: true here,
                    // for the split-roof variant.
                    return FrameAssemblyService.PromptToSelectByLayer(_uiDoc, true);
                case "cPurgeFreeDetailViews":
                    return FrameAssemblyService.PurgeFreeDetailViews(_doc);

                // Bracing, corner braces, brace groups and vertical blocks.
                case "cAddBracingBetweenStuds":
                    return MultiHostBracingService.PromptToAddBrace(_uiDoc);
                case "cAddBracingBetweenStudsInternal":
                    // Three variants of the brace call: no position, the internal side, and the
                    // centre with false as a third argument.
                    return MultiHostBracingService.PromptToAddBrace(_uiDoc, BraceAddPossiton.ToInternalSide);
                case "cAddBracingBetweenStudsCenterNonContinious":
                    return MultiHostBracingService.PromptToAddBrace(_uiDoc, BraceAddPossiton.ToCenter, false);
                case "cAddCornerBraceExternalSide":
                    return new AddFrameSupportService(_uiDoc, BraceAddPossiton.ToExternalSide).PromtToAdd();
                case "cAddCornerBraceInternalSide":
                    return new AddFrameSupportService(_uiDoc, BraceAddPossiton.ToInternalSide).PromtToAdd();
                case "cDeleteBraceGroup":
                    // Only studs passing ExistInBraceGroup, checked through the cached frames
                    // filter, are offered before the brace group delete runs.
                    return MultiHostBracingService.PromptToDeleteBraceGroup(_uiDoc, WallStudSelectionManager.GetSelectedStudsWithFramePairs(_uiDoc,
                        new CachedFramesFilterWithExistsInFramePredicate(BraceSelectionFilter.ExistInBraceGroup),
                        FramingLocalizationUtils.GetString("messageSelectStud")));
                case "cModifyBrace":
                    return BraceModify.PromptToModifyBrace(_uiDoc, TransactionName);
                case "cModifyBraceGroup":
                    // Single braces and brace groups each have their own modify prompt, both given
                    // TransactionName.
                    return BraceModify.PromptToModifyBraceGroup(_uiDoc, TransactionName);
                case "cAddVerticalBlock":
                    return AdditionalVerticalBlockServices.PromptToAdd(_uiDoc, TransactionName);

                // Cuts, trims, frame-level commands, openings, external elements, details and calculations.
                case "cFrameWallEnds":
                    // This is the same call as framing with FrameLayerType.Frame alone on the
                    // hosts the service finds from _uiDoc.
                    return new MultiHostFramingService(_uiDoc).FrameLayers(FrameLayerType.Frame);
                case "cInverseCuts":
                    // Inverse and CutWithVoids both use the full bounding-box cutters, as
                    // cCutBeams does.
                    return MultiHostCutBeamsService.Inverse(PickedBeamsAndCutters(false));
                case "cCutBeamsWithVoid":
                    return MultiHostCutBeamsService.CutWithVoids(PickedBeamsAndCutters(false));
                case "cDeleteFrameDetails":
                    // FramingUpdater and FrameEndUtils work per frame of the selected hosts
                    // through ForEachFrame, like the other per-frame cases.
                    return ForEachFrame(false, (host, frame) => FramingUpdater.DeleteDetails(host, frame));
                case "cTrimToFace":
                    return new TrimToFaceService(_uiDoc).PromtToTrimToFace();
                case "cTrimmExtendRunsOfElements":
                    return new TrimExtendRunsService(_uiDoc).PromtToTrimExtendRuns();
                case "cSelectElementsByFilter":
                    return new FrameElementSelectionService(_uiDoc).PromptToSelectElementsByFilter();
                case "cChangeToDefaultWallFraming":
                    return new DefaultFramingService(_uiDoc).ChangeToDefaultFraming();
                case "cUpdateFrameByMaxSpacing":
                    return ForEachFrame(false, (host, frame) => FramingUpdater.UpdateByMaxSpacing(host, frame));
                case "cReverseOpeningFrameEndIntersectionResolveType":
                    return ForEachFrame(false, (host, frame) => FrameEndUtils.ReverseIntersectionResolveTypes(host, frame));
                case "cAddExternalElementsAssHorAdditional":
                    // The bool is the only difference from the sloped-split case below: false
                    // here, true there.
                    return new ExternalHorizontalAdditionalElementService(_uiDoc).PromtToAddExternalElements(false);
                case "cAddExternalElementsAssHorAdditionalOnSlopedSplitingVertically":
                    return new ExternalHorizontalAdditionalElementService(_uiDoc).PromtToAddExternalElements(true);
                case "cRemoveExternalElementsAssHorAdditional":
                    return new ExternalHorizontalAdditionalElementService(_uiDoc).PromtToRemoveExternalElements(false);
                case "cDeleteExternalElementsAssHorAdditional":
                    // Remove and delete share one method; false for remove, true for delete.
                    return new ExternalHorizontalAdditionalElementService(_uiDoc).PromtToRemoveExternalElements(true);
                case "cSetLowestFramingPoint":
                    // Setting the lowest framing point takes only _uiDoc.
                    return DeltaZFromProjectPersistedPoint.PromptToSetLowestFramingPoint(_uiDoc);
                case "cModifyMultiOpening":
                    return new OpeningModifyer(_uiDoc).PromptToChangeOpeningsParameters();
                case "cOpenDimensioningPlane":
                    return DimensioningPlaneService.OpenDimensioningPlane(_uiDoc);

                // Nogging splits: at a picked stud, and into pieces no longer than the longest timber.
                case "cSplitNogging":
                    return NoggingSplitManager.PromptToSplitNogging(_uiDoc);
                case "cAutoSplitNoggings":
                    // A frame manager per host and frame feeds a new AutoNoggingSplitter, which
                    // splits and updates with true. The next case does the same for every framed
                    // host in the model.
                    return ForEachFrame(false, (host, frame) => new AutoNoggingSplitter(WallFramingManager.GetFrameManager(host, frame)).AutoSplitAndUpdate(true));
                case "cAutoSplitAllFramesNoggings":
                    return ForEachFrame(true, (host, frame) => new AutoNoggingSplitter(WallFramingManager.GetFrameManager(host, frame)).AutoSplitAndUpdate(true));
            }

            // This is reached only when no case matched Action, and Failed becomes the command's
            // Result.
            return Result.Failed;
        }

        /// <summary>
        /// The picked beams, each with the beams that cut it: every beam whose box meets its box, or only those at
        /// its ends.
        /// </summary>
        private List<Tuple<FamilyInstance, List<Element>>> PickedBeamsAndCutters(bool endsOnly)
        {
            // GetBeams gives the picked beams for _uiDoc and TransactionName. ConvertAll keeps
            // their order and runs the box search once per beam; with endsOnly,
            // GetBemsIntersectingEnds then narrows that result. For picked beams A and B, where
            // A's box meets C and D but only C lies at A's ends, false gives (A,[C,D]) and true
            // gives (A,[C]).
            return MultiHostCutBeamsService.GetBeams(_uiDoc, TransactionName).ConvertAll(x => Tuple.Create(x, endsOnly
                ? MultiHostCutBeamsService.GetBemsIntersectingEnds(_uiDoc, x, MultiHostCutBeamsService.GetBeamsInBBox(x))
                : MultiHostCutBeamsService.GetBeamsInBBox(x)));
        }

        /// <summary>The work done on each frame of the selected hosts (of the selected members' hosts), or of every framed host.</summary>
        private Result ForEachFrame(bool allHosts, Action<FramingHost, TotalFrame> work)
        {
            // When allHosts is true, every framed host comes from a new NumberingSetupFramesCache
            // of _doc. Otherwise the hosts and frames are found from the selected studs or hosts.
            List<WallAndFrames> hosts = allHosts
                ? new NumberingSetupFramesCache(_doc).AllFramesByHost
                : FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(_doc, _uiDoc);
            // Frames are processed in list order, one host at a time. An exception from work stops
            // the loop with earlier frames already changed, and the catch in StartProtected turns
            // it into Failed.
            hosts.ForEach(x => x.Frames.ForEach(frame => work(x.FrameHost, frame)));
            // An empty host list does no work and still returns Succeeded.
            return Result.Succeeded;
        }
    }
}
