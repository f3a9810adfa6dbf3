namespace EltaTo.Revit.Extentions.Resources.EltaTo.Revit.Extentions {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class Ac_Revit_Extentions_MuiResource {
        
        /// <summary>
        ///   Looks up a localized string similar to Element Count:.
        /// </summary>
        internal static string labelElementCount {
            get {
                return ResourceManager.GetString("labelElementCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Grouping.
        /// </summary>
        internal static string labelElementGrouping {
            get {
                return ResourceManager.GetString("labelElementGrouping", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Elements:.
        /// </summary>
        internal static string labelElements {
            get {
                return ResourceManager.GetString("labelElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Elements System:.
        /// </summary>
        internal static string labelElementsSystem {
            get {
                return ResourceManager.GetString("labelElementsSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Everything.
        /// </summary>
        internal static string labelEverything {
            get {
                return ResourceManager.GetString("labelEverything", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exclude rooms names.
        /// </summary>
        internal static string labelExcludeRoomsNames {
            get {
                return ResourceManager.GetString("labelExcludeRoomsNames", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exterior.
        /// </summary>
        internal static string labelExterior {
            get {
                return ResourceManager.GetString("labelExterior", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Family.
        /// </summary>
        internal static string labelFamily {
            get {
                return ResourceManager.GetString("labelFamily", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Family Types:.
        /// </summary>
        internal static string labelFamilyTypes {
            get {
                return ResourceManager.GetString("labelFamilyTypes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter.
        /// </summary>
        internal static string labelFilter {
            get {
                return ResourceManager.GetString("labelFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter Configuration.
        /// </summary>
        internal static string labelFilterConfiguration {
            get {
                return ResourceManager.GetString("labelFilterConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Floors:.
        /// </summary>
        internal static string labelFloors {
            get {
                return ResourceManager.GetString("labelFloors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Floors Material:.
        /// </summary>
        internal static string labelFloorsMaterial {
            get {
                return ResourceManager.GetString("labelFloorsMaterial", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Footer Type:.
        /// </summary>
        internal static string labelFooterType {
            get {
                return ResourceManager.GetString("labelFooterType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Graphics.
        /// </summary>
        internal static string labelGraphics {
            get {
                return ResourceManager.GetString("labelGraphics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Grouped by parameter:.
        /// </summary>
        internal static string labelGroupedByParameter {
            get {
                return ResourceManager.GetString("labelGroupedByParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Header Text Alignment:.
        /// </summary>
        internal static string labelHeaderTextAlignment {
            get {
                return ResourceManager.GetString("labelHeaderTextAlignment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Header Text Type:.
        /// </summary>
        internal static string labelHeaderTextType {
            get {
                return ResourceManager.GetString("labelHeaderTextType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Heading.
        /// </summary>
        internal static string labelHeading {
            get {
                return ResourceManager.GetString("labelHeading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Height.
        /// </summary>
        internal static string labelHeight {
            get {
                return ResourceManager.GetString("labelHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Identity Data.
        /// </summary>
        internal static string labelIdentityData {
            get {
                return ResourceManager.GetString("labelIdentityData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Included.
        /// </summary>
        internal static string labelIncluded {
            get {
                return ResourceManager.GetString("labelIncluded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Instance Parameter:.
        /// </summary>
        internal static string labelInstanceParameter {
            get {
                return ResourceManager.GetString("labelInstanceParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interior.
        /// </summary>
        internal static string labelInterior {
            get {
                return ResourceManager.GetString("labelInterior", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid-change type elements.
        /// </summary>
        internal static string labelInvalidChangeTypeElementsReport {
            get {
                return ResourceManager.GetString("labelInvalidChangeTypeElementsReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mark Symbol:.
        /// </summary>
        internal static string labelMarkSymbol {
            get {
                return ResourceManager.GetString("labelMarkSymbol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        internal static string labelName {
            get {
                return ResourceManager.GetString("labelName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name:.
        /// </summary>
        internal static string labelName1 {
            get {
                return ResourceManager.GetString("labelName1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nonbearing.
        /// </summary>
        internal static string labelNonBearing {
            get {
                return ResourceManager.GetString("labelNonBearing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Parameter.
        /// </summary>
        internal static string labelNoParameter {
            get {
                return ResourceManager.GetString("labelNoParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Sprinkler Pipe Types with Tee.
        /// </summary>
        internal static string labelNoSprinklerPipeTypesWithTee {
            get {
                return ResourceManager.GetString("labelNoSprinklerPipeTypesWithTee", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of elements:.
        /// </summary>
        internal static string labelNumberOfElements {
            get {
                return ResourceManager.GetString("labelNumberOfElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of rows:.
        /// </summary>
        internal static string labelNumberOfRows {
            get {
                return ResourceManager.GetString("labelNumberOfRows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OIK.
        /// </summary>
        internal static string labelOIK {
            get {
                return ResourceManager.GetString("labelOIK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OmniClassNumberAndTitle.
        /// </summary>
        internal static string labelOmniClassNumberAndTitle {
            get {
                return ResourceManager.GetString("labelOmniClassNumberAndTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OPK.
        /// </summary>
        internal static string labelOPK {
            get {
                return ResourceManager.GetString("labelOPK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to or.
        /// </summary>
        internal static string labelOr {
            get {
                return ResourceManager.GetString("labelOr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Other.
        /// </summary>
        internal static string labelOther {
            get {
                return ResourceManager.GetString("labelOther", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parameter.
        /// </summary>
        internal static string labelParameter {
            get {
                return ResourceManager.GetString("labelParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parameter Group.
        /// </summary>
        internal static string labelParameterGroup {
            get {
                return ResourceManager.GetString("labelParameterGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parameter Name.
        /// </summary>
        internal static string labelParameterName {
            get {
                return ResourceManager.GetString("labelParameterName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parameter Type.
        /// </summary>
        internal static string labelParameterType {
            get {
                return ResourceManager.GetString("labelParameterType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pipe &amp; sys NumDec:.
        /// </summary>
        internal static string labelRangePipeElementSystem {
            get {
                return ResourceManager.GetString("labelRangePipeElementSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RIS/RIR/RS.
        /// </summary>
        internal static string labelRISRIRS {
            get {
                return ResourceManager.GetString("labelRISRIRS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Area.
        /// </summary>
        internal static string labelRoomParameterArea {
            get {
                return ResourceManager.GetString("labelRoomParameterArea", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Floor Finish Alti.
        /// </summary>
        internal static string labelRoomParameterFloorAltitude {
            get {
                return ResourceManager.GetString("labelRoomParameterFloorAltitude", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Floor Alti.
        /// </summary>
        internal static string labelRoomParameterFloorAltitudeRough {
            get {
                return ResourceManager.GetString("labelRoomParameterFloorAltitudeRough", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Height of Wall Segment.
        /// </summary>
        internal static string labelRoomWallSegmentHeight {
            get {
                return ResourceManager.GetString("labelRoomWallSegmentHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Length of Wall Segment.
        /// </summary>
        internal static string labelRoomWallSegmentLength {
            get {
                return ResourceManager.GetString("labelRoomWallSegmentLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of Wall Segment.
        /// </summary>
        internal static string labelRoomWallSegmentNumber {
            get {
                return ResourceManager.GetString("labelRoomWallSegmentNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type of Wall Segment.
        /// </summary>
        internal static string labelRoomWallSegmentType {
            get {
                return ResourceManager.GetString("labelRoomWallSegmentType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Round.
        /// </summary>
        internal static string labelRound {
            get {
                return ResourceManager.GetString("labelRound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Row Height Factor (mm):.
        /// </summary>
        internal static string labelRowHeightFactor {
            get {
                return ResourceManager.GetString("labelRowHeightFactor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Row Number.
        /// </summary>
        internal static string labelRowNumber {
            get {
                return ResourceManager.GetString("labelRowNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rows Height:.
        /// </summary>
        internal static string labelRowsHeight {
            get {
                return ResourceManager.GetString("labelRowsHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rows Selected:.
        /// </summary>
        internal static string labelRowsSelected {
            get {
                return ResourceManager.GetString("labelRowsSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scale:.
        /// </summary>
        internal static string labelScale {
            get {
                return ResourceManager.GetString("labelScale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search Keys:.
        /// </summary>
        internal static string labelSearchKeys {
            get {
                return ResourceManager.GetString("labelSearchKeys", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search Notes:.
        /// </summary>
        internal static string labelSearchNotes {
            get {
                return ResourceManager.GetString("labelSearchNotes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search For:.
        /// </summary>
        internal static string labelSearchString {
            get {
                return ResourceManager.GetString("labelSearchString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search Type:.
        /// </summary>
        internal static string labelSearchType {
            get {
                return ResourceManager.GetString("labelSearchType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select by filtering.
        /// </summary>
        internal static string labelSelectByFiltering {
            get {
                return ResourceManager.GetString("labelSelectByFiltering", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select drafting view:.
        /// </summary>
        internal static string labelSelectDraftingView {
            get {
                return ResourceManager.GetString("labelSelectDraftingView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected Category:.
        /// </summary>
        internal static string labelSelectedCategory {
            get {
                return ResourceManager.GetString("labelSelectedCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected Parameters:.
        /// </summary>
        internal static string labelSelectedParameters {
            get {
                return ResourceManager.GetString("labelSelectedParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select one or more elements to be filtered. Or select the element whose parameters define the filter. The parameters of the selected element that meet the given criteria will define the filter..
        /// </summary>
        internal static string labelSelectExplanation {
            get {
                return ResourceManager.GetString("labelSelectExplanation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Separator:.
        /// </summary>
        internal static string labelSeparator {
            get {
                return ResourceManager.GetString("labelSeparator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Separator:.
        /// </summary>
        internal static string labelSeparator1 {
            get {
                return ResourceManager.GetString("labelSeparator1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shared Parameter:.
        /// </summary>
        internal static string labelSharedParameter {
            get {
                return ResourceManager.GetString("labelSharedParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sheet Name:.
        /// </summary>
        internal static string labelSheetName {
            get {
                return ResourceManager.GetString("labelSheetName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Template use:.
        /// </summary>
        internal static string labelSheetTemplate {
            get {
                return ResourceManager.GetString("labelSheetTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show classification for:.
        /// </summary>
        internal static string labelShowClassificationFor {
            get {
                return ResourceManager.GetString("labelShowClassificationFor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show opening host.
        /// </summary>
        internal static string labelShowOpeningHost {
            get {
                return ResourceManager.GetString("labelShowOpeningHost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sort by:.
        /// </summary>
        internal static string labelSortBy {
            get {
                return ResourceManager.GetString("labelSortBy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Suffix 1:.
        /// </summary>
        internal static string labelSuffix {
            get {
                return ResourceManager.GetString("labelSuffix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Suffix 2:.
        /// </summary>
        internal static string labelSuffix1 {
            get {
                return ResourceManager.GetString("labelSuffix1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Height of table:.
        /// </summary>
        internal static string labelTableHeight {
            get {
                return ResourceManager.GetString("labelTableHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Width of table:.
        /// </summary>
        internal static string labelTableWidth {
            get {
                return ResourceManager.GetString("labelTableWidth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Width table (separated):.
        /// </summary>
        internal static string labelTableWidthSeparated {
            get {
                return ResourceManager.GetString("labelTableWidthSeparated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text Alignment:.
        /// </summary>
        internal static string labelTextAlignment {
            get {
                return ResourceManager.GetString("labelTextAlignment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text Type:.
        /// </summary>
        internal static string labelTextType {
            get {
                return ResourceManager.GetString("labelTextType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Title Block:.
        /// </summary>
        internal static string labelTiteleBlock {
            get {
                return ResourceManager.GetString("labelTiteleBlock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tolerance Text First Part:.
        /// </summary>
        internal static string labelToleranceTextFirstPart {
            get {
                return ResourceManager.GetString("labelToleranceTextFirstPart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tolerance Text Second Part:.
        /// </summary>
        internal static string labelToleranceTextSecondPart {
            get {
                return ResourceManager.GetString("labelToleranceTextSecondPart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type Parameter:.
        /// </summary>
        internal static string labelTypeParameter {
            get {
                return ResourceManager.GetString("labelTypeParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Uniformat classification.
        /// </summary>
        internal static string labelUniformatClassification {
            get {
                return ResourceManager.GetString("labelUniformatClassification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unit Symbol:.
        /// </summary>
        internal static string labelUnitSymbol {
            get {
                return ResourceManager.GetString("labelUnitSymbol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use project unit rounding.
        /// </summary>
        internal static string labelUseProjectUnitRounding {
            get {
                return ResourceManager.GetString("labelUseProjectUnitRounding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value.
        /// </summary>
        internal static string labelValue {
            get {
                return ResourceManager.GetString("labelValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Width.
        /// </summary>
        internal static string labelWidth {
            get {
                return ResourceManager.GetString("labelWidth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Width/Height:.
        /// </summary>
        internal static string labelWidthHeight {
            get {
                return ResourceManager.GetString("labelWidthHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Windows.
        /// </summary>
        internal static string labelWindows {
            get {
                return ResourceManager.GetString("labelWindows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Windows Material:.
        /// </summary>
        internal static string labelWindowsMaterial {
            get {
                return ResourceManager.GetString("labelWindowsMaterial", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Write to parameter.
        /// </summary>
        internal static string labelWriteToParameter {
            get {
                return ResourceManager.GetString("labelWriteToParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Category Browser Form.
        /// </summary>
        internal static string MCategoryBrowserForm {
            get {
                return ResourceManager.GetString("MCategoryBrowserForm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add.
        /// </summary>
        internal static string menuItemAdd {
            get {
                return ResourceManager.GetString("menuItemAdd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Agree with Changes.
        /// </summary>
        internal static string menuItemAgreeWithChanges4TreeView {
            get {
                return ResourceManager.GetString("menuItemAgreeWithChanges4TreeView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to AllowWallJoinsAtEnd.
        /// </summary>
        internal static string menuItemAllowWallJoinsAtEnd {
            get {
                return ResourceManager.GetString("menuItemAllowWallJoinsAtEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to AllowWallJoinsAtEndOnlyIntersections.
        /// </summary>
        internal static string menuItemAllowWallJoinsAtEndOnlyIntersections {
            get {
                return ResourceManager.GetString("menuItemAllowWallJoinsAtEndOnlyIntersections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calc Elevation from Host Level.
        /// </summary>
        internal static string menuItemCalcElevationFromHostLevel {
            get {
                return ResourceManager.GetString("menuItemCalcElevationFromHostLevel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calculate Areas.
        /// </summary>
        internal static string menuItemCalculateAreas {
            get {
                return ResourceManager.GetString("menuItemCalculateAreas", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calculate Coordinates.
        /// </summary>
        internal static string menuItemCalculateCoordinates {
            get {
                return ResourceManager.GetString("menuItemCalculateCoordinates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calculate Elevations.
        /// </summary>
        internal static string menuItemCalculateElevations {
            get {
                return ResourceManager.GetString("menuItemCalculateElevations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calculate Elevations with Level Bottom.
        /// </summary>
        internal static string menuItemCalculateElevationsLevelBottom {
            get {
                return ResourceManager.GetString("menuItemCalculateElevationsLevelBottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calculate Elevations with Level Top.
        /// </summary>
        internal static string menuItemCalculateElevationsLevelTop {
            get {
                return ResourceManager.GetString("menuItemCalculateElevationsLevelTop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calculate Elevations with Project Base Point Bottom.
        /// </summary>
        internal static string menuItemCalculateElevationsProjectBottom {
            get {
                return ResourceManager.GetString("menuItemCalculateElevationsProjectBottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calculate Elevations with Project Base Point Top.
        /// </summary>
        internal static string menuItemCalculateElevationsProjectTop {
            get {
                return ResourceManager.GetString("menuItemCalculateElevationsProjectTop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calculate Elevations with Shared Point Bottom.
        /// </summary>
        internal static string menuItemCalculateElevationsSharedBottom {
            get {
                return ResourceManager.GetString("menuItemCalculateElevationsSharedBottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calculate Elevations with Shared Point Top.
        /// </summary>
        internal static string menuItemCalculateElevationsSharedTop {
            get {
                return ResourceManager.GetString("menuItemCalculateElevationsSharedTop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calculate Orientation.
        /// </summary>
        internal static string menuItemCalculateOrientation {
            get {
                return ResourceManager.GetString("menuItemCalculateOrientation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calculate Orientation with Configuration.
        /// </summary>
        internal static string menuItemCalculateOrientationConf {
            get {
                return ResourceManager.GetString("menuItemCalculateOrientationConf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calculate Value.
        /// </summary>
        internal static string menuItemCalculateValue {
            get {
                return ResourceManager.GetString("menuItemCalculateValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CCS Space Function Classification.
        /// </summary>
        internal static string menuItemCCSSpaceFunctionClassification {
            get {
                return ResourceManager.GetString("menuItemCCSSpaceFunctionClassification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change InfiniBIM Parameter Value.
        /// </summary>
        internal static string menuItemChangeInfiniBIMParameterValue {
            get {
                return ResourceManager.GetString("menuItemChangeInfiniBIMParameterValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change Selected Parameters.
        /// </summary>
        internal static string menuItemChangeSelectedParameters {
            get {
                return ResourceManager.GetString("menuItemChangeSelectedParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change Type.
        /// </summary>
        internal static string menuItemChangeType {
            get {
                return ResourceManager.GetString("menuItemChangeType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change Type parameter value.
        /// </summary>
        internal static string menuItemChangeTypeParameterValue {
            get {
                return ResourceManager.GetString("menuItemChangeTypeParameterValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change Value.
        /// </summary>
        internal static string menuItemChangeValue {
            get {
                return ResourceManager.GetString("menuItemChangeValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Convert InfiniBIM Parameter To Shared.
        /// </summary>
        internal static string menuItemConvertInfiniBIMParameterToShared {
            get {
                return ResourceManager.GetString("menuItemConvertInfiniBIMParameterToShared", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy.
        /// </summary>
        internal static string menuItemCopy {
            get {
                return ResourceManager.GetString("menuItemCopy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy Data row.
        /// </summary>
        internal static string menuItemCopyDataRow {
            get {
                return ResourceManager.GetString("menuItemCopyDataRow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy host element mark.
        /// </summary>
        internal static string menuItemCopyHostElementMark {
            get {
                return ResourceManager.GetString("menuItemCopyHostElementMark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy to Clipboard.
        /// </summary>
        internal static string menuItemCopyToClipboard {
            get {
                return ResourceManager.GetString("menuItemCopyToClipboard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy Value.
        /// </summary>
        internal static string menuItemCopyValue {
            get {
                return ResourceManager.GetString("menuItemCopyValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy value from host.
        /// </summary>
        internal static string menuItemCopyValueFromHost {
            get {
                return ResourceManager.GetString("menuItemCopyValueFromHost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy value from room.
        /// </summary>
        internal static string menuItemCopyValueFromRoom {
            get {
                return ResourceManager.GetString("menuItemCopyValueFromRoom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy value from schedule.
        /// </summary>
        internal static string menuItemCopyValueFromSchedule {
            get {
                return ResourceManager.GetString("menuItemCopyValueFromSchedule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy value from space.
        /// </summary>
        internal static string menuItemCopyValueFromSpace {
            get {
                return ResourceManager.GetString("menuItemCopyValueFromSpace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create Assembly.
        /// </summary>
        internal static string menuItemCreateAssembly {
            get {
                return ResourceManager.GetString("menuItemCreateAssembly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create Custom Parameters.
        /// </summary>
        internal static string menuItemCreateCustomParameters {
            get {
                return ResourceManager.GetString("menuItemCreateCustomParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create/Update Schedule.
        /// </summary>
        internal static string menuItemCreateUpdateSchedule {
            get {
                return ResourceManager.GetString("menuItemCreateUpdateSchedule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cuneco CCS Space Function Classification.
        /// </summary>
        internal static string menuItemCunecoCCSSpaceFunctionClassification {
            get {
                return ResourceManager.GetString("menuItemCunecoCCSSpaceFunctionClassification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cuneco Objects.
        /// </summary>
        internal static string menuItemCunecoObjects {
            get {
                return ResourceManager.GetString("menuItemCunecoObjects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cuneco Update CCS Classifications.
        /// </summary>
        internal static string menuItemCunecoUpdateCCSClassifications {
            get {
                return ResourceManager.GetString("menuItemCunecoUpdateCCSClassifications", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Row(s).
        /// </summary>
        internal static string menuItemDeleteRows {
            get {
                return ResourceManager.GetString("menuItemDeleteRows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Selected Configuration(s).
        /// </summary>
        internal static string menuItemDeleteSelectedConfigurations {
            get {
                return ResourceManager.GetString("menuItemDeleteSelectedConfigurations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Don&apos;t Allow Wall joins At End.
        /// </summary>
        internal static string menuItemDisallowWallJoinsAtEnd {
            get {
                return ResourceManager.GetString("menuItemDisallowWallJoinsAtEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Don&apos;t Allow Wall joins At End Only Intersections.
        /// </summary>
        internal static string menuItemDisallowWallJoinsAtEndOnlyIntersections {
            get {
                return ResourceManager.GetString("menuItemDisallowWallJoinsAtEndOnlyIntersections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disallow wall joins to selected elements.
        /// </summary>
        internal static string menuItemDisallowWallJoinsToSelected {
            get {
                return ResourceManager.GetString("menuItemDisallowWallJoinsToSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Distinct Values.
        /// </summary>
        internal static string menuItemDistinctValues {
            get {
                return ResourceManager.GetString("menuItemDistinctValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Distinct values in column | Distinct values in columns.
        /// </summary>
        internal static string menuItemdistinctValuesInColumn {
            get {
                return ResourceManager.GetString("menuItemdistinctValuesInColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Draw Area Boundaries.
        /// </summary>
        internal static string menuItemDrawAreaBoundaries {
            get {
                return ResourceManager.GetString("menuItemDrawAreaBoundaries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Explode Wall.
        /// </summary>
        internal static string menuItemExplodeWall {
            get {
                return ResourceManager.GetString("menuItemExplodeWall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File.
        /// </summary>
        internal static string menuItemFile {
            get {
                return ResourceManager.GetString("menuItemFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter by selected data.
        /// </summary>
        internal static string menuItemFilterBySelectedData {
            get {
                return ResourceManager.GetString("menuItemFilterBySelectedData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert Gravity Point(s).
        /// </summary>
        internal static string menuItemInsertGravityPoint {
            get {
                return ResourceManager.GetString("menuItemInsertGravityPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert Gravity Point(s) by Drag &amp; Drop.
        /// </summary>
        internal static string menuItemInsertGravityPoints {
            get {
                return ResourceManager.GetString("menuItemInsertGravityPoints", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert New Data row.
        /// </summary>
        internal static string menuItemInsertNewDataRow {
            get {
                return ResourceManager.GetString("menuItemInsertNewDataRow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert One Gravity Point.
        /// </summary>
        internal static string menuItemInsertOneGravityPoint {
            get {
                return ResourceManager.GetString("menuItemInsertOneGravityPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert space by selected rooms data.
        /// </summary>
        internal static string menuItemInsertSpaceBySelectedRooms {
            get {
                return ResourceManager.GetString("menuItemInsertSpaceBySelectedRooms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Isolate selected elements in active view.
        /// </summary>
        internal static string menuItemIsolateSelectedElementsInActiveView {
            get {
                return ResourceManager.GetString("menuItemIsolateSelectedElementsInActiveView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OmniClass Classification.
        /// </summary>
        internal static string menuItemOmniClassClassification {
            get {
                return ResourceManager.GetString("menuItemOmniClassClassification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OmniClass Classification Flat.
        /// </summary>
        internal static string menuItemOmniClassClassificationFlat {
            get {
                return ResourceManager.GetString("menuItemOmniClassClassificationFlat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open.
        /// </summary>
        internal static string menuItemOpen {
            get {
                return ResourceManager.GetString("menuItemOpen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open Template Directory.
        /// </summary>
        internal static string menuItemOpenTemplateDirectory {
            get {
                return ResourceManager.GetString("menuItemOpenTemplateDirectory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paste.
        /// </summary>
        internal static string menuItemPaste {
            get {
                return ResourceManager.GetString("menuItemPaste", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Proccess Tree.
        /// </summary>
        internal static string menuItemProccessTree {
            get {
                return ResourceManager.GetString("menuItemProccessTree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project by End Point.
        /// </summary>
        internal static string menuItemProjectByEndPoint {
            get {
                return ResourceManager.GetString("menuItemProjectByEndPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project by Middle Point.
        /// </summary>
        internal static string menuItemProjectByMiddlePoint {
            get {
                return ResourceManager.GetString("menuItemProjectByMiddlePoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project by Start Point.
        /// </summary>
        internal static string menuItemProjectByStartPoint {
            get {
                return ResourceManager.GetString("menuItemProjectByStartPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh All Interference.
        /// </summary>
        internal static string menuItemRefreshAllInterference {
            get {
                return ResourceManager.GetString("menuItemRefreshAllInterference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh Changes.
        /// </summary>
        internal static string menuItemRefreshChanges {
            get {
                return ResourceManager.GetString("menuItemRefreshChanges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh Element Interference.
        /// </summary>
        internal static string menuItemRefreshElementInterference {
            get {
                return ResourceManager.GetString("menuItemRefreshElementInterference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh View.
        /// </summary>
        internal static string menuItemRefreshView {
            get {
                return ResourceManager.GetString("menuItemRefreshView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove all view fiters.
        /// </summary>
        internal static string menuItemRemoveAllFilters {
            get {
                return ResourceManager.GetString("menuItemRemoveAllFilters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove view filter.
        /// </summary>
        internal static string menuItemRemoveFilter {
            get {
                return ResourceManager.GetString("menuItemRemoveFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rename type name by selected configurations.
        /// </summary>
        internal static string menuItemRenameTypeNameByConfiguration {
            get {
                return ResourceManager.GetString("menuItemRenameTypeNameByConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replace Curtain Wall with Window.
        /// </summary>
        internal static string menuItemReplaceCurtainWallWithWindow {
            get {
                return ResourceManager.GetString("menuItemReplaceCurtainWallWithWindow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replace Door.
        /// </summary>
        internal static string menuItemReplaceDoor {
            get {
                return ResourceManager.GetString("menuItemReplaceDoor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replace Element.
        /// </summary>
        internal static string menuItemReplaceElement {
            get {
                return ResourceManager.GetString("menuItemReplaceElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replace Elements.
        /// </summary>
        internal static string menuItemReplaceElements {
            get {
                return ResourceManager.GetString("menuItemReplaceElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replace Element with Mapping.
        /// </summary>
        internal static string menuItemReplaceElementWithMapping {
            get {
                return ResourceManager.GetString("menuItemReplaceElementWithMapping", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replace Nested Family Type.
        /// </summary>
        internal static string menuItemReplaceNestedType {
            get {
                return ResourceManager.GetString("menuItemReplaceNestedType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replace Window.
        /// </summary>
        internal static string menuItemReplaceWindow {
            get {
                return ResourceManager.GetString("menuItemReplaceWindow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reverse Ordering.
        /// </summary>
        internal static string menuItemReverseOrdering {
            get {
                return ResourceManager.GetString("menuItemReverseOrdering", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save.
        /// </summary>
        internal static string menuItemSave {
            get {
                return ResourceManager.GetString("menuItemSave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save opend file.
        /// </summary>
        internal static string menuItemSaveOpendFile {
            get {
                return ResourceManager.GetString("menuItemSaveOpendFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save as View.
        /// </summary>
        internal static string menuItemSaveView {
            get {
                return ResourceManager.GetString("menuItemSaveView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search.
        /// </summary>
        internal static string menuItemSearch {
            get {
                return ResourceManager.GetString("menuItemSearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select column(s).
        /// </summary>
        internal static string menuItemSelectColumn {
            get {
                return ResourceManager.GetString("menuItemSelectColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set Framing Location for Mark.
        /// </summary>
        internal static string menuItemSetFramingLocationMark {
            get {
                return ResourceManager.GetString("menuItemSetFramingLocationMark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set Framing Location to End Point for Mark.
        /// </summary>
        internal static string menuItemSetFramingLocationMarkEnd {
            get {
                return ResourceManager.GetString("menuItemSetFramingLocationMarkEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set Framing Location to Location Curve for Mark.
        /// </summary>
        internal static string menuItemSetFramingLocationMarkLocation {
            get {
                return ResourceManager.GetString("menuItemSetFramingLocationMarkLocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set Framing Location to Start Point for Mark.
        /// </summary>
        internal static string menuItemSetFramingLocationMarkStart {
            get {
                return ResourceManager.GetString("menuItemSetFramingLocationMarkStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set Swing Direction.
        /// </summary>
        internal static string menuItemSetSwingDirection {
            get {
                return ResourceManager.GetString("menuItemSetSwingDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set Zone.
        /// </summary>
        internal static string menuItemSetZone {
            get {
                return ResourceManager.GetString("menuItemSetZone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shared by End Point.
        /// </summary>
        internal static string menuItemSharedByEndPoint {
            get {
                return ResourceManager.GetString("menuItemSharedByEndPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shared by Middle Point.
        /// </summary>
        internal static string menuItemSharedByMiddlePoint {
            get {
                return ResourceManager.GetString("menuItemSharedByMiddlePoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shared by Start Point.
        /// </summary>
        internal static string menuItemSharedByStartPoint {
            get {
                return ResourceManager.GetString("menuItemSharedByStartPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show element by Id.
        /// </summary>
        internal static string menuItemShowElementById {
            get {
                return ResourceManager.GetString("menuItemShowElementById", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create/Update InfiniBIM Parameters.
        /// </summary>
        internal static string menuItemShowGeneralParameterCreationForm {
            get {
                return ResourceManager.GetString("menuItemShowGeneralParameterCreationForm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Room Data &amp; Having No Wall Linked.
        /// </summary>
        internal static string menuItemShowRoomDataLessWall {
            get {
                return ResourceManager.GetString("menuItemShowRoomDataLessWall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check Room Wall Data.
        /// </summary>
        internal static string menuItemShowRoomsData {
            get {
                return ResourceManager.GetString("menuItemShowRoomsData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Room(s) Data by Ceiling Height.
        /// </summary>
        internal static string menuItemShowRoomsDataByCeilingHeight {
            get {
                return ResourceManager.GetString("menuItemShowRoomsDataByCeilingHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show selected element(s).
        /// </summary>
        internal static string menuItemShowSelectedElements {
            get {
                return ResourceManager.GetString("menuItemShowSelectedElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sort.
        /// </summary>
        internal static string menuItemSort {
            get {
                return ResourceManager.GetString("menuItemSort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sort Grids.
        /// </summary>
        internal static string menuItemSortGrids {
            get {
                return ResourceManager.GetString("menuItemSortGrids", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Undo Changes.
        /// </summary>
        internal static string menuItemUndoChanges4TreeView {
            get {
                return ResourceManager.GetString("menuItemUndoChanges4TreeView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unhide hidden element(s).
        /// </summary>
        internal static string menuItemUnhideHiddenElements {
            get {
                return ResourceManager.GetString("menuItemUnhideHiddenElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Uniformat Classification.
        /// </summary>
        internal static string menuItemUniformatClassification {
            get {
                return ResourceManager.GetString("menuItemUniformatClassification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Uniformat Classification Flat.
        /// </summary>
        internal static string menuItemUniformatClassificationFlat {
            get {
                return ResourceManager.GetString("menuItemUniformatClassificationFlat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update Rooms/Spaces.
        /// </summary>
        internal static string menuItemUpdateRoomSpace {
            get {
                return ResourceManager.GetString("menuItemUpdateRoomSpace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wall joins.
        /// </summary>
        internal static string menuItemWallJoins {
            get {
                return ResourceManager.GetString("menuItemWallJoins", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adjust Wall joins.
        /// </summary>
        internal static string menuItemWallJoinsConfiguration {
            get {
                return ResourceManager.GetString("menuItemWallJoinsConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Write Current Date.
        /// </summary>
        internal static string menuItemWriteCurrentDate {
            get {
                return ResourceManager.GetString("menuItemWriteCurrentDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Write Hand Flip Orientation.
        /// </summary>
        internal static string menuItemWriteHandFlipOrientation {
            get {
                return ResourceManager.GetString("menuItemWriteHandFlipOrientation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy value from schedule - no parameter information installed.
        /// </summary>
        internal static string mesaggeCopyFromScheduleCantGetElements {
            get {
                return ResourceManager.GetString("mesaggeCopyFromScheduleCantGetElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No parameter match found.
        /// </summary>
        internal static string mesaggeCopyFromScheduleFailNoMatch {
            get {
                return ResourceManager.GetString("mesaggeCopyFromScheduleFailNoMatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy value from schedule - create a schedule with the destination parameter as Formatted Field..
        /// </summary>
        internal static string mesaggeCopyFromScheduleFailParmType {
            get {
                return ResourceManager.GetString("mesaggeCopyFromScheduleFailParmType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No elements in schedule.
        /// </summary>
        internal static string mesaggeCopyFromScheduleNoElements {
            get {
                return ResourceManager.GetString("mesaggeCopyFromScheduleNoElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to delete {0} parameters?.
        /// </summary>
        internal static string message001 {
            get {
                return ResourceManager.GetString("message001", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to delete parameter {0}?.
        /// </summary>
        internal static string message002 {
            get {
                return ResourceManager.GetString("message002", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy value from schedule - no selected parameter.
        /// </summary>
        internal static string message050 {
            get {
                return ResourceManager.GetString("message050", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy value from schedule - no selected category.
        /// </summary>
        internal static string message052 {
            get {
                return ResourceManager.GetString("message052", resourceCulture);
            }
        }
    }
}
