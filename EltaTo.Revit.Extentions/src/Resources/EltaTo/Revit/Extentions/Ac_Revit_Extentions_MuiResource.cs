#pragma warning disable 1591

namespace EltaTo.Revit.Extentions.Resources.EltaTo.Revit.Extentions {
    internal partial class Ac_Revit_Extentions_MuiResource {
        
        /// <summary>
        /// The first of four numbered keys, message053 to message056. Each is an ordinary lookup
        /// like the named ones below, and its meaning comes only from the text stored under that
        /// key.
        /// </summary>
        internal static string message053 {
            get {
                // The lookup runs on every read and the property keeps no copy. If resourceCulture
                // changes between two reads, the same property can return text in two different
                // languages.
                return ResourceManager.GetString("message053", resourceCulture);
            }
        }
        
        /// <summary>
        /// internal static means any code in this assembly can read the string without an instance,
        /// and no code outside the assembly can. Having no setter makes assigning to it a
        /// compile-time error.
        /// </summary>
        internal static string message054 {
            get {
                // If the key has no entry for resourceCulture, ResourceManager.GetString falls
                // back through the parent cultures to the neutral resources. It returns null when
                // no culture holds the key, so callers get null rather than an exception.
                return ResourceManager.GetString("message054", resourceCulture);
            }
        }
        
        internal static string message055 {
            get {
                // When resourceCulture is null, GetString uses the calling thread's current UI
                // culture, so the returned text follows that thread's UI language.
                return ResourceManager.GetString("message055", resourceCulture);
            }
        }
        
        internal static string message056 {
            get {
                // Renaming this property leaves lookups unchanged because the key is the literal
                // "message056". Editing the literal instead makes the property read a different
                // entry, or nothing at all.
                return ResourceManager.GetString("message056", resourceCulture);
            }
        }
        
        /// <summary>
        /// messageAllElementsExcludedReport and messageExcludedElemenetsFoundReport are separate
        /// keys, so their texts are stored and translated independently even though both names
        /// mention excluded elements.
        /// </summary>
        internal static string messageAllElementsExcludedReport {
            get {
                // The key literal keeps the property's exact spelling and case. GetString matches
                // keys case-sensitively by default, so a key that differs only in case in the
                // resource file is not found and the result is null.
                return ResourceManager.GetString("messageAllElementsExcludedReport", resourceCulture);
            }
        }
        
        /// <summary>
        /// The same lookup pattern applies: the key literal equals the property name and the
        /// culture comes from resourceCulture.
        /// </summary>
        internal static string messageAllHtmlElementsMissing {
            get {
                return ResourceManager.GetString("messageAllHtmlElementsMissing", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reading this property has no side effect besides the resource lookup. A caller can read
        /// it several times, for instance once for a log and once for a dialog, and get the same
        /// text as long as the culture stays the same.
        /// </summary>
        internal static string messageAllLinesMustBeSameType {
            get {
                return ResourceManager.GetString("messageAllLinesMustBeSameType", resourceCulture);
            }
        }
        
        /// <summary>
        /// The returned string is whatever the resource entry holds, passed on unchanged. Any
        /// placeholders in it are filled in by callers, not here.
        /// </summary>
        internal static string messageAllVGSubComponentsOutOfSpace {
            get {
                return ResourceManager.GetString("messageAllVGSubComponentsOutOfSpace", resourceCulture);
            }
        }
        
        /// <summary>
        /// Only the key "messageAlreadyOpen" is used. Nothing in this getter checks whether
        /// anything is open; it just returns the text.
        /// </summary>
        internal static string messageAlreadyOpen {
            get {
                return ResourceManager.GetString("messageAlreadyOpen", resourceCulture);
            }
        }
        
        /// <summary>
        /// These "Analyzing", "Collecting", "Calculating" and "Processing" keys read as progress
        /// text. Like the others they are plain lookups, so showing them costs one resource lookup
        /// per read.
        /// </summary>
        internal static string messageAnalyzingAvailableBIMModelCategories {
            get {
                return ResourceManager.GetString("messageAnalyzingAvailableBIMModelCategories", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key literal keeps the property's spelling, so the resource file entry must be
        /// spelled the same way for the lookup to succeed.
        /// </summary>
        internal static string messageApplicationDoesNotSupprotParameter {
            get {
                return ResourceManager.GetString("messageApplicationDoesNotSupprotParameter", resourceCulture);
            }
        }
        
        /// <summary>
        /// This lookup works like the others, and its result may be null under the fallback rule
        /// described above.
        /// </summary>
        internal static string messageAreaBoundaryLinesHaveBeenAdded {
            get {
                return ResourceManager.GetString("messageAreaBoundaryLinesHaveBeenAdded", resourceCulture);
            }
        }
        
        /// <summary>
        /// The property only returns text. Any check that an area plan is selected happens in the
        /// code that decides to show this message.
        /// </summary>
        internal static string messageAreaPlanMustBeSelected {
            get {
                return ResourceManager.GetString("messageAreaPlanMustBeSelected", resourceCulture);
            }
        }
        
        /// <summary>
        /// messageAssemblyLockedWidthHeight and messageBoxCaptionAssemblyLockedWidthHeight are two
        /// keys. The second, by its name, is for a message box caption, so a dialog built from both
        /// performs two independent lookups.
        /// </summary>
        internal static string messageAssemblyLockedWidthHeight {
            get {
                return ResourceManager.GetString("messageAssemblyLockedWidthHeight", resourceCulture);
            }
        }
        
        /// <summary>
        /// The same single-key lookup. Its key is "messageBadToolTipsLine".
        /// </summary>
        internal static string messageBadToolTipsLine {
            get {
                return ResourceManager.GetString("messageBadToolTipsLine", resourceCulture);
            }
        }
        
        /// <summary>
        /// The caption keys (messageBoxCaption...) differ from the body keys only by prefix. Each
        /// still resolves on its own, so a caption can exist in a culture whose body text falls
        /// back to the neutral resources.
        /// </summary>
        internal static string messageBoxCaptionAssemblyLockedWidthHeight {
            get {
                return ResourceManager.GetString("messageBoxCaptionAssemblyLockedWidthHeight", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key literal must keep the exact spelling of the caption's entry. The matching body
        /// key, messageCurrtainWallDoesNotHaveHost, is read by a separate property further down.
        /// </summary>
        internal static string messageBoxCaptionCurrtainWallDoesNotHaveHostError {
            get {
                return ResourceManager.GetString("messageBoxCaptionCurrtainWallDoesNotHaveHostError", resourceCulture);
            }
        }
        
        /// <summary>
        /// The caption for deleting elements is looked up separately from messageDeleteElements and
        /// messageDeletingElement, which are distinct keys.
        /// </summary>
        internal static string messageBoxCaptionDeletingElements {
            get {
                return ResourceManager.GetString("messageBoxCaptionDeletingElements", resourceCulture);
            }
        }
        
        /// <summary>
        /// This caption is read with its own single lookup like every other property here.
        /// </summary>
        internal static string messageBoxCaptionDrawingTable {
            get {
                return ResourceManager.GetString("messageBoxCaptionDrawingTable", resourceCulture);
            }
        }
        
        /// <summary>
        /// Both the caption here and messageExplodeWallMaterialNotFound further down use their own
        /// keys, so they can be edited or translated separately.
        /// </summary>
        internal static string messageBoxCaptionExplodeWallMaterialNotFound {
            get {
                return ResourceManager.GetString("messageBoxCaptionExplodeWallMaterialNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        /// The same pairing applies: this caption pairs by name with
        /// messageExplodeWallNoSingleLayerWallFound, and each is fetched separately.
        /// </summary>
        internal static string messageBoxCaptionExplodeWallNoSingleLayerWallFound {
            get {
                return ResourceManager.GetString("messageBoxCaptionExplodeWallNoSingleLayerWallFound", resourceCulture);
            }
        }
        
        /// <summary>
        /// A generic caption key. Like the others, it returns null if the resource files lack the
        /// key in every culture.
        /// </summary>
        internal static string messageBoxCaptionMessage {
            get {
                return ResourceManager.GetString("messageBoxCaptionMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// This caption key is read the same way and has no paired body property in this part of
        /// the class.
        /// </summary>
        internal static string messageBoxCaptionTerminate {
            get {
                return ResourceManager.GetString("messageBoxCaptionTerminate", resourceCulture);
            }
        }
        
        /// <summary>
        /// The warning caption is fetched by the same mechanism. Any code that reuses it across
        /// dialogs gets the text for the culture current at each read.
        /// </summary>
        internal static string messageBoxCaptionWarning {
            get {
                return ResourceManager.GetString("messageBoxCaptionWarning", resourceCulture);
            }
        }
        
        /// <summary>
        /// messageBoxMultipleCategoriesSelected and messageMultipleCategoriesSelected are two
        /// different keys. Changing the text of one leaves the other unchanged.
        /// </summary>
        internal static string messageBoxMultipleCategoriesSelected {
            get {
                return ResourceManager.GetString("messageBoxMultipleCategoriesSelected", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is a plain lookup. Any category name a caller needs to show alongside it is added
        /// by the caller.
        /// </summary>
        internal static string messageBuiltInCategoryWasNotFound {
            get {
                return ResourceManager.GetString("messageBuiltInCategoryWasNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        /// One of the formula-related keys; messageCouldNotCalculateFormula,
        /// messageFormulaCouldNotBeCalculated and messageFormulaHasInvalidMembers are each separate
        /// entries.
        /// </summary>
        internal static string messageCalculatingFormula {
            get {
                return ResourceManager.GetString("messageCalculatingFormula", resourceCulture);
            }
        }
        
        /// <summary>
        /// The same pattern: this getter reads the resource entry and never touches model elements.
        /// </summary>
        internal static string messageCannotAddElement {
            get {
                return ResourceManager.GetString("messageCannotAddElement", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is a single lookup under the key "messageCannotCheck".
        /// </summary>
        internal static string messageCannotCheck {
            get {
                return ResourceManager.GetString("messageCannotCheck", resourceCulture);
            }
        }
        
        /// <summary>
        /// messageCannotInsertDuct and messageCannotInsertPipe mirror each other but are
        /// independent keys, so editing one leaves the other unchanged.
        /// </summary>
        internal static string messageCannotInsertDuct {
            get {
                return ResourceManager.GetString("messageCannotInsertDuct", resourceCulture);
            }
        }
        
        internal static string messageCannotInsertPipe {
            get {
                return ResourceManager.GetString("messageCannotInsertPipe", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is a plain resource read. The getter itself performs no file or configuration
        /// loading.
        /// </summary>
        internal static string messageCannotLoadConfigurationData {
            get {
                return ResourceManager.GetString("messageCannotLoadConfigurationData", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key keeps the property's exact spelling, so the resource file must use the same
        /// spelling for this entry to be found.
        /// </summary>
        internal static string messageCantConvertIfcGeometryToComplicated {
            get {
                return ResourceManager.GetString("messageCantConvertIfcGeometryToComplicated", resourceCulture);
            }
        }
        
        /// <summary>
        /// The same lookup; see messageFamilyIsNotEditable and messageFamilyEditIsInPlace for
        /// related but separate keys.
        /// </summary>
        internal static string messageCantEditFamily {
            get {
                return ResourceManager.GetString("messageCantEditFamily", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is a single lookup under "messageCantSetLocationPoint".
        /// </summary>
        internal static string messageCantSetLocationPoint {
            get {
                return ResourceManager.GetString("messageCantSetLocationPoint", resourceCulture);
            }
        }
        
        /// <summary>
        /// messageCategoriesNotSupported and messageNotSupprtedCategories are distinct keys with
        /// distinct literals, so each must exist in the resource file under its own spelling.
        /// </summary>
        internal static string messageCategoriesNotSupported {
            get {
                return ResourceManager.GetString("messageCategoriesNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        /// This lookup works like the others. Its result depends only on the key and
        /// resourceCulture.
        /// </summary>
        internal static string messageCategoryFromFileNotFound {
            get {
                return ResourceManager.GetString("messageCategoryFromFileNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is a plain lookup, and reading it has no effect on any file.
        /// </summary>
        internal static string messageCloseFile {
            get {
                return ResourceManager.GetString("messageCloseFile", resourceCulture);
            }
        }
        
        /// <summary>
        /// The "Collecting" keys (parameters, model data, selection data, elements for a category)
        /// are four separate entries, each read on demand.
        /// </summary>
        internal static string messageCollectingAvailableParameters {
            get {
                return ResourceManager.GetString("messageCollectingAvailableParameters", resourceCulture);
            }
        }
        
        internal static string messageCollectingBimDataFromModel {
            get {
                return ResourceManager.GetString("messageCollectingBimDataFromModel", resourceCulture);
            }
        }
        
        internal static string messageCollectingBimDataFromSelection {
            get {
                return ResourceManager.GetString("messageCollectingBimDataFromSelection", resourceCulture);
            }
        }
        
        internal static string messageCollectingBimElementsForCategory {
            get {
                return ResourceManager.GetString("messageCollectingBimElementsForCategory", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is a numbered configuration key that is read like any other, and its meaning comes
        /// only from its stored text.
        /// </summary>
        internal static string messageConfiguration001 {
            get {
                return ResourceManager.GetString("messageConfiguration001", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key literal keeps the property's spelling; a resource entry spelled differently
        /// would not be found.
        /// </summary>
        internal static string messageCopyFromScheduleSuccssesfull {
            get {
                return ResourceManager.GetString("messageCopyFromScheduleSuccssesfull", resourceCulture);
            }
        }
        
        internal static string messageCouldNotCalculateFormula {
            get {
                return ResourceManager.GetString("messageCouldNotCalculateFormula", resourceCulture);
            }
        }
        
        /// <summary>
        /// This getter performs one lookup. Whether a previous family symbol exists is decided by
        /// callers.
        /// </summary>
        internal static string messageCouldNotFindPreviousFamilySymbol {
            get {
                return ResourceManager.GetString("messageCouldNotFindPreviousFamilySymbol", resourceCulture);
            }
        }
        
        /// <summary>
        /// messageCreatedSharedParameter, messageCreateNewSharedParameterSM,
        /// messageExistingSharedParameter and the two delete keys are all independent entries.
        /// </summary>
        internal static string messageCreatedSharedParameter {
            get {
                return ResourceManager.GetString("messageCreatedSharedParameter", resourceCulture);
            }
        }
        
        internal static string messageCreateNewSharedParameterSM {
            get {
                return ResourceManager.GetString("messageCreateNewSharedParameterSM", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the body key that pairs with messageBoxCaptionCurrtainWallDoesNotHaveHostError
        /// above, and it is looked up separately.
        /// </summary>
        internal static string messageCurrtainWallDoesNotHaveHost {
            get {
                return ResourceManager.GetString("messageCurrtainWallDoesNotHaveHost", resourceCulture);
            }
        }
        
        /// <summary>
        /// The same lookup pattern, under the key "messageCutElementOffsetConfigNotFound".
        /// </summary>
        internal static string messageCutElementOffsetConfigNotFound {
            get {
                return ResourceManager.GetString("messageCutElementOffsetConfigNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        /// The three damper keys (no split, unexpected error, no two connectors) are read
        /// independently, one lookup per property read.
        /// </summary>
        internal static string messageDamperInsertNoSplit {
            get {
                return ResourceManager.GetString("messageDamperInsertNoSplit", resourceCulture);
            }
        }
        
        internal static string messageDamperInsertUnexpectedError {
            get {
                return ResourceManager.GetString("messageDamperInsertUnexpectedError", resourceCulture);
            }
        }
        
        internal static string messageDamperNoTwoConnectors {
            get {
                return ResourceManager.GetString("messageDamperNoTwoConnectors", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key literal matches the property name exactly and must match the resource entry.
        /// </summary>
        internal static string messageDataFileContainsDublicatedNames {
            get {
                return ResourceManager.GetString("messageDataFileContainsDublicatedNames", resourceCulture);
            }
        }
        
        internal static string messageDeleteElements {
            get {
                return ResourceManager.GetString("messageDeleteElements", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and messageDeleteSharedParameter differ by more than a suffix, so each needs
        /// its own entry in the resource file.
        /// </summary>
        internal static string messageDeleteSharedParameteeRerun {
            get {
                return ResourceManager.GetString("messageDeleteSharedParameteeRerun", resourceCulture);
            }
        }
        
        internal static string messageDeleteSharedParameter {
            get {
                return ResourceManager.GetString("messageDeleteSharedParameter", resourceCulture);
            }
        }
        
        internal static string messageDeletingElement {
            get {
                return ResourceManager.GetString("messageDeletingElement", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is a single lookup; no interference check runs in this getter.
        /// </summary>
        internal static string messageDoesNotMeetInterferenceRequirements {
            get {
                return ResourceManager.GetString("messageDoesNotMeetInterferenceRequirements", resourceCulture);
            }
        }
        
        /// <summary>
        /// The same lookup, under "messageDragDropIsDisabledInFamilyDocument".
        /// </summary>
        internal static string messageDragDropIsDisabledInFamilyDocument {
            get {
                return ResourceManager.GetString("messageDragDropIsDisabledInFamilyDocument", resourceCulture);
            }
        }
        
        internal static string messageDublicatedRow {
            get {
                return ResourceManager.GetString("messageDublicatedRow", resourceCulture);
            }
        }
        
        /// <summary>
        /// The inch and millimetre duct-size keys are separate, and the pipe-size keys further down
        /// follow the same split. Callers choose which one to read.
        /// </summary>
        internal static string messageDuctSizeMustBeInInches {
            get {
                return ResourceManager.GetString("messageDuctSizeMustBeInInches", resourceCulture);
            }
        }
        
        internal static string messageDuctSizeMustBeInMilimeters {
            get {
                return ResourceManager.GetString("messageDuctSizeMustBeInMilimeters", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is a single lookup with the same fallback and null behaviour as the others.
        /// </summary>
        internal static string messageDuctTypeNotFound {
            get {
                return ResourceManager.GetString("messageDuctTypeNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        /// messageElementDoesNotContainSolids and messageElementWithoutSolids are distinct keys
        /// even though their names are close.
        /// </summary>
        internal static string messageElementDoesNotContainSolids {
            get {
                return ResourceManager.GetString("messageElementDoesNotContainSolids", resourceCulture);
            }
        }
        
        internal static string messageElementIsInvalidForTypeChange {
            get {
                return ResourceManager.GetString("messageElementIsInvalidForTypeChange", resourceCulture);
            }
        }
        
        internal static string messageElementNotFound {
            get {
                return ResourceManager.GetString("messageElementNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        /// The same pattern: one GetString call with the property's own key.
        /// </summary>
        internal static string messageElementOffsetIsOutOfSpace {
            get {
                return ResourceManager.GetString("messageElementOffsetIsOutOfSpace", resourceCulture);
            }
        }
        
        /// <summary>
        /// messageElementsOfCategoryFailedToProceed and messageElementsOfCategoryProceeded are read
        /// separately, so a summary showing both performs two lookups.
        /// </summary>
        internal static string messageElementsOfCategoryFailedToProceed {
            get {
                return ResourceManager.GetString("messageElementsOfCategoryFailedToProceed", resourceCulture);
            }
        }
        
        internal static string messageElementsOfCategoryProceeded {
            get {
                return ResourceManager.GetString("messageElementsOfCategoryProceeded", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is a plain lookup under "messageElementSolidCountToBig". Any numeric limit is not
        /// applied here.
        /// </summary>
        internal static string messageElementSolidCountToBig {
            get {
                return ResourceManager.GetString("messageElementSolidCountToBig", resourceCulture);
            }
        }
        
        internal static string messageElementWithoutSolids {
            get {
                return ResourceManager.GetString("messageElementWithoutSolids", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key literal keeps the property's spelling exactly.
        /// </summary>
        internal static string messageElementWithouUnitWeight {
            get {
                return ResourceManager.GetString("messageElementWithouUnitWeight", resourceCulture);
            }
        }
        
        /// <summary>
        /// The "Enter..." keys that follow are each fetched on their own. The getters do not
        /// validate any name a user types.
        /// </summary>
        internal static string messageEmptyName {
            get {
                return ResourceManager.GetString("messageEmptyName", resourceCulture);
            }
        }
        
        internal static string messageEnterConfigurationName {
            get {
                return ResourceManager.GetString("messageEnterConfigurationName", resourceCulture);
            }
        }
        
        internal static string messageEnterDraftingName {
            get {
                return ResourceManager.GetString("messageEnterDraftingName", resourceCulture);
            }
        }
        
        /// <summary>
        /// messageEnterDraftingName and messageEnterDraftingNameUnique are separate entries, so the
        /// two can be reworded independently.
        /// </summary>
        internal static string messageEnterDraftingNameUnique {
            get {
                return ResourceManager.GetString("messageEnterDraftingNameUnique", resourceCulture);
            }
        }
        
        internal static string messageEnterNewZoneName {
            get {
                return ResourceManager.GetString("messageEnterNewZoneName", resourceCulture);
            }
        }
        
        internal static string messageEnterScheduleName {
            get {
                return ResourceManager.GetString("messageEnterScheduleName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The type-naming name and separator prompts use two keys and two lookups.
        /// </summary>
        internal static string messageEnterTypeNamingNameValue {
            get {
                return ResourceManager.GetString("messageEnterTypeNamingNameValue", resourceCulture);
            }
        }
        
        internal static string messageEnterTypeNamingSeparatorValue {
            get {
                return ResourceManager.GetString("messageEnterTypeNamingSeparatorValue", resourceCulture);
            }
        }
        
        /// <summary>
        /// The gravity-centre error keys (calculating, inserting) and
        /// messageGravityCenterNotCalculated are three distinct entries.
        /// </summary>
        internal static string messageErrorWhileCalculatingGravityCenter {
            get {
                return ResourceManager.GetString("messageErrorWhileCalculatingGravityCenter", resourceCulture);
            }
        }
        
        internal static string messageErrorWhileInsertingGravityCenter {
            get {
                return ResourceManager.GetString("messageErrorWhileInsertingGravityCenter", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is a single lookup under "messageESC2Finish".
        /// </summary>
        internal static string messageESC2Finish {
            get {
                return ResourceManager.GetString("messageESC2Finish", resourceCulture);
            }
        }
        
        internal static string messageExcludedElemenetsFoundReport {
            get {
                return ResourceManager.GetString("messageExcludedElemenetsFoundReport", resourceCulture);
            }
        }
        
        internal static string messageExistingSharedParameter {
            get {
                return ResourceManager.GetString("messageExistingSharedParameter", resourceCulture);
            }
        }
        
        internal static string messageExplodeWallMaterialNotFound {
            get {
                return ResourceManager.GetString("messageExplodeWallMaterialNotFound", resourceCulture);
            }
        }
        
        internal static string messageExplodeWallNoSingleLayerWallFound {
            get {
                return ResourceManager.GetString("messageExplodeWallNoSingleLayerWallFound", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is a plain lookup. The getter does not check any distance factor.
        /// </summary>
        internal static string messageFactorOfDistanceGtZero {
            get {
                return ResourceManager.GetString("messageFactorOfDistanceGtZero", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter returns the stored text only and performs no string-to-int conversion.
        /// </summary>
        internal static string messageFailedToConvertStringToInt {
            get {
                return ResourceManager.GetString("messageFailedToConvertStringToInt", resourceCulture);
            }
        }
        
        internal static string messageFailedToOpenConfiguration {
            get {
                return ResourceManager.GetString("messageFailedToOpenConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is one of several family-related keys read independently.
        /// </summary>
        internal static string messageFamilyEditIsInPlace {
            get {
                return ResourceManager.GetString("messageFamilyEditIsInPlace", resourceCulture);
            }
        }
        
        internal static string messageFamilyHasNoFacingFlipControls {
            get {
                return ResourceManager.GetString("messageFamilyHasNoFacingFlipControls", resourceCulture);
            }
        }
        
        internal static string messageFamilyInstanceCantHaveTypeAssigned {
            get {
                return ResourceManager.GetString("messageFamilyInstanceCantHaveTypeAssigned", resourceCulture);
            }
        }
        
        internal static string messageFamilyIsNotEditable {
            get {
                return ResourceManager.GetString("messageFamilyIsNotEditable", resourceCulture);
            }
        }
        
        internal static string messageFamilySymbolWasNotRetrieved {
            get {
                return ResourceManager.GetString("messageFamilySymbolWasNotRetrieved", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is a single lookup. Any header or data counts a caller wants shown are added by
        /// that caller.
        /// </summary>
        internal static string messageFileDataCountNotSameAsHeaders {
            get {
                return ResourceManager.GetString("messageFileDataCountNotSameAsHeaders", resourceCulture);
            }
        }
        
        internal static string messageFileNameFormating {
            get {
                return ResourceManager.GetString("messageFileNameFormating", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key literal keeps the property's spelling; a resource entry spelled differently
        /// yields null.
        /// </summary>
        internal static string messageFileNotFoud {
            get {
                return ResourceManager.GetString("messageFileNotFoud", resourceCulture);
            }
        }
        
        internal static string messageFilesForNormativeNotFound {
            get {
                return ResourceManager.GetString("messageFilesForNormativeNotFound", resourceCulture);
            }
        }
        
        internal static string messageFormulaCouldNotBeCalculated {
            get {
                return ResourceManager.GetString("messageFormulaCouldNotBeCalculated", resourceCulture);
            }
        }
        
        /// <summary>
        /// The same lookup pattern, under "messageFormulaHasInvalidMembers".
        /// </summary>
        internal static string messageFormulaHasInvalidMembers {
            get {
                return ResourceManager.GetString("messageFormulaHasInvalidMembers", resourceCulture);
            }
        }
        
        internal static string messageGravityCenterNotCalculated {
            get {
                return ResourceManager.GetString("messageGravityCenterNotCalculated", resourceCulture);
            }
        }
        
        internal static string messageHostIsFaceWall {
            get {
                return ResourceManager.GetString("messageHostIsFaceWall", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is a single lookup with the same culture fallback.
        /// </summary>
        internal static string messageHostNotFoundForFaceBased {
            get {
                return ResourceManager.GetString("messageHostNotFoundForFaceBased", resourceCulture);
            }
        }
        
        internal static string messageInsertedGravityPoints {
            get {
                return ResourceManager.GetString("messageInsertedGravityPoints", resourceCulture);
            }
        }
        
        internal static string messageInstanceInvalidForTypeFormula {
            get {
                return ResourceManager.GetString("messageInstanceInvalidForTypeFormula", resourceCulture);
            }
        }
        
        /// <summary>
        /// The three interference-data keys (invalid elements Pro, invalid hosts, invalid hosts
        /// Pro) are separate entries. The Pro and non-Pro host keys can hold different texts.
        /// </summary>
        internal static string messageInterferenceCheckDataHasInvalidElementsPro {
            get {
                return ResourceManager.GetString("messageInterferenceCheckDataHasInvalidElementsPro", resourceCulture);
            }
        }
        
        internal static string messageInterferenceCheckDataHasInvalidHosts {
            get {
                return ResourceManager.GetString("messageInterferenceCheckDataHasInvalidHosts", resourceCulture);
            }
        }
        
        internal static string messageInterferenceCheckDataHasInvalidHostsPro {
            get {
                return ResourceManager.GetString("messageInterferenceCheckDataHasInvalidHostsPro", resourceCulture);
            }
        }
        
        /// <summary>
        /// The three "Intersecting..." keys are independent lookups.
        /// </summary>
        internal static string messageIntersectingCylindrical {
            get {
                return ResourceManager.GetString("messageIntersectingCylindrical", resourceCulture);
            }
        }
        
        internal static string messageIntersectingHorizontalHostNotVertical {
            get {
                return ResourceManager.GetString("messageIntersectingHorizontalHostNotVertical", resourceCulture);
            }
        }
        
        internal static string messageIntersectingIntersectingRuledFace {
            get {
                return ResourceManager.GetString("messageIntersectingIntersectingRuledFace", resourceCulture);
            }
        }
        
        internal static string messageIntersectionNotFoundForLocationLine {
            get {
                return ResourceManager.GetString("messageIntersectionNotFoundForLocationLine", resourceCulture);
            }
        }
        
        internal static string messageInvalidElementsForElementChangeFound {
            get {
                return ResourceManager.GetString("messageInvalidElementsForElementChangeFound", resourceCulture);
            }
        }
        
        /// <summary>
        /// A short generic key that is read like all the rest.
        /// </summary>
        internal static string messageInvalidValue {
            get {
                return ResourceManager.GetString("messageInvalidValue", resourceCulture);
            }
        }
        
        internal static string messageLoadFilterError {
            get {
                return ResourceManager.GetString("messageLoadFilterError", resourceCulture);
            }
        }
        
        internal static string messageMarkingElements {
            get {
                return ResourceManager.GetString("messageMarkingElements", resourceCulture);
            }
        }
        
        internal static string messageMaterialNotFound {
            get {
                return ResourceManager.GetString("messageMaterialNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is a single lookup under "messageMepCurveSplitToShort". The getter measures
        /// nothing.
        /// </summary>
        internal static string messageMepCurveSplitToShort {
            get {
                return ResourceManager.GetString("messageMepCurveSplitToShort", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and messageOffsetInterferenceJoinOpeningsSettingsNotFound further down have
        /// different literals, so they read two different resource entries, and each must exist
        /// under its exact spelling.
        /// </summary>
        internal static string messagemessageOffsetInterferenceJoinOpeningsSettingsNotFouns {
            get {
                return ResourceManager.GetString("messagemessageOffsetInterferenceJoinOpeningsSettingsNotFouns", resourceCulture);
            }
        }
        
        internal static string messageMissingCategories {
            get {
                return ResourceManager.GetString("messageMissingCategories", resourceCulture);
            }
        }
        
        internal static string messageMissingParametersRoomsCategory {
            get {
                return ResourceManager.GetString("messageMissingParametersRoomsCategory", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is a plain lookup; no level comparison happens here.
        /// </summary>
        internal static string messageModelCurvesMustBeInTheSameLevelAsAreaPlan {
            get {
                return ResourceManager.GetString("messageModelCurvesMustBeInTheSameLevelAsAreaPlan", resourceCulture);
            }
        }
        
        internal static string messageMultipleCategoriesSelected {
            get {
                return ResourceManager.GetString("messageMultipleCategoriesSelected", resourceCulture);
            }
        }
        
        /// <summary>
        /// The same pattern, under "messageMultiScheduleNoElements".
        /// </summary>
        internal static string messageMultiScheduleNoElements {
            get {
                return ResourceManager.GetString("messageMultiScheduleNoElements", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter returns text only and does not test whether a number is positive.
        /// </summary>
        internal static string messageMustBePositiveNumber {
            get {
                return ResourceManager.GetString("messageMustBePositiveNumber", resourceCulture);
            }
        }
        
        internal static string messageMustContainWord {
            get {
                return ResourceManager.GetString("messageMustContainWord", resourceCulture);
            }
        }
        
        internal static string messageNameContainsInvalidCharacters {
            get {
                return ResourceManager.GetString("messageNameContainsInvalidCharacters", resourceCulture);
            }
        }
        
        internal static string messageNamesUseOtherGrids {
            get {
                return ResourceManager.GetString("messageNamesUseOtherGrids", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is a single lookup; the getter does not check whether a document is active.
        /// </summary>
        internal static string messageNoActiveDocument {
            get {
                return ResourceManager.GetString("messageNoActiveDocument", resourceCulture);
            }
        }
        
        internal static string messageNoApropriateElements {
            get {
                return ResourceManager.GetString("messageNoApropriateElements", resourceCulture);
            }
        }
        
        /// <summary>
        /// messageNoCeilingFound, messageNoFloorFound, messageNoRoofFound, messageNoSpaceFound and
        /// messageNoWallFound are five separate keys.
        /// </summary>
        internal static string messageNoCeilingFound {
            get {
                return ResourceManager.GetString("messageNoCeilingFound", resourceCulture);
            }
        }
        
        internal static string messageNoCommonParametersInSelectedElements {
            get {
                return ResourceManager.GetString("messageNoCommonParametersInSelectedElements", resourceCulture);
            }
        }
        
        internal static string messageNoDataToProcess {
            get {
                return ResourceManager.GetString("messageNoDataToProcess", resourceCulture);
            }
        }
        
        internal static string messageNoDesignPoint {
            get {
                return ResourceManager.GetString("messageNoDesignPoint", resourceCulture);
            }
        }
        
        internal static string messageNoElementsInserted {
            get {
                return ResourceManager.GetString("messageNoElementsInserted", resourceCulture);
            }
        }
        
        internal static string messageNoFloorFound {
            get {
                return ResourceManager.GetString("messageNoFloorFound", resourceCulture);
            }
        }
        
        internal static string messageNoGravityPoint {
            get {
                return ResourceManager.GetString("messageNoGravityPoint", resourceCulture);
            }
        }
        
        internal static string messageNoInstanceAreaParamTypeForRoomsCategory {
            get {
                return ResourceManager.GetString("messageNoInstanceAreaParamTypeForRoomsCategory", resourceCulture);
            }
        }
        
        internal static string messageNoInterference {
            get {
                return ResourceManager.GetString("messageNoInterference", resourceCulture);
            }
        }
        
        internal static string messageNoInterferenceSettings {
            get {
                return ResourceManager.GetString("messageNoInterferenceSettings", resourceCulture);
            }
        }
        
        internal static string messageNoLinesSelected {
            get {
                return ResourceManager.GetString("messageNoLinesSelected", resourceCulture);
            }
        }
        
        /// <summary>
        /// The three "NoMoreThan200" keys are separate entries. The getters enforce no count of 200
        /// or any other.
        /// </summary>
        internal static string messageNoMoreThan200Parameters {
            get {
                return ResourceManager.GetString("messageNoMoreThan200Parameters", resourceCulture);
            }
        }
        
        internal static string messageNoMoreThan200Rows {
            get {
                return ResourceManager.GetString("messageNoMoreThan200Rows", resourceCulture);
            }
        }
        
        internal static string messageNoMoreThan200RowsPerPage {
            get {
                return ResourceManager.GetString("messageNoMoreThan200RowsPerPage", resourceCulture);
            }
        }
        
        internal static string messageNoParametersForCreation {
            get {
                return ResourceManager.GetString("messageNoParametersForCreation", resourceCulture);
            }
        }
        
        internal static string messageNoPointBasedGenericSymbols {
            get {
                return ResourceManager.GetString("messageNoPointBasedGenericSymbols", resourceCulture);
            }
        }
        
        internal static string messageNoRelatedElements {
            get {
                return ResourceManager.GetString("messageNoRelatedElements", resourceCulture);
            }
        }
        
        internal static string messageNoRoofFound {
            get {
                return ResourceManager.GetString("messageNoRoofFound", resourceCulture);
            }
        }
        
        /// <summary>
        /// The room-parameter keys for area, floor altitude and floor rough altitude are
        /// independent lookups.
        /// </summary>
        internal static string messageNoRoomParameterForArea {
            get {
                return ResourceManager.GetString("messageNoRoomParameterForArea", resourceCulture);
            }
        }
        
        internal static string messageNoRoomParameterForFloorAltitude {
            get {
                return ResourceManager.GetString("messageNoRoomParameterForFloorAltitude", resourceCulture);
            }
        }
        
        internal static string messageNoRoomParameterForFloorRoughAltitude {
            get {
                return ResourceManager.GetString("messageNoRoomParameterForFloorRoughAltitude", resourceCulture);
            }
        }
        
        internal static string messageNoRules {
            get {
                return ResourceManager.GetString("messageNoRules", resourceCulture);
            }
        }
        
        internal static string messageNoScheduleSavedConf {
            get {
                return ResourceManager.GetString("messageNoScheduleSavedConf", resourceCulture);
            }
        }
        
        internal static string messageNoSelectedElementsInTable {
            get {
                return ResourceManager.GetString("messageNoSelectedElementsInTable", resourceCulture);
            }
        }
        
        internal static string messageNoSpaceFound {
            get {
                return ResourceManager.GetString("messageNoSpaceFound", resourceCulture);
            }
        }
        
        internal static string messageNotAllowedConfigurationNames {
            get {
                return ResourceManager.GetString("messageNotAllowedConfigurationNames", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is a single lookup; no file format is inspected here.
        /// </summary>
        internal static string messageNotASharedParameterFile {
            get {
                return ResourceManager.GetString("messageNotASharedParameterFile", resourceCulture);
            }
        }
        
        internal static string messageNotDouble {
            get {
                return ResourceManager.GetString("messageNotDouble", resourceCulture);
            }
        }
        
        internal static string messageNotLoadedTypes {
            get {
                return ResourceManager.GetString("messageNotLoadedTypes", resourceCulture);
            }
        }
        
        internal static string messageNotSameNumber {
            get {
                return ResourceManager.GetString("messageNotSameNumber", resourceCulture);
            }
        }
        
        internal static string messageNotSameType {
            get {
                return ResourceManager.GetString("messageNotSameType", resourceCulture);
            }
        }
        
        /// <summary>
        /// messageNotSupportedCuttingElement and messageNotSupportedHost are separate keys read one
        /// at a time.
        /// </summary>
        internal static string messageNotSupportedCuttingElement {
            get {
                return ResourceManager.GetString("messageNotSupportedCuttingElement", resourceCulture);
            }
        }
        
        internal static string messageNotSupportedHost {
            get {
                return ResourceManager.GetString("messageNotSupportedHost", resourceCulture);
            }
        }
        
        internal static string messageNotSupprtedCategories {
            get {
                return ResourceManager.GetString("messageNotSupprtedCategories", resourceCulture);
            }
        }
        
        internal static string messageNoVirtualGroupsInProject {
            get {
                return ResourceManager.GetString("messageNoVirtualGroupsInProject", resourceCulture);
            }
        }
        
        internal static string messageNoWallFound {
            get {
                return ResourceManager.GetString("messageNoWallFound", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the second offset-interference settings key. Its literal is distinct from
        /// messagemessageOffsetInterferenceJoinOpeningsSettingsNotFouns, so the two properties can
        /// return different texts.
        /// </summary>
        internal static string messageOffsetInterferenceJoinOpeningsSettingsNotFound {
            get {
                return ResourceManager.GetString("messageOffsetInterferenceJoinOpeningsSettingsNotFound", resourceCulture);
            }
        }
        
        internal static string messageOmniClassFileNotFoundPleaseSelect {
            get {
                return ResourceManager.GetString("messageOmniClassFileNotFoundPleaseSelect", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key literal keeps the property's spelling exactly.
        /// </summary>
        internal static string messageOpeingIsToSmallByConfiguration {
            get {
                return ResourceManager.GetString("messageOpeingIsToSmallByConfiguration", resourceCulture);
            }
        }
        
        internal static string messageOpenedVariousFiles {
            get {
                return ResourceManager.GetString("messageOpenedVariousFiles", resourceCulture);
            }
        }
        
        internal static string messageParallelToLocationLine {
            get {
                return ResourceManager.GetString("messageParallelToLocationLine", resourceCulture);
            }
        }
        
        internal static string messageParameterDoesNotExist {
            get {
                return ResourceManager.GetString("messageParameterDoesNotExist", resourceCulture);
            }
        }
        
        internal static string messageParameterForElementNotFound {
            get {
                return ResourceManager.GetString("messageParameterForElementNotFound", resourceCulture);
            }
        }
        
        internal static string messageParameterNotCreated {
            get {
                return ResourceManager.GetString("messageParameterNotCreated", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is a single lookup; the getter performs no picking or selection.
        /// </summary>
        internal static string messagePickAWall {
            get {
                return ResourceManager.GetString("messagePickAWall", resourceCulture);
            }
        }
        
        internal static string messagePipeSizeMustBeInInches {
            get {
                return ResourceManager.GetString("messagePipeSizeMustBeInInches", resourceCulture);
            }
        }
        
        internal static string messagePipeSizeMustBeInMilimeters {
            get {
                return ResourceManager.GetString("messagePipeSizeMustBeInMilimeters", resourceCulture);
            }
        }
        
        internal static string messagePipeTypeNotFound {
            get {
                return ResourceManager.GetString("messagePipeTypeNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        /// The "Please..." keys below are each fetched independently, one GetString call per read.
        /// </summary>
        internal static string messagePleaseEnterName {
            get {
                return ResourceManager.GetString("messagePleaseEnterName", resourceCulture);
            }
        }
        
        internal static string messagePleaseMapParameter {
            get {
                return ResourceManager.GetString("messagePleaseMapParameter", resourceCulture);
            }
        }
        
        /// <summary>
        /// The same pattern, under "messagePleaseSelectedModelCurvesAreNotContinuous".
        /// </summary>
        internal static string messagePleaseSelectedModelCurvesAreNotContinuous {
            get {
                return ResourceManager.GetString("messagePleaseSelectedModelCurvesAreNotContinuous", resourceCulture);
            }
        }
        
        internal static string messagePleaseSelectElementInSpace {
            get {
                return ResourceManager.GetString("messagePleaseSelectElementInSpace", resourceCulture);
            }
        }
        
        internal static string messagePleaseSelectElements {
            get {
                return ResourceManager.GetString("messagePleaseSelectElements", resourceCulture);
            }
        }
        
        internal static string messagePleaseSelectGroup {
            get {
                return ResourceManager.GetString("messagePleaseSelectGroup", resourceCulture);
            }
        }
        
        internal static string messagePleaseSelectOneDataRow {
            get {
                return ResourceManager.GetString("messagePleaseSelectOneDataRow", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key literal keeps the property's spelling, and the resource file must match it.
        /// </summary>
        internal static string messagePleaseSelectOnlyOneCartegory {
            get {
                return ResourceManager.GetString("messagePleaseSelectOnlyOneCartegory", resourceCulture);
            }
        }
        
        internal static string messagePleaseSelectOnlyOneRow {
            get {
                return ResourceManager.GetString("messagePleaseSelectOnlyOneRow", resourceCulture);
            }
        }
        
        internal static string messagePleaseSelectParameterGroup {
            get {
                return ResourceManager.GetString("messagePleaseSelectParameterGroup", resourceCulture);
            }
        }
        
        internal static string messagePleaseSelectParameterType {
            get {
                return ResourceManager.GetString("messagePleaseSelectParameterType", resourceCulture);
            }
        }
        
        /// <summary>
        /// messagePreparingData and messageProcessingData are separate entries, so a progress
        /// display can switch between them with two independent lookups.
        /// </summary>
        internal static string messagePreparingData {
            get {
                return ResourceManager.GetString("messagePreparingData", resourceCulture);
            }
        }
        
        internal static string messageProblematicElementsFound {
            get {
                return ResourceManager.GetString("messageProblematicElementsFound", resourceCulture);
            }
        }
        
        internal static string messageProcessingData {
            get {
                return ResourceManager.GetString("messageProcessingData", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is a plain lookup under "messageProjectInfoDataNotAccessible".
        /// </summary>
        internal static string messageProjectInfoDataNotAccessible {
            get {
                return ResourceManager.GetString("messageProjectInfoDataNotAccessible", resourceCulture);
            }
        }
        
        internal static string messagePseudoMarks {
            get {
                return ResourceManager.GetString("messagePseudoMarks", resourceCulture);
            }
        }
        
        /// <summary>
        /// The last accessor in this part of the class; it reads "messageRangePipeNotRecognized"
        /// with the same culture and fallback behaviour as every property above.
        /// </summary>
        internal static string messageRangePipeNotRecognized {
            get {
                return ResourceManager.GetString("messageRangePipeNotRecognized", resourceCulture);
            }
        }
    }
}
