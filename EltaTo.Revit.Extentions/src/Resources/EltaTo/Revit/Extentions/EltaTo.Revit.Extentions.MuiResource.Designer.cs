namespace EltaTo.Revit.Extentions.Resources.EltaTo.Revit.Extentions
 {
     [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
     [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
     [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
     internal partial class Ac_Revit_Extentions_MuiResource {
         
         private static global::System.Resources.ResourceManager resourceMan;
         
         private static global::System.Globalization.CultureInfo resourceCulture;
         
         [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
         internal Ac_Revit_Extentions_MuiResource() {
         }
         
         [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
         internal static global::System.Resources.ResourceManager ResourceManager {
             get {
                 if (object.ReferenceEquals(resourceMan, null)) {
                     global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("EltaTo.Revit.Extentions.Resources.EltaTo.Revit.Extentions.EltaTo.Revit.Extentions.M" +
                             "uiResource", typeof(Ac_Revit_Extentions_MuiResource).Assembly);
                     resourceMan = temp;
                 }
                 return resourceMan;
             }
         }
         
         [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
         internal static global::System.Globalization.CultureInfo Culture {
             get {
                 return resourceCulture;
             }
             set {
                 resourceCulture = value;
             }
         }
         
         internal static string _ViewType {
             get {
                 return ResourceManager.GetString("_ViewType", resourceCulture);
             }
         }
         
         internal static string b_ParameterName {
             get {
                 return ResourceManager.GetString("b_ParameterName", resourceCulture);
             }
         }
         
         internal static string BidBrowser_btGeneric {
             get {
                 return ResourceManager.GetString("BidBrowser_btGeneric", resourceCulture);
             }
         }
         
         internal static string BidBrowser_btGeneric1 {
             get {
                 return ResourceManager.GetString("BidBrowser_btGeneric1", resourceCulture);
             }
         }
         
         internal static string buttonAdd {
             get {
                 return ResourceManager.GetString("buttonAdd", resourceCulture);
             }
         }
         
         internal static string buttonAddWithArrow {
             get {
                 return ResourceManager.GetString("buttonAddWithArrow", resourceCulture);
             }
         }
         
         internal static string buttonAdjustView {
             get {
                 return ResourceManager.GetString("buttonAdjustView", resourceCulture);
             }
         }
         
         internal static string buttonApply {
             get {
                 return ResourceManager.GetString("buttonApply", resourceCulture);
             }
         }
         
         internal static string buttonApplyFilter {
             get {
                 return ResourceManager.GetString("buttonApplyFilter", resourceCulture);
             }
         }
         
         internal static string buttonCalculateFormula {
             get {
                 return ResourceManager.GetString("buttonCalculateFormula", resourceCulture);
             }
         }
         
         internal static string buttonCancel {
             get {
                 return ResourceManager.GetString("buttonCancel", resourceCulture);
             }
         }
         
         internal static string buttonCancelling {
             get {
                 return ResourceManager.GetString("buttonCancelling", resourceCulture);
             }
         }
         
         internal static string buttonCheckAll {
             get {
                 return ResourceManager.GetString("buttonCheckAll", resourceCulture);
             }
         }
         
         internal static string buttonCheckNone {
             get {
                 return ResourceManager.GetString("buttonCheckNone", resourceCulture);
             }
         }
         
         internal static string buttonClose {
             get {
                 return ResourceManager.GetString("buttonClose", resourceCulture);
             }
         }
         
         internal static string buttonCollapseAll {
             get {
                 return ResourceManager.GetString("buttonCollapseAll", resourceCulture);
             }
         }
         
         internal static string buttonConfigure {
             get {
                 return ResourceManager.GetString("buttonConfigure", resourceCulture);
             }
         }
         
         internal static string buttonConfigureGrouping {
             get {
                 return ResourceManager.GetString("buttonConfigureGrouping", resourceCulture);
             }
         }
         
         internal static string buttonCreate {
             get {
                 return ResourceManager.GetString("buttonCreate", resourceCulture);
             }
         }
         
         internal static string buttonCreateProjectParameters {
             get {
                 return ResourceManager.GetString("buttonCreateProjectParameters", resourceCulture);
             }
         }
         
         internal static string buttonCreateUpdateProjectParameters {
             get {
                 return ResourceManager.GetString("buttonCreateUpdateProjectParameters", resourceCulture);
             }
         }
         
         internal static string buttonCreateUpdateProjectParameters_OLD {
             get {
                 return ResourceManager.GetString("buttonCreateUpdateProjectParameters_OLD", resourceCulture);
             }
         }
         
         internal static string buttonDrawTable {
             get {
                 return ResourceManager.GetString("buttonDrawTable", resourceCulture);
             }
         }
         
         internal static string buttonEditFamily {
             get {
                 return ResourceManager.GetString("buttonEditFamily", resourceCulture);
             }
         }
         
         internal static string buttonExpandAll {
             get {
                 return ResourceManager.GetString("buttonExpandAll", resourceCulture);
             }
         }
         
         internal static string buttonExport2Excel {
             get {
                 return ResourceManager.GetString("buttonExport2Excel", resourceCulture);
             }
         }
         
         internal static string buttonExportReport {
             get {
                 return ResourceManager.GetString("buttonExportReport", resourceCulture);
             }
         }
         
         internal static string buttonFilter {
             get {
                 return ResourceManager.GetString("buttonFilter", resourceCulture);
             }
         }
         
         internal static string buttonImportDataFromExcel {
             get {
                 return ResourceManager.GetString("buttonImportDataFromExcel", resourceCulture);
             }
         }
         
         internal static string buttonInsert2Model {
             get {
                 return ResourceManager.GetString("buttonInsert2Model", resourceCulture);
             }
         }
         
         internal static string buttonInsertSelectedRoom {
             get {
                 return ResourceManager.GetString("buttonInsertSelectedRoom", resourceCulture);
             }
         }
         
         internal static string buttonInsertSelectedSpace {
             get {
                 return ResourceManager.GetString("buttonInsertSelectedSpace", resourceCulture);
             }
         }
         
         internal static string buttonLoadFile {
             get {
                 return ResourceManager.GetString("buttonLoadFile", resourceCulture);
             }
         }
         
         internal static string buttonLoadType {
             get {
                 return ResourceManager.GetString("buttonLoadType", resourceCulture);
             }
         }
         
         internal static string buttonMark {
             get {
                 return ResourceManager.GetString("buttonMark", resourceCulture);
             }
         }
         
         internal static string buttonMathFunction {
             get {
                 return ResourceManager.GetString("buttonMathFunction", resourceCulture);
             }
         }
         
         internal static string buttonMoveDown {
             get {
                 return ResourceManager.GetString("buttonMoveDown", resourceCulture);
             }
         }
         
         internal static string buttonMoveUp {
             get {
                 return ResourceManager.GetString("buttonMoveUp", resourceCulture);
             }
         }
         
         internal static string buttonOK {
             get {
                 return ResourceManager.GetString("buttonOK", resourceCulture);
             }
         }
         
         internal static string buttonReadParameters {
             get {
                 return ResourceManager.GetString("buttonReadParameters", resourceCulture);
             }
         }
         
         internal static string buttonRefreshFilterData {
             get {
                 return ResourceManager.GetString("buttonRefreshFilterData", resourceCulture);
             }
         }
         
         internal static string buttonRemove {
             get {
                 return ResourceManager.GetString("buttonRemove", resourceCulture);
             }
         }
         
         internal static string buttonRemoveWithArrow {
             get {
                 return ResourceManager.GetString("buttonRemoveWithArrow", resourceCulture);
             }
         }
         
         internal static string buttonSaveFile {
             get {
                 return ResourceManager.GetString("buttonSaveFile", resourceCulture);
             }
         }
         
         internal static string buttonSearch {
             get {
                 return ResourceManager.GetString("buttonSearch", resourceCulture);
             }
         }
         
         internal static string buttonSelectParameters {
             get {
                 return ResourceManager.GetString("buttonSelectParameters", resourceCulture);
             }
         }
         
         internal static string buttonSettings {
             get {
                 return ResourceManager.GetString("buttonSettings", resourceCulture);
             }
         }
         
         internal static string buttonShowElement {
             get {
                 return ResourceManager.GetString("buttonShowElement", resourceCulture);
             }
         }
         
         internal static string buttonTypeNameConfiguration {
             get {
                 return ResourceManager.GetString("buttonTypeNameConfiguration", resourceCulture);
             }
         }
         
         internal static string CalculateValue {
             get {
                 return ResourceManager.GetString("CalculateValue", resourceCulture);
             }
         }
         
         internal static string CategoryBrowserForm {
             get {
                 return ResourceManager.GetString("CategoryBrowserForm", resourceCulture);
             }
         }
         
         internal static string CategoryBrowserFormAssemblyForm {
             get {
                 return ResourceManager.GetString("CategoryBrowserFormAssemblyForm", resourceCulture);
             }
         }
         
         internal static string ChangeCopingDistanceForm {
             get {
                 return ResourceManager.GetString("ChangeCopingDistanceForm", resourceCulture);
             }
         }
         
         internal static string checkBoxAll {
             get {
                 return ResourceManager.GetString("checkBoxAll", resourceCulture);
             }
         }
         
         internal static string checkBoxAutoSortGrids {
             get {
                 return ResourceManager.GetString("checkBoxAutoSortGrids", resourceCulture);
             }
         }
         
         internal static string checkBoxCalculateTotal {
             get {
                 return ResourceManager.GetString("checkBoxCalculateTotal", resourceCulture);
             }
         }
         
         internal static string checkBoxChangeLastSymbol {
             get {
                 return ResourceManager.GetString("checkBoxChangeLastSymbol", resourceCulture);
             }
         }
         
         internal static string checkBoxClashDepenedence {
             get {
                 return ResourceManager.GetString("checkBoxClashDepenedence", resourceCulture);
             }
         }
         
         internal static string checkBoxClearPreviousSortDataFromElements {
             get {
                 return ResourceManager.GetString("checkBoxClearPreviousSortDataFromElements", resourceCulture);
             }
         }
         
         internal static string checkBoxCommonParameters {
             get {
                 return ResourceManager.GetString("checkBoxCommonParameters", resourceCulture);
             }
         }
         
         internal static string checkBoxDynamicSectionBox {
             get {
                 return ResourceManager.GetString("checkBoxDynamicSectionBox", resourceCulture);
             }
         }
         
         internal static string checkBoxExcludeVoids {
             get {
                 return ResourceManager.GetString("checkBoxExcludeVoids", resourceCulture);
             }
         }
         
         internal static string checkBoxGoodCooperation {
             get {
                 return ResourceManager.GetString("checkBoxGoodCooperation", resourceCulture);
             }
         }
         
         internal static string checkBoxHeadingWrap {
             get {
                 return ResourceManager.GetString("checkBoxHeadingWrap", resourceCulture);
             }
         }
         
         internal static string checkBoxHidden {
             get {
                 return ResourceManager.GetString("checkBoxHidden", resourceCulture);
             }
         }
         
         internal static string checkBoxKeepMarkValue {
             get {
                 return ResourceManager.GetString("checkBoxKeepMarkValue", resourceCulture);
             }
         }
         
         internal static string checkBoxKeepOldDimensions {
             get {
                 return ResourceManager.GetString("checkBoxKeepOldDimensions", resourceCulture);
             }
         }
         
         internal static string checkBoxMaximumNumberOfRows {
             get {
                 return ResourceManager.GetString("checkBoxMaximumNumberOfRows", resourceCulture);
             }
         }
         
         internal static string checkBoxModel {
             get {
                 return ResourceManager.GetString("checkBoxModel", resourceCulture);
             }
         }
         
         internal static string checkBoxScheduleColors {
             get {
                 return ResourceManager.GetString("checkBoxScheduleColors", resourceCulture);
             }
         }
         
         internal static string checkBoxShowArcs {
             get {
                 return ResourceManager.GetString("checkBoxShowArcs", resourceCulture);
             }
         }
         
         internal static string checkBoxShowDiagonals {
             get {
                 return ResourceManager.GetString("checkBoxShowDiagonals", resourceCulture);
             }
         }
         
         internal static string checkBoxToleranceMethodLevelText {
             get {
                 return ResourceManager.GetString("checkBoxToleranceMethodLevelText", resourceCulture);
             }
         }
         
         internal static string checkBoxToleranceMethodRadiusText {
             get {
                 return ResourceManager.GetString("checkBoxToleranceMethodRadiusText", resourceCulture);
             }
         }
         
         internal static string checkBoxUpdateParametersByFormulas {
             get {
                 return ResourceManager.GetString("checkBoxUpdateParametersByFormulas", resourceCulture);
             }
         }
         
         internal static string checkBoxValue {
             get {
                 return ResourceManager.GetString("checkBoxValue", resourceCulture);
             }
         }
         
         internal static string checkBoxWrapText {
             get {
                 return ResourceManager.GetString("checkBoxWrapText", resourceCulture);
             }
         }
         
         internal static string columnHeaderFormula {
             get {
                 return ResourceManager.GetString("columnHeaderFormula", resourceCulture);
             }
         }
         
         internal static string columnHeaderName {
             get {
                 return ResourceManager.GetString("columnHeaderName", resourceCulture);
             }
         }
         
         internal static string columnHeaderParameterGroup {
             get {
                 return ResourceManager.GetString("columnHeaderParameterGroup", resourceCulture);
             }
         }
         
         internal static string columnHeaderParameterName {
             get {
                 return ResourceManager.GetString("columnHeaderParameterName", resourceCulture);
             }
         }
         
         internal static string columnHeaderParameterType {
             get {
                 return ResourceManager.GetString("columnHeaderParameterType", resourceCulture);
             }
         }
         
         internal static string columnHeaderParameterUnits {
             get {
                 return ResourceManager.GetString("columnHeaderParameterUnits", resourceCulture);
             }
         }
         
         internal static string columnHeaderParameterValue {
             get {
                 return ResourceManager.GetString("columnHeaderParameterValue", resourceCulture);
             }
         }
         
         internal static string columnHeaderVersion {
             get {
                 return ResourceManager.GetString("columnHeaderVersion", resourceCulture);
             }
         }
         
         internal static string columnNameCode {
             get {
                 return ResourceManager.GetString("columnNameCode", resourceCulture);
             }
         }
         
         internal static string columnNameMappedTo {
             get {
                 return ResourceManager.GetString("columnNameMappedTo", resourceCulture);
             }
         }
         
         internal static string columnNameMissingComponent {
             get {
                 return ResourceManager.GetString("columnNameMissingComponent", resourceCulture);
             }
         }
         
         internal static string columnNameSuperComponentId {
             get {
                 return ResourceManager.GetString("columnNameSuperComponentId", resourceCulture);
             }
         }
         
         internal static string comboBoxItemLegenComponentViews_CeilingPlan {
             get {
                 return ResourceManager.GetString("comboBoxItemLegenComponentViews_CeilingPlan", resourceCulture);
             }
         }
         
         internal static string comboBoxItemLegenComponentViews_ElevationBack {
             get {
                 return ResourceManager.GetString("comboBoxItemLegenComponentViews_ElevationBack", resourceCulture);
             }
         }
         
         internal static string comboBoxItemLegenComponentViews_ElevationFront {
             get {
                 return ResourceManager.GetString("comboBoxItemLegenComponentViews_ElevationFront", resourceCulture);
             }
         }
         
         internal static string comboBoxItemLegenComponentViews_ElevationLeft {
             get {
                 return ResourceManager.GetString("comboBoxItemLegenComponentViews_ElevationLeft", resourceCulture);
             }
         }
         
         internal static string comboBoxItemLegenComponentViews_ElevationRight {
             get {
                 return ResourceManager.GetString("comboBoxItemLegenComponentViews_ElevationRight", resourceCulture);
             }
         }
         
         internal static string comboBoxItemLegenComponentViews_FloorPlan {
             get {
                 return ResourceManager.GetString("comboBoxItemLegenComponentViews_FloorPlan", resourceCulture);
             }
         }
         
         internal static string comboBoxItemLegenComponentViews_Section {
             get {
                 return ResourceManager.GetString("comboBoxItemLegenComponentViews_Section", resourceCulture);
             }
         }
         
         internal static string comboBoxItemSearchBeginsWith {
             get {
                 return ResourceManager.GetString("comboBoxItemSearchBeginsWith", resourceCulture);
             }
         }
         
         internal static string comboBoxItemSearchContains {
             get {
                 return ResourceManager.GetString("comboBoxItemSearchContains", resourceCulture);
             }
         }
         
         internal static string comboBoxItemSearchControlSearchFamilyName {
             get {
                 return ResourceManager.GetString("comboBoxItemSearchControlSearchFamilyName", resourceCulture);
             }
         }
         
         internal static string comboBoxItemSearchControlSearchFamilyTypeName {
             get {
                 return ResourceManager.GetString("comboBoxItemSearchControlSearchFamilyTypeName", resourceCulture);
             }
         }
         
         internal static string comboBoxItemSearchControlSearchParameterName {
             get {
                 return ResourceManager.GetString("comboBoxItemSearchControlSearchParameterName", resourceCulture);
             }
         }
         
         internal static string comboBoxItemSearchDoesNotBeginWith {
             get {
                 return ResourceManager.GetString("comboBoxItemSearchDoesNotBeginWith", resourceCulture);
             }
         }
         
         internal static string comboBoxItemSearchDoesNotContain {
             get {
                 return ResourceManager.GetString("comboBoxItemSearchDoesNotContain", resourceCulture);
             }
         }
         
         internal static string comboBoxItemSearchDoesNotEndWith {
             get {
                 return ResourceManager.GetString("comboBoxItemSearchDoesNotEndWith", resourceCulture);
             }
         }
         
         internal static string comboBoxItemSearchDoesNotEqual {
             get {
                 return ResourceManager.GetString("comboBoxItemSearchDoesNotEqual", resourceCulture);
             }
         }
         
         internal static string comboBoxItemSearchEndsWith {
             get {
                 return ResourceManager.GetString("comboBoxItemSearchEndsWith", resourceCulture);
             }
         }
         
         internal static string comboBoxItemSearchEquals {
             get {
                 return ResourceManager.GetString("comboBoxItemSearchEquals", resourceCulture);
             }
         }
         
         internal static string commandCreateParametes {
             get {
                 return ResourceManager.GetString("commandCreateParametes", resourceCulture);
             }
         }
         
         internal static string CommandInsertElements {
             get {
                 return ResourceManager.GetString("CommandInsertElements", resourceCulture);
             }
         }
         
         internal static string commandInspectChanges {
             get {
                 return ResourceManager.GetString("commandInspectChanges", resourceCulture);
             }
         }
         
         internal static string commandInterferenceCheck {
             get {
                 return ResourceManager.GetString("commandInterferenceCheck", resourceCulture);
             }
         }
         
         internal static string commandUpdate {
             get {
                 return ResourceManager.GetString("commandUpdate", resourceCulture);
             }
         }
         
         internal static string commandUpdatePackage {
             get {
                 return ResourceManager.GetString("commandUpdatePackage", resourceCulture);
             }
         }
         
         internal static string CreateBuePrintForm {
             get {
                 return ResourceManager.GetString("CreateBuePrintForm", resourceCulture);
             }
         }
         
         internal static string D_ParameterName {
             get {
                 return ResourceManager.GetString("D_ParameterName", resourceCulture);
             }
         }
         
         internal static string DefineConnectionsForm {
             get {
                 return ResourceManager.GetString("DefineConnectionsForm", resourceCulture);
             }
         }
         
         internal static string DesignPoint_ParameterName {
             get {
                 return ResourceManager.GetString("DesignPoint_ParameterName", resourceCulture);
             }
         }
         
         internal static string DistinctValuesForm {
             get {
                 return ResourceManager.GetString("DistinctValuesForm", resourceCulture);
             }
         }
         
         internal static string FormAnalyseQuantities1 {
             get {
                 return ResourceManager.GetString("FormAnalyseQuantities1", resourceCulture);
             }
         }
         
         internal static string FormAssemblyCodeTree {
             get {
                 return ResourceManager.GetString("FormAssemblyCodeTree", resourceCulture);
             }
         }
         
         internal static string FormBidData {
             get {
                 return ResourceManager.GetString("FormBidData", resourceCulture);
             }
         }
         
         internal static string FormElementFiltering {
             get {
                 return ResourceManager.GetString("FormElementFiltering", resourceCulture);
             }
         }
         
         internal static string FormInsertGravityPointsProblematicElements {
             get {
                 return ResourceManager.GetString("FormInsertGravityPointsProblematicElements", resourceCulture);
             }
         }
         
         internal static string FormModifyElementsGroupingByParameters {
             get {
                 return ResourceManager.GetString("FormModifyElementsGroupingByParameters", resourceCulture);
             }
         }
         
         internal static string FormOmniClassTable {
             get {
                 return ResourceManager.GetString("FormOmniClassTable", resourceCulture);
             }
         }
         
         internal static string formProjectFamilyBrowser {
             get {
                 return ResourceManager.GetString("formProjectFamilyBrowser", resourceCulture);
             }
         }
         
         internal static string FormSDConfig {
             get {
                 return ResourceManager.GetString("FormSDConfig", resourceCulture);
             }
         }
         
         internal static string FormSDConfig_GroupConfiguration {
             get {
                 return ResourceManager.GetString("FormSDConfig_GroupConfiguration", resourceCulture);
             }
         }
         
         internal static string FormSDConfig_GroupSelection {
             get {
                 return ResourceManager.GetString("FormSDConfig_GroupSelection", resourceCulture);
             }
         }
         
         internal static string FormSDConfig_LabelCategory {
             get {
                 return ResourceManager.GetString("FormSDConfig_LabelCategory", resourceCulture);
             }
         }
         
         internal static string FormSDConfig_LabelElements {
             get {
                 return ResourceManager.GetString("FormSDConfig_LabelElements", resourceCulture);
             }
         }
         
         internal static string FormSDConfig_LabelParameter {
             get {
                 return ResourceManager.GetString("FormSDConfig_LabelParameter", resourceCulture);
             }
         }
         
         internal static string FormSDConfig_LabelSelectedElements_All {
             get {
                 return ResourceManager.GetString("FormSDConfig_LabelSelectedElements_All", resourceCulture);
             }
         }
         
         internal static string FormSDConfig_LabelSwingDirectionStandards {
             get {
                 return ResourceManager.GetString("FormSDConfig_LabelSwingDirectionStandards", resourceCulture);
             }
         }
         
         internal static string FormSelectFamilyType {
             get {
                 return ResourceManager.GetString("FormSelectFamilyType", resourceCulture);
             }
         }
         
         internal static string FormSharedParameterCreationSettings {
             get {
                 return ResourceManager.GetString("FormSharedParameterCreationSettings", resourceCulture);
             }
         }
         
         internal static string FormShowData {
             get {
                 return ResourceManager.GetString("FormShowData", resourceCulture);
             }
         }
         
         internal static string FormShowData__msg {
             get {
                 return ResourceManager.GetString("FormShowData__msg", resourceCulture);
             }
         }
         
         internal static string FormSortGrids {
             get {
                 return ResourceManager.GetString("FormSortGrids", resourceCulture);
             }
         }
         
         internal static string FormSortMark {
             get {
                 return ResourceManager.GetString("FormSortMark", resourceCulture);
             }
         }
         
         internal static string FormSortMark_CheckBoxDoNotNumberTheOnlyItemInGroup {
             get {
                 return ResourceManager.GetString("FormSortMark_CheckBoxDoNotNumberTheOnlyItemInGroup", resourceCulture);
             }
         }
         
         internal static string FormSortMark_CheckBoxDoNotSubNumberTheOnlyItemInGroup {
             get {
                 return ResourceManager.GetString("FormSortMark_CheckBoxDoNotSubNumberTheOnlyItemInGroup", resourceCulture);
             }
         }
         
         internal static string FormSortMark_checkBoxNonCompact {
             get {
                 return ResourceManager.GetString("FormSortMark_checkBoxNonCompact", resourceCulture);
             }
         }
         
         internal static string FormSortMark_GroupBoxFiltering {
             get {
                 return ResourceManager.GetString("FormSortMark_GroupBoxFiltering", resourceCulture);
             }
         }
         
         internal static string FormSortMark_GroupBoxGrouping {
             get {
                 return ResourceManager.GetString("FormSortMark_GroupBoxGrouping", resourceCulture);
             }
         }
         
         internal static string FormSortMark_GroupBoxMarks {
             get {
                 return ResourceManager.GetString("FormSortMark_GroupBoxMarks", resourceCulture);
             }
         }
         
         internal static string FormSortMark_GroupBoxNumbering {
             get {
                 return ResourceManager.GetString("FormSortMark_GroupBoxNumbering", resourceCulture);
             }
         }
         
         internal static string FormSortMark_GroupBoxSorting {
             get {
                 return ResourceManager.GetString("FormSortMark_GroupBoxSorting", resourceCulture);
             }
         }
         
         internal static string FormSortMark_GroupBoxSortMark {
             get {
                 return ResourceManager.GetString("FormSortMark_GroupBoxSortMark", resourceCulture);
             }
         }
         
         internal static string FormSortMark_GroupBoxSubNumbering {
             get {
                 return ResourceManager.GetString("FormSortMark_GroupBoxSubNumbering", resourceCulture);
             }
         }
         
         internal static string FormSortMark_LabelCategory {
             get {
                 return ResourceManager.GetString("FormSortMark_LabelCategory", resourceCulture);
             }
         }
         
         internal static string FormSortMark_LabelDescGrouping {
             get {
                 return ResourceManager.GetString("FormSortMark_LabelDescGrouping", resourceCulture);
             }
         }
         
         internal static string FormSortMark_LabelDescMarks {
             get {
                 return ResourceManager.GetString("FormSortMark_LabelDescMarks", resourceCulture);
             }
         }
         
         internal static string FormSortMark_LabelDescNumbering {
             get {
                 return ResourceManager.GetString("FormSortMark_LabelDescNumbering", resourceCulture);
             }
         }
         
         internal static string FormSortMark_LabelDescSorting {
             get {
                 return ResourceManager.GetString("FormSortMark_LabelDescSorting", resourceCulture);
             }
         }
         
        internal static string FormSortMark_LabelDescSortMark {
             get {
                 return ResourceManager.GetString("FormSortMark_LabelDescSortMark", resourceCulture);
             }
         }
         
         internal static string FormSortMark_LabelDescSubNumbering {
             get {
                 return ResourceManager.GetString("FormSortMark_LabelDescSubNumbering", resourceCulture);
             }
         }
         
         internal static string FormSortMark_LabelElements {
             get {
                 return ResourceManager.GetString("FormSortMark_LabelElements", resourceCulture);
             }
         }
         
         internal static string FormSortMark_LabelParameter {
             get {
                 return ResourceManager.GetString("FormSortMark_LabelParameter", resourceCulture);
             }
         }
         
         internal static string FormSortMark_LabelSortMarkElements_All {
             get {
                 return ResourceManager.GetString("FormSortMark_LabelSortMarkElements_All", resourceCulture);
             }
         }
         
         internal static string FormSortMark_TabPageFiltering {
             get {
                 return ResourceManager.GetString("FormSortMark_TabPageFiltering", resourceCulture);
             }
         }
         
         internal static string FormSortMark_TabPageGrouping {
             get {
                 return ResourceManager.GetString("FormSortMark_TabPageGrouping", resourceCulture);
             }
         }
         
         internal static string FormSortMark_TabPageMarks {
             get {
                 return ResourceManager.GetString("FormSortMark_TabPageMarks", resourceCulture);
             }
         }
         
         internal static string FormSortMark_TabPageNumbering {
             get {
                 return ResourceManager.GetString("FormSortMark_TabPageNumbering", resourceCulture);
             }
         }
         
         internal static string FormSortMark_TabPageSorting {
             get {
                 return ResourceManager.GetString("FormSortMark_TabPageSorting", resourceCulture);
             }
         }
         
         internal static string FormSortMark_TabPageSortMark {
             get {
                 return ResourceManager.GetString("FormSortMark_TabPageSortMark", resourceCulture);
             }
         }
         
         internal static string FormSortMark_TabPageSubNumbering {
             get {
                 return ResourceManager.GetString("FormSortMark_TabPageSubNumbering", resourceCulture);
             }
         }
         
         internal static string globalCaption001 {
             get {
                 return ResourceManager.GetString("globalCaption001", resourceCulture);
             }
         }
         
         internal static string globalCaption0DecPlaces {
             get {
                 return ResourceManager.GetString("globalCaption0DecPlaces", resourceCulture);
             }
         }
         
         internal static string globalCaption1DecPlaces {
             get {
                 return ResourceManager.GetString("globalCaption1DecPlaces", resourceCulture);
             }
         }
         
         internal static string globalCaption2DecPlaces {
             get {
                 return ResourceManager.GetString("globalCaption2DecPlaces", resourceCulture);
             }
         }
         
         internal static string globalCaptionAirSpeedInSpace {
             get {
                 return ResourceManager.GetString("globalCaptionAirSpeedInSpace", resourceCulture);
             }
         }
         
         internal static string globalCaptionAll {
             get {
                 return ResourceManager.GetString("globalCaptionAll", resourceCulture);
             }
         }
         
         internal static string globalCaptionAngle {
             get {
                 return ResourceManager.GetString("globalCaptionAngle", resourceCulture);
             }
         }
         
         internal static string globalCaptionAnnotationSymbols {
             get {
                 return ResourceManager.GetString("globalCaptionAnnotationSymbols", resourceCulture);
             }
         }
         
         internal static string globalCaptionApplyCutOffset {
             get {
                 return ResourceManager.GetString("globalCaptionApplyCutOffset", resourceCulture);
             }
         }
         
         internal static string globalCaptionArc {
             get {
                 return ResourceManager.GetString("globalCaptionArc", resourceCulture);
             }
         }
         
         internal static string globalCaptionArchitectural {
             get {
                 return ResourceManager.GetString("globalCaptionArchitectural", resourceCulture);
             }
         }
         
         internal static string globalCaptionAreaBrutto {
             get {
                 return ResourceManager.GetString("globalCaptionAreaBrutto", resourceCulture);
             }
         }
         
         internal static string globalCaptionAreaNetto {
             get {
                 return ResourceManager.GetString("globalCaptionAreaNetto", resourceCulture);
             }
         }
         
         internal static string globalCaptionAssembly {
             get {
                 return ResourceManager.GetString("globalCaptionAssembly", resourceCulture);
             }
         }
         
         internal static string globalCaptionAssemblyCategory {
             get {
                 return ResourceManager.GetString("globalCaptionAssemblyCategory", resourceCulture);
             }
         }
         
         internal static string globalCaptionAssemblyDescription {
             get {
                 return ResourceManager.GetString("globalCaptionAssemblyDescription", resourceCulture);
             }
         }
         
         internal static string globalCaptionAssemblyFamily {
             get {
                 return ResourceManager.GetString("globalCaptionAssemblyFamily", resourceCulture);
             }
         }
         
         internal static string globalCaptionAssemblyID {
             get {
                 return ResourceManager.GetString("globalCaptionAssemblyID", resourceCulture);
             }
         }
         
         internal static string globalCaptionAssemblyMark {
             get {
                 return ResourceManager.GetString("globalCaptionAssemblyMark", resourceCulture);
             }
         }
         
         internal static string globalCaptionAssemblyType {
             get {
                 return ResourceManager.GetString("globalCaptionAssemblyType", resourceCulture);
             }
         }
         
         internal static string globalCaptionBalanced {
             get {
                 return ResourceManager.GetString("globalCaptionBalanced", resourceCulture);
             }
         }
         
         internal static string globalCaptionBalancing {
             get {
                 return ResourceManager.GetString("globalCaptionBalancing", resourceCulture);
             }
         }
         
         internal static string globalCaptionBarcode {
             get {
                 return ResourceManager.GetString("globalCaptionBarcode", resourceCulture);
             }
         }
         
         internal static string globalCaptionBeams {
             get {
                 return ResourceManager.GetString("globalCaptionBeams", resourceCulture);
             }
         }
         
         internal static string globalCaptionBID_Keynote {
             get {
                 return ResourceManager.GetString("globalCaptionBID_Keynote", resourceCulture);
             }
         }
         
         internal static string globalCaptionBID_Phase {
             get {
                 return ResourceManager.GetString("globalCaptionBID_Phase", resourceCulture);
             }
         }
         
         internal static string globalCaptionBothEnds {
             get {
                 return ResourceManager.GetString("globalCaptionBothEnds", resourceCulture);
             }
         }
         
         internal static string globalCaptionBottom {
             get {
                 return ResourceManager.GetString("globalCaptionBottom", resourceCulture);
             }
         }
         
         internal static string globalCaptionCalculateByThrowButton {
             get {
                 return ResourceManager.GetString("globalCaptionCalculateByThrowButton", resourceCulture);
             }
         }
         
         internal static string globalCaptionCalculatedSupplyAirFlow {
             get {
                 return ResourceManager.GetString("globalCaptionCalculatedSupplyAirFlow", resourceCulture);
             }
         }
         
         internal static string globalCaptionCalculatedThrow {
             get {
                 return ResourceManager.GetString("globalCaptionCalculatedThrow", resourceCulture);
             }
         }
         
         internal static string globalCaptionCalculater_Nr_Of_X {
             get {
                 return ResourceManager.GetString("globalCaptionCalculater_Nr_Of_X", resourceCulture);
             }
         }
         
         internal static string globalCaptionCalculater_Nr_Of_Y {
             get {
                 return ResourceManager.GetString("globalCaptionCalculater_Nr_Of_Y", resourceCulture);
             }
         }
     }
 }
