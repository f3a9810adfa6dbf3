namespace EltaTo.Revit.Extentions.Resources.EltaTo.Revit.Extentions {
    /// <summary>
    ///   Třída prostředku zajišťující vyhledávání lokalizovaných řetězců atd.
    /// </summary>
    // Tato třída je automaticky generována třídou StronglyTypedResourceBuilder
    // třídou pomocí nástroje, například ResGen nebo Visual Studio.
    // Pro přidání nebo odebrání člena upravte soubor .ResX a pak spusťte ResGen
    // znovu, nebo sestavte projekt VS.
    internal partial class Ac_Revit_Extentions_MuiResource {
        
        internal static string globalCaptionCalculatingWalls {
            get {
                return ResourceManager.GetString("globalCaptionCalculatingWalls", resourceCulture);
            }
        }
        
        internal static string globalCaptionCalculationElevation {
            get {
                return ResourceManager.GetString("globalCaptionCalculationElevation", resourceCulture);
            }
        }
        
        internal static string globalCaptionCalculationSystemLevel {
            get {
                return ResourceManager.GetString("globalCaptionCalculationSystemLevel", resourceCulture);
            }
        }
        
        internal static string globalCaptionCalculationSystemProject {
            get {
                return ResourceManager.GetString("globalCaptionCalculationSystemProject", resourceCulture);
            }
        }
        
        internal static string globalCaptionCalculationSystemShared {
            get {
                return ResourceManager.GetString("globalCaptionCalculationSystemShared", resourceCulture);
            }
        }
        
        internal static string globalCaptionCalculationTypeBottom {
            get {
                return ResourceManager.GetString("globalCaptionCalculationTypeBottom", resourceCulture);
            }
        }
        
        internal static string globalCaptionCalculationTypeCenter {
            get {
                return ResourceManager.GetString("globalCaptionCalculationTypeCenter", resourceCulture);
            }
        }
        
        internal static string globalCaptionCalculationTypeTop {
            get {
                return ResourceManager.GetString("globalCaptionCalculationTypeTop", resourceCulture);
            }
        }
        
        internal static string globalCaptionCategory {
            get {
                return ResourceManager.GetString("globalCaptionCategory", resourceCulture);
            }
        }
        
        internal static string globalCaptionCategoryName {
            get {
                return ResourceManager.GetString("globalCaptionCategoryName", resourceCulture);
            }
        }
        
        internal static string globalCaptionCategoryNames {
            get {
                return ResourceManager.GetString("globalCaptionCategoryNames", resourceCulture);
            }
        }
        
        internal static string globalCaptionCategoryToCut {
            get {
                return ResourceManager.GetString("globalCaptionCategoryToCut", resourceCulture);
            }
        }
        
        internal static string globalCaptionCenter {
            get {
                return ResourceManager.GetString("globalCaptionCenter", resourceCulture);
            }
        }
        
        internal static string globalCaptionChange {
            get {
                return ResourceManager.GetString("globalCaptionChange", resourceCulture);
            }
        }
        
        internal static string globalCaptionChangeCutOffset {
            get {
                return ResourceManager.GetString("globalCaptionChangeCutOffset", resourceCulture);
            }
        }
        
        internal static string globalCaptionChangeDimension {
            get {
                return ResourceManager.GetString("globalCaptionChangeDimension", resourceCulture);
            }
        }
        
        internal static string globalCaptionChangedOpeningSymbol {
            get {
                return ResourceManager.GetString("globalCaptionChangedOpeningSymbol", resourceCulture);
            }
        }
        
        internal static string globalCaptionChangedServiceType {
            get {
                return ResourceManager.GetString("globalCaptionChangedServiceType", resourceCulture);
            }
        }
        
        internal static string globalCaptionChangedSystemClassification {
            get {
                return ResourceManager.GetString("globalCaptionChangedSystemClassification", resourceCulture);
            }
        }
        
        internal static string globalCaptionChangedSystemName {
            get {
                return ResourceManager.GetString("globalCaptionChangedSystemName", resourceCulture);
            }
        }
        
        internal static string globalCaptionChangedSystemType {
            get {
                return ResourceManager.GetString("globalCaptionChangedSystemType", resourceCulture);
            }
        }
        
        internal static string globalCaptionChangedType {
            get {
                return ResourceManager.GetString("globalCaptionChangedType", resourceCulture);
            }
        }
        
        internal static string globalCaptionChangeHost {
            get {
                return ResourceManager.GetString("globalCaptionChangeHost", resourceCulture);
            }
        }
        
        internal static string globalCaptionChangeInsulationThickness {
            get {
                return ResourceManager.GetString("globalCaptionChangeInsulationThickness", resourceCulture);
            }
        }
        
        internal static string globalCaptionChangePosition {
            get {
                return ResourceManager.GetString("globalCaptionChangePosition", resourceCulture);
            }
        }
        
        internal static string globalCaptionChangePositionAndSize {
            get {
                return ResourceManager.GetString("globalCaptionChangePositionAndSize", resourceCulture);
            }
        }
        
        internal static string globalCaptionChangePositionAndType {
            get {
                return ResourceManager.GetString("globalCaptionChangePositionAndType", resourceCulture);
            }
        }
        
        internal static string globalCaptionChangeShape {
            get {
                return ResourceManager.GetString("globalCaptionChangeShape", resourceCulture);
            }
        }
        
        internal static string globalCaptionChild {
            get {
                return ResourceManager.GetString("globalCaptionChild", resourceCulture);
            }
        }
        
        internal static string globalCaptionChildCategory {
            get {
                return ResourceManager.GetString("globalCaptionChildCategory", resourceCulture);
            }
        }
        
        internal static string globalCaptionChildFamily {
            get {
                return ResourceManager.GetString("globalCaptionChildFamily", resourceCulture);
            }
        }
        
        internal static string globalCaptionChildID {
            get {
                return ResourceManager.GetString("globalCaptionChildID", resourceCulture);
            }
        }
        
        internal static string globalCaptionChildMark {
            get {
                return ResourceManager.GetString("globalCaptionChildMark", resourceCulture);
            }
        }
        
        internal static string globalCaptionChildType {
            get {
                return ResourceManager.GetString("globalCaptionChildType", resourceCulture);
            }
        }
        
        internal static string globalCaptionCollectingWalls {
            get {
                return ResourceManager.GetString("globalCaptionCollectingWalls", resourceCulture);
            }
        }
        
        internal static string globalCaptionCommon {
            get {
                return ResourceManager.GetString("globalCaptionCommon", resourceCulture);
            }
        }
        
        internal static string globalCaptionCommonData {
            get {
                return ResourceManager.GetString("globalCaptionCommonData", resourceCulture);
            }
        }
        
        internal static string globalCaptionCompass {
            get {
                return ResourceManager.GetString("globalCaptionCompass", resourceCulture);
            }
        }
        
        internal static string globalCaptionCompass16Point {
            get {
                return ResourceManager.GetString("globalCaptionCompass16Point", resourceCulture);
            }
        }
        
        internal static string globalCaptionCompass8Point {
            get {
                return ResourceManager.GetString("globalCaptionCompass8Point", resourceCulture);
            }
        }
        
        internal static string globalCaptionConfigurationData {
            get {
                return ResourceManager.GetString("globalCaptionConfigurationData", resourceCulture);
            }
        }
        
        internal static string globalCaptionConstraints {
            get {
                return ResourceManager.GetString("globalCaptionConstraints", resourceCulture);
            }
        }
        
        internal static string globalCaptionCosts {
            get {
                return ResourceManager.GetString("globalCaptionCosts", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreated {
            get {
                return ResourceManager.GetString("globalCaptionCreated", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreatedDamper {
            get {
                return ResourceManager.GetString("globalCaptionCreatedDamper", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreateNew {
            get {
                return ResourceManager.GetString("globalCaptionCreateNew", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreateNewDamper {
            get {
                return ResourceManager.GetString("globalCaptionCreateNewDamper", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreateNewInfinityBIMParameters {
            get {
                return ResourceManager.GetString("globalCaptionCreateNewInfinityBIMParameters", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreateNewSharedParameter {
            get {
                return ResourceManager.GetString("globalCaptionCreateNewSharedParameter", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreateNewSharedParameterItem {
            get {
                return ResourceManager.GetString("globalCaptionCreateNewSharedParameterItem", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreateSharedParameter {
            get {
                return ResourceManager.GetString("globalCaptionCreateSharedParameter", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreatingWalls {
            get {
                return ResourceManager.GetString("globalCaptionCreatingWalls", resourceCulture);
            }
        }
        
        internal static string globalCaptionCreatingWallsOf {
            get {
                return ResourceManager.GetString("globalCaptionCreatingWallsOf", resourceCulture);
            }
        }
        
        internal static string globalCaptionCurtainWallAsWindow {
            get {
                return ResourceManager.GetString("globalCaptionCurtainWallAsWindow", resourceCulture);
            }
        }
        
        internal static string globalCaptionCurveType {
            get {
                return ResourceManager.GetString("globalCaptionCurveType", resourceCulture);
            }
        }
        
        internal static string globalCaptionCutElementOffsetConfigNotFound {
            get {
                return ResourceManager.GetString("globalCaptionCutElementOffsetConfigNotFound", resourceCulture);
            }
        }
        
        internal static string globalCaptionCuttingElementChangedDimensions {
            get {
                return ResourceManager.GetString("globalCaptionCuttingElementChangedDimensions", resourceCulture);
            }
        }
        
        internal static string globalCaptionCuttingElementChangedPosition {
            get {
                return ResourceManager.GetString("globalCaptionCuttingElementChangedPosition", resourceCulture);
            }
        }
        
        internal static string globalCaptionCuttingElementNotFound {
            get {
                return ResourceManager.GetString("globalCaptionCuttingElementNotFound", resourceCulture);
            }
        }
        
        internal static string globalCaptionDefaultConfiguration {
            get {
                return ResourceManager.GetString("globalCaptionDefaultConfiguration", resourceCulture);
            }
        }
        
        internal static string globalCaptionDefaultElevation {
            get {
                return ResourceManager.GetString("globalCaptionDefaultElevation", resourceCulture);
            }
        }
        
        internal static string globalCaptionDefaultFaceOffset {
            get {
                return ResourceManager.GetString("globalCaptionDefaultFaceOffset", resourceCulture);
            }
        }
        
        internal static string globalCaptionDefaultPostfix {
            get {
                return ResourceManager.GetString("globalCaptionDefaultPostfix", resourceCulture);
            }
        }
        
        internal static string globalCaptionDelete {
            get {
                return ResourceManager.GetString("globalCaptionDelete", resourceCulture);
            }
        }
        
        internal static string globalCaptionDeleted {
            get {
                return ResourceManager.GetString("globalCaptionDeleted", resourceCulture);
            }
        }
        
        internal static string globalCaptionDeletingWalls {
            get {
                return ResourceManager.GetString("globalCaptionDeletingWalls", resourceCulture);
            }
        }
        
        internal static string globalCaptionDeletingWallsOf {
            get {
                return ResourceManager.GetString("globalCaptionDeletingWallsOf", resourceCulture);
            }
        }
        
        internal static string globalCaptionDepartment {
            get {
                return ResourceManager.GetString("globalCaptionDepartment", resourceCulture);
            }
        }
        
        internal static string globalCaptionDesignPoint {
            get {
                return ResourceManager.GetString("globalCaptionDesignPoint", resourceCulture);
            }
        }
        
        internal static string globalCaptionDesingPoint {
            get {
                return ResourceManager.GetString("globalCaptionDesingPoint", resourceCulture);
            }
        }
        
        internal static string globalCaptionDiagonal {
            get {
                return ResourceManager.GetString("globalCaptionDiagonal", resourceCulture);
            }
        }
        
        internal static string globalCaptionDiffuserDistancesStartEnd {
            get {
                return ResourceManager.GetString("globalCaptionDiffuserDistancesStartEnd", resourceCulture);
            }
        }
        
        internal static string globalCaptionDiffuserDistributionArea {
            get {
                return ResourceManager.GetString("globalCaptionDiffuserDistributionArea", resourceCulture);
            }
        }
        
        internal static string globalCaptionDiffuserDistributionPlaning {
            get {
                return ResourceManager.GetString("globalCaptionDiffuserDistributionPlaning", resourceCulture);
            }
        }
        
        internal static string globalCaptionDistance {
            get {
                return ResourceManager.GetString("globalCaptionDistance", resourceCulture);
            }
        }
        
        internal static string globalCaptionDistancesRoundTo {
            get {
                return ResourceManager.GetString("globalCaptionDistancesRoundTo", resourceCulture);
            }
        }
        
        internal static string globalCaptionDistanceX {
            get {
                return ResourceManager.GetString("globalCaptionDistanceX", resourceCulture);
            }
        }
        
        internal static string globalCaptionDistanceY {
            get {
                return ResourceManager.GetString("globalCaptionDistanceY", resourceCulture);
            }
        }
        
        internal static string globalCaptionDistibutionPipe {
            get {
                return ResourceManager.GetString("globalCaptionDistibutionPipe", resourceCulture);
            }
        }
        
        internal static string globalCaptionDistributeByCalculatedThrow {
            get {
                return ResourceManager.GetString("globalCaptionDistributeByCalculatedThrow", resourceCulture);
            }
        }
        
        internal static string globalCaptionDistributionBy {
            get {
                return ResourceManager.GetString("globalCaptionDistributionBy", resourceCulture);
            }
        }
        
        internal static string globalCaptionDistributionFitting {
            get {
                return ResourceManager.GetString("globalCaptionDistributionFitting", resourceCulture);
            }
        }
        
        internal static string globalCaptionDistributionFittingDescription {
            get {
                return ResourceManager.GetString("globalCaptionDistributionFittingDescription", resourceCulture);
            }
        }
        
        internal static string globalCaptionDistributionFittingDescriptionWithoutNumber {
            get {
                return ResourceManager.GetString("globalCaptionDistributionFittingDescriptionWithoutNumber", resourceCulture);
            }
        }
        
        internal static string globalCaptionDistributionOn {
            get {
                return ResourceManager.GetString("globalCaptionDistributionOn", resourceCulture);
            }
        }
        
        internal static string globalCaptionDocument {
            get {
                return ResourceManager.GetString("globalCaptionDocument", resourceCulture);
            }
        }
        
        internal static string globalCaptionDoesNotMeetInterferenceRequirements {
            get {
                return ResourceManager.GetString("globalCaptionDoesNotMeetInterferenceRequirements", resourceCulture);
            }
        }
        
        internal static string globalCaptionDoorModify {
            get {
                return ResourceManager.GetString("globalCaptionDoorModify", resourceCulture);
            }
        }
        
        internal static string globalCaptionDuplicateWithDetailing {
            get {
                return ResourceManager.GetString("globalCaptionDuplicateWithDetailing", resourceCulture);
            }
        }
        
        internal static string globalCaptionEastShort {
            get {
                return ResourceManager.GetString("globalCaptionEastShort", resourceCulture);
            }
        }
        
        internal static string globalCaptionElementPlacementElevation {
            get {
                return ResourceManager.GetString("globalCaptionElementPlacementElevation", resourceCulture);
            }
        }
        
        internal static string globalCaptionElementPlacementFaceOffset {
            get {
                return ResourceManager.GetString("globalCaptionElementPlacementFaceOffset", resourceCulture);
            }
        }
        
        internal static string globalCaptionElements {
            get {
                return ResourceManager.GetString("globalCaptionElements", resourceCulture);
            }
        }
        
        internal static string globalCaptionElevation {
            get {
                return ResourceManager.GetString("globalCaptionElevation", resourceCulture);
            }
        }
        
        internal static string globalCaptionEmptyPlus {
            get {
                return ResourceManager.GetString("globalCaptionEmptyPlus", resourceCulture);
            }
        }
        
        internal static string globalCaptionEnd {
            get {
                return ResourceManager.GetString("globalCaptionEnd", resourceCulture);
            }
        }
        
        internal static string globalCaptionEndPoint {
            get {
                return ResourceManager.GetString("globalCaptionEndPoint", resourceCulture);
            }
        }
        
        internal static string globalCaptionFamily {
            get {
                return ResourceManager.GetString("globalCaptionFamily", resourceCulture);
            }
        }
        
        internal static string globalCaptionFileName {
            get {
                return ResourceManager.GetString("globalCaptionFileName", resourceCulture);
            }
        }
        
        internal static string globalCaptionFiles {
            get {
                return ResourceManager.GetString("globalCaptionFiles", resourceCulture);
            }
        }
        
        internal static string globalCaptionFlippedMirrored {
            get {
                return ResourceManager.GetString("globalCaptionFlippedMirrored", resourceCulture);
            }
        }
        
        internal static string globalCaptionFunctionality {
            get {
                return ResourceManager.GetString("globalCaptionFunctionality", resourceCulture);
            }
        }
        
        internal static string globalCaptionFunctionName {
            get {
                return ResourceManager.GetString("globalCaptionFunctionName", resourceCulture);
            }
        }
        
        internal static string globalCaptionGapDistance {
            get {
                return ResourceManager.GetString("globalCaptionGapDistance", resourceCulture);
            }
        }
        
        internal static string globalCaptionGetAllData {
            get {
                return ResourceManager.GetString("globalCaptionGetAllData", resourceCulture);
            }
        }
        
        internal static string globalCaptionGroup {
            get {
                return ResourceManager.GetString("globalCaptionGroup", resourceCulture);
            }
        }
        
        internal static string globalCaptionGroupID {
            get {
                return ResourceManager.GetString("globalCaptionGroupID", resourceCulture);
            }
        }
        
        internal static string globalCaptionGroupName {
            get {
                return ResourceManager.GetString("globalCaptionGroupName", resourceCulture);
            }
        }
        
        internal static string globalCaptionHorizontal {
            get {
                return ResourceManager.GetString("globalCaptionHorizontal", resourceCulture);
            }
        }
        
        internal static string globalCaptionHost {
            get {
                return ResourceManager.GetString("globalCaptionHost", resourceCulture);
            }
        }
        
        internal static string globalCaptionHostCategory {
            get {
                return ResourceManager.GetString("globalCaptionHostCategory", resourceCulture);
            }
        }
        
        internal static string globalCaptionHostComments {
            get {
                return ResourceManager.GetString("globalCaptionHostComments", resourceCulture);
            }
        }
        
        internal static string globalCaptionHostElementNotFound {
            get {
                return ResourceManager.GetString("globalCaptionHostElementNotFound", resourceCulture);
            }
        }
        
        internal static string globalCaptionHostFamily {
            get {
                return ResourceManager.GetString("globalCaptionHostFamily", resourceCulture);
            }
        }
        
        internal static string globalCaptionHostID {
            get {
                return ResourceManager.GetString("globalCaptionHostID", resourceCulture);
            }
        }
        
        internal static string globalCaptionHostIsFaceWall {
            get {
                return ResourceManager.GetString("globalCaptionHostIsFaceWall", resourceCulture);
            }
        }
        
        internal static string globalCaptionHostKeynote {
            get {
                return ResourceManager.GetString("globalCaptionHostKeynote", resourceCulture);
            }
        }
        
        internal static string globalCaptionHostMark {
            get {
                return ResourceManager.GetString("globalCaptionHostMark", resourceCulture);
            }
        }
        
        internal static string globalCaptionHostType {
            get {
                return ResourceManager.GetString("globalCaptionHostType", resourceCulture);
            }
        }
        
        internal static string globalCaptionHostTypeAssemblyCode {
            get {
                return ResourceManager.GetString("globalCaptionHostTypeAssemblyCode", resourceCulture);
            }
        }
        
        internal static string globalCaptionHostTypeDescription {
            get {
                return ResourceManager.GetString("globalCaptionHostTypeDescription", resourceCulture);
            }
        }
        
        internal static string globalCaptionHostTypeFireRating {
            get {
                return ResourceManager.GetString("globalCaptionHostTypeFireRating", resourceCulture);
            }
        }
        
        internal static string globalCaptionHostTypeManufacturer {
            get {
                return ResourceManager.GetString("globalCaptionHostTypeManufacturer", resourceCulture);
            }
        }
        
        internal static string globalCaptionHostTypeMark {
            get {
                return ResourceManager.GetString("globalCaptionHostTypeMark", resourceCulture);
            }
        }
        
        internal static string globalCaptionId {
            get {
                return ResourceManager.GetString("globalCaptionId", resourceCulture);
            }
        }
        
        internal static string globalCaptionIDCutOpening {
            get {
                return ResourceManager.GetString("globalCaptionIDCutOpening", resourceCulture);
            }
        }
        
        internal static string globalCaptionIncludeAngle {
            get {
                return ResourceManager.GetString("globalCaptionIncludeAngle", resourceCulture);
            }
        }
        
        internal static string globalCaptionIncludeCompass {
            get {
                return ResourceManager.GetString("globalCaptionIncludeCompass", resourceCulture);
            }
        }
        
        internal static string globalCaptionInsertFamilyType {
            get {
                return ResourceManager.GetString("globalCaptionInsertFamilyType", resourceCulture);
            }
        }
        
        internal static string globalCaptionInsertOpeningsToWalls {
            get {
                return ResourceManager.GetString("globalCaptionInsertOpeningsToWalls", resourceCulture);
            }
        }
        
        internal static string globalCaptionInsertRule {
            get {
                return ResourceManager.GetString("globalCaptionInsertRule", resourceCulture);
            }
        }
        
        internal static string globalCaptionInstanceBinding {
            get {
                return ResourceManager.GetString("globalCaptionInstanceBinding", resourceCulture);
            }
        }
        
        internal static string globalCaptionInsulationNotFound {
            get {
                return ResourceManager.GetString("globalCaptionInsulationNotFound", resourceCulture);
            }
        }
        
        internal static string globalCaptionInsulationThickness {
            get {
                return ResourceManager.GetString("globalCaptionInsulationThickness", resourceCulture);
            }
        }
        
        internal static string globalCaptionInsulationType {
            get {
                return ResourceManager.GetString("globalCaptionInsulationType", resourceCulture);
            }
        }
        
        internal static string globalCaptionIntersectingCylindrical {
            get {
                return ResourceManager.GetString("globalCaptionIntersectingCylindrical", resourceCulture);
            }
        }
        
        internal static string globalCaptionIntersectingHorizontalHostNotVertical {
            get {
                return ResourceManager.GetString("globalCaptionIntersectingHorizontalHostNotVertical", resourceCulture);
            }
        }
        
        internal static string globalCaptionIntersectingRuledFace {
            get {
                return ResourceManager.GetString("globalCaptionIntersectingRuledFace", resourceCulture);
            }
        }
        
        internal static string globalCaptionIntersectionNotFoundForLocationLine {
            get {
                return ResourceManager.GetString("globalCaptionIntersectionNotFoundForLocationLine", resourceCulture);
            }
        }
        
        internal static string globalCaptionInvalid {
            get {
                return ResourceManager.GetString("globalCaptionInvalid", resourceCulture);
            }
        }
        
        internal static string globalCaptionInvalidChangeType {
            get {
                return ResourceManager.GetString("globalCaptionInvalidChangeType", resourceCulture);
            }
        }
        
        internal static string globalCaptionInvalidIntersection {
            get {
                return ResourceManager.GetString("globalCaptionInvalidIntersection", resourceCulture);
            }
        }
        
        internal static string globalCaptionInvalidReport {
            get {
                return ResourceManager.GetString("globalCaptionInvalidReport", resourceCulture);
            }
        }
        
        internal static string globalCaptionInvisiblePoint {
            get {
                return ResourceManager.GetString("globalCaptionInvisiblePoint", resourceCulture);
            }
        }
        
        internal static string globalCaptionIsCuttable {
            get {
                return ResourceManager.GetString("globalCaptionIsCuttable", resourceCulture);
            }
        }
        
        internal static string globalCaptionIsInstance {
            get {
                return ResourceManager.GetString("globalCaptionIsInstance", resourceCulture);
            }
        }
        
        internal static string globalCaptionItemsLeft {
            get {
                return ResourceManager.GetString("globalCaptionItemsLeft", resourceCulture);
            }
        }
        
        internal static string globalCaptionItemsRead {
            get {
                return ResourceManager.GetString("globalCaptionItemsRead", resourceCulture);
            }
        }
        
        internal static string globalCaptionItemsSelected {
            get {
                return ResourceManager.GetString("globalCaptionItemsSelected", resourceCulture);
            }
        }
        
        internal static string globalCaptionJustification {
            get {
                return ResourceManager.GetString("globalCaptionJustification", resourceCulture);
            }
        }
        
        internal static string globalCaptionLayoutDirection {
            get {
                return ResourceManager.GetString("globalCaptionLayoutDirection", resourceCulture);
            }
        }
        
        internal static string globalCaptionLayoutRule {
            get {
                return ResourceManager.GetString("globalCaptionLayoutRule", resourceCulture);
            }
        }
        
        internal static string globalCaptionLayoutValue {
            get {
                return ResourceManager.GetString("globalCaptionLayoutValue", resourceCulture);
            }
        }
        
        internal static string globalCaptionLeft {
            get {
                return ResourceManager.GetString("globalCaptionLeft", resourceCulture);
            }
        }
        
        internal static string globalCaptionLength {
            get {
                return ResourceManager.GetString("globalCaptionLength", resourceCulture);
            }
        }
        
        internal static string globalCaptionLengthXDirection {
            get {
                return ResourceManager.GetString("globalCaptionLengthXDirection", resourceCulture);
            }
        }
        
        internal static string globalCaptionLevel {
            get {
                return ResourceManager.GetString("globalCaptionLevel", resourceCulture);
            }
        }
        
        internal static string globalCaptionLevelSection {
            get {
                return ResourceManager.GetString("globalCaptionLevelSection", resourceCulture);
            }
        }
        
        internal static string globalCaptionLine {
            get {
                return ResourceManager.GetString("globalCaptionLine", resourceCulture);
            }
        }
        
        internal static string globalCaptionLineBreak {
            get {
                return ResourceManager.GetString("globalCaptionLineBreak", resourceCulture);
            }
        }
        
        internal static string globalCaptionLineColor {
            get {
                return ResourceManager.GetString("globalCaptionLineColor", resourceCulture);
            }
        }
        
        internal static string globalCaptionLineWeight {
            get {
                return ResourceManager.GetString("globalCaptionLineWeight", resourceCulture);
            }
        }
        
        internal static string globalCaptionLineWeightForCut {
            get {
                return ResourceManager.GetString("globalCaptionLineWeightForCut", resourceCulture);
            }
        }
        
        internal static string globalCaptionLinkedCuttingElement {
            get {
                return ResourceManager.GetString("globalCaptionLinkedCuttingElement", resourceCulture);
            }
        }
        
        internal static string globalCaptionLinkedFileInstanceNotFound {
            get {
                return ResourceManager.GetString("globalCaptionLinkedFileInstanceNotFound", resourceCulture);
            }
        }
        
        internal static string globalCaptionLinkedHostElement {
            get {
                return ResourceManager.GetString("globalCaptionLinkedHostElement", resourceCulture);
            }
        }
        
        internal static string globalCaptionLinkedWindowDeleted {
            get {
                return ResourceManager.GetString("globalCaptionLinkedWindowDeleted", resourceCulture);
            }
        }
        
        internal static string globalCaptionLockPlacementPar {
            get {
                return ResourceManager.GetString("globalCaptionLockPlacementPar", resourceCulture);
            }
        }
        
        internal static string globalCaptionManageVirtualGrid {
            get {
                return ResourceManager.GetString("globalCaptionManageVirtualGrid", resourceCulture);
            }
        }
        
        internal static string globalCaptionMark {
            get {
                return ResourceManager.GetString("globalCaptionMark", resourceCulture);
            }
        }
        
        internal static string globalCaptionMaterial {
            get {
                return ResourceManager.GetString("globalCaptionMaterial", resourceCulture);
            }
        }
        
        internal static string globalCaptionMaximalAirSpeedInSpace {
            get {
                return ResourceManager.GetString("globalCaptionMaximalAirSpeedInSpace", resourceCulture);
            }
        }
        
        internal static string globalCaptionMaxNumberInXDirection {
            get {
                return ResourceManager.GetString("globalCaptionMaxNumberInXDirection", resourceCulture);
            }
        }
        
        internal static string globalCaptionMaxNumberInYDirection {
            get {
                return ResourceManager.GetString("globalCaptionMaxNumberInYDirection", resourceCulture);
            }
        }
        
        internal static string globalCaptionMechanical {
            get {
                return ResourceManager.GetString("globalCaptionMechanical", resourceCulture);
            }
        }
        
        internal static string globalCaptionMechanicalAirflow {
            get {
                return ResourceManager.GetString("globalCaptionMechanicalAirflow", resourceCulture);
            }
        }
        
        internal static string globalCaptionMessage {
            get {
                return ResourceManager.GetString("globalCaptionMessage", resourceCulture);
            }
        }
        
        internal static string globalCaptionMinimumDistanceFromWall {
            get {
                return ResourceManager.GetString("globalCaptionMinimumDistanceFromWall", resourceCulture);
            }
        }
        
        internal static string globalCaptionMirrorX {
            get {
                return ResourceManager.GetString("globalCaptionMirrorX", resourceCulture);
            }
        }
        
        internal static string globalCaptionMirrorY {
            get {
                return ResourceManager.GetString("globalCaptionMirrorY", resourceCulture);
            }
        }
        
        internal static string globalCaptionMissingConfigurations {
            get {
                return ResourceManager.GetString("globalCaptionMissingConfigurations", resourceCulture);
            }
        }
        
        internal static string globalCaptionName {
            get {
                return ResourceManager.GetString("globalCaptionName", resourceCulture);
            }
        }
        
        internal static string globalCaptionNestLevel {
            get {
                return ResourceManager.GetString("globalCaptionNestLevel", resourceCulture);
            }
        }
        
        internal static string globalCaptionNewName {
            get {
                return ResourceManager.GetString("globalCaptionNewName", resourceCulture);
            }
        }
        
        internal static string globalCaptionNewZone {
            get {
                return ResourceManager.GetString("globalCaptionNewZone", resourceCulture);
            }
        }
        
        internal static string globalCaptionNoInterferenceSettings {
            get {
                return ResourceManager.GetString("globalCaptionNoInterferenceSettings", resourceCulture);
            }
        }
        
        internal static string globalCaptionNoJoinSettings {
            get {
                return ResourceManager.GetString("globalCaptionNoJoinSettings", resourceCulture);
            }
        }
        
        internal static string globalCaptionNominal {
            get {
                return ResourceManager.GetString("globalCaptionNominal", resourceCulture);
            }
        }
        
        internal static string globalCaptionNone {
            get {
                return ResourceManager.GetString("globalCaptionNone", resourceCulture);
            }
        }
        
        internal static string globalCaptionNorthShort {
            get {
                return ResourceManager.GetString("globalCaptionNorthShort", resourceCulture);
            }
        }
        
        internal static string globalCaptionNotConnected {
            get {
                return ResourceManager.GetString("globalCaptionNotConnected", resourceCulture);
            }
        }
        
        internal static string globalCaptionNoteSet {
            get {
                return ResourceManager.GetString("globalCaptionNoteSet", resourceCulture);
            }
        }
        
        internal static string globalCaptionNotFlippedMirrored {
            get {
                return ResourceManager.GetString("globalCaptionNotFlippedMirrored", resourceCulture);
            }
        }
        
        internal static string globalCaptionNotFoundHost {
            get {
                return ResourceManager.GetString("globalCaptionNotFoundHost", resourceCulture);
            }
        }
        
        internal static string globalCaptionNotFoundInModel {
            get {
                return ResourceManager.GetString("globalCaptionNotFoundInModel", resourceCulture);
            }
        }
        
        internal static string globalCaptionNotFoundInXml {
            get {
                return ResourceManager.GetString("globalCaptionNotFoundInXml", resourceCulture);
            }
        }
        
        internal static string globalCaptionNotMapped {
            get {
                return ResourceManager.GetString("globalCaptionNotMapped", resourceCulture);
            }
        }
        
        internal static string globalCaptionNotSupportedCuttingElement {
            get {
                return ResourceManager.GetString("globalCaptionNotSupportedCuttingElement", resourceCulture);
            }
        }
        
        internal static string globalCaptionNotSupportedElements {
            get {
                return ResourceManager.GetString("globalCaptionNotSupportedElements", resourceCulture);
            }
        }
        
        internal static string globalCaptionNotSupportedHost {
            get {
                return ResourceManager.GetString("globalCaptionNotSupportedHost", resourceCulture);
            }
        }
        
        internal static string globalCaptionNotSupportedLinkedElementsFree {
            get {
                return ResourceManager.GetString("globalCaptionNotSupportedLinkedElementsFree", resourceCulture);
            }
        }
        
        internal static string globalCaptionNumberInXDirection {
            get {
                return ResourceManager.GetString("globalCaptionNumberInXDirection", resourceCulture);
            }
        }
    }
}
