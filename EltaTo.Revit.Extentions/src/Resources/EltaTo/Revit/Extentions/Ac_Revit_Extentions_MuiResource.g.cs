namespace EltaTo.Revit.Extentions.Resources.EltaTo.Revit.Extentions {
    using System;
    
    
    internal partial class Ac_Revit_Extentions_MuiResource {

        /// <summary>
        ///   Ищет локализованную строку, похожую на Number in Y Direction.
        /// </summary>
        internal static string globalCaptionNumberInYDirection {
            get {
                return ResourceManager.GetString("globalCaptionNumberInYDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Number of sprinklers.
        /// </summary>
        internal static string globalCaptionNumberofSprinklers {
            get {
                return ResourceManager.GetString("globalCaptionNumberofSprinklers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Number of views.
        /// </summary>
        internal static string globalCaptionNumberOfViews {
            get {
                return ResourceManager.GetString("globalCaptionNumberOfViews", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Offset from origin in X direction.
        /// </summary>
        internal static string globalCaptionOffsetFromOriginInXDirection {
            get {
                return ResourceManager.GetString("globalCaptionOffsetFromOriginInXDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Offset from origin in Y direction.
        /// </summary>
        internal static string globalCaptionOffsetFromOriginInYDirection {
            get {
                return ResourceManager.GetString("globalCaptionOffsetFromOriginInYDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отступ не перезаписан. Обнаружена настройка системы, которая разрешает проёмы для этой категории элементов..
        /// </summary>
        internal static string globalCaptionOffsetInterferenceJoinOpeningsSettingsNotFound {
            get {
                return ResourceManager.GetString("globalCaptionOffsetInterferenceJoinOpeningsSettingsNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Omni.
        /// </summary>
        internal static string globalCaptionOmniTitle {
            get {
                return ResourceManager.GetString("globalCaptionOmniTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Only Horizontally.
        /// </summary>
        internal static string globalCaptionOnlyHorizontally {
            get {
                return ResourceManager.GetString("globalCaptionOnlyHorizontally", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Only Vertically.
        /// </summary>
        internal static string globalCaptionOnlyVertically {
            get {
                return ResourceManager.GetString("globalCaptionOnlyVertically", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Open Configuration.
        /// </summary>
        internal static string globalCaptionOpenConfiguration {
            get {
                return ResourceManager.GetString("globalCaptionOpenConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Openning bottom offset.
        /// </summary>
        internal static string globalCaptionOpeningBottomOffset {
            get {
                return ResourceManager.GetString("globalCaptionOpeningBottomOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отверстие слишком маленькое; программа не может сгенерировать отверстие..
        /// </summary>
        internal static string globalCaptionOpeningIsToSmall {
            get {
                return ResourceManager.GetString("globalCaptionOpeningIsToSmall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Opening shape.
        /// </summary>
        internal static string globalCaptionOpeningShape {
            get {
                return ResourceManager.GetString("globalCaptionOpeningShape", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Openings to External Layer.
        /// </summary>
        internal static string globalCaptionOpeningsToExternalLayer {
            get {
                return ResourceManager.GetString("globalCaptionOpeningsToExternalLayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Openings to Structural Layer.
        /// </summary>
        internal static string globalCaptionOpeningsToStructuralLayer {
            get {
                return ResourceManager.GetString("globalCaptionOpeningsToStructuralLayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Openning top offset.
        /// </summary>
        internal static string globalCaptionOpeningTopOffset {
            get {
                return ResourceManager.GetString("globalCaptionOpeningTopOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Orientation.
        /// </summary>
        internal static string globalCaptionOrientation {
            get {
                return ResourceManager.GetString("globalCaptionOrientation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Outer.
        /// </summary>
        internal static string globalCaptionOuter {
            get {
                return ResourceManager.GetString("globalCaptionOuter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Oval Duct.
        /// </summary>
        internal static string globalCaptionOvalDuct {
            get {
                return ResourceManager.GetString("globalCaptionOvalDuct", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Parallel to Location Line.
        /// </summary>
        internal static string globalCaptionParallelToLocationLine {
            get {
                return ResourceManager.GetString("globalCaptionParallelToLocationLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Parameter by configuration.
        /// </summary>
        internal static string globalCaptionParameterByConfiguration {
            get {
                return ResourceManager.GetString("globalCaptionParameterByConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Parameter Group.
        /// </summary>
        internal static string globalCaptionParameterGroup {
            get {
                return ResourceManager.GetString("globalCaptionParameterGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Parameter Name.
        /// </summary>
        internal static string globalCaptionParameterName {
            get {
                return ResourceManager.GetString("globalCaptionParameterName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Parameter Type.
        /// </summary>
        internal static string globalCaptionParameterType {
            get {
                return ResourceManager.GetString("globalCaptionParameterType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Family Parameter.
        /// </summary>
        internal static string globalCaptionParameterTypeFamily {
            get {
                return ResourceManager.GetString("globalCaptionParameterTypeFamily", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Family Type Catalog.
        /// </summary>
        internal static string globalCaptionParameterTypeFamilyType {
            get {
                return ResourceManager.GetString("globalCaptionParameterTypeFamilyType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Instance.
        /// </summary>
        internal static string globalCaptionParameterTypeInstace {
            get {
                return ResourceManager.GetString("globalCaptionParameterTypeInstace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Type.
        /// </summary>
        internal static string globalCaptionParameterTypeType {
            get {
                return ResourceManager.GetString("globalCaptionParameterTypeType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Perimeter.
        /// </summary>
        internal static string globalCaptionPerimeter {
            get {
                return ResourceManager.GetString("globalCaptionPerimeter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Phase.
        /// </summary>
        internal static string globalCaptionPhase {
            get {
                return ResourceManager.GetString("globalCaptionPhase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Placement parameters.
        /// </summary>
        internal static string globalCaptionPlacementParameters {
            get {
                return ResourceManager.GetString("globalCaptionPlacementParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Please Select configuration.
        /// </summary>
        internal static string globalCaptionPleaseSelectConfiguration {
            get {
                return ResourceManager.GetString("globalCaptionPleaseSelectConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Please Select group of parameters.
        /// </summary>
        internal static string globalCaptionPleaseSelectGroupOfParameters {
            get {
                return ResourceManager.GetString("globalCaptionPleaseSelectGroupOfParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Position.
        /// </summary>
        internal static string globalCaptionPosition {
            get {
                return ResourceManager.GetString("globalCaptionPosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Position by Host.
        /// </summary>
        internal static string globalCaptionPositionByHost {
            get {
                return ResourceManager.GetString("globalCaptionPositionByHost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Predefined sizes.
        /// </summary>
        internal static string globalCaptionPredefinedSize {
            get {
                return ResourceManager.GetString("globalCaptionPredefinedSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Preview.
        /// </summary>
        internal static string globalCaptionPreview {
            get {
                return ResourceManager.GetString("globalCaptionPreview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Preview Settings.
        /// </summary>
        internal static string globalCaptionPreviewSettings {
            get {
                return ResourceManager.GetString("globalCaptionPreviewSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Proceeding data.
        /// </summary>
        internal static string globalCaptionProceedingData {
            get {
                return ResourceManager.GetString("globalCaptionProceedingData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Project Data.
        /// </summary>
        internal static string globalCaptionProjectData {
            get {
                return ResourceManager.GetString("globalCaptionProjectData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Project Parameter.
        /// </summary>
        internal static string globalCaptionProjectParameter {
            get {
                return ResourceManager.GetString("globalCaptionProjectParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на QR Code.
        /// </summary>
        internal static string globalCaptionQrCode {
            get {
                return ResourceManager.GetString("globalCaptionQrCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Quantity.
        /// </summary>
        internal static string globalCaptionQuantity {
            get {
                return ResourceManager.GetString("globalCaptionQuantity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Range (Fittings).
        /// </summary>
        internal static string globalCaptionRangeFitting {
            get {
                return ResourceManager.GetString("globalCaptionRangeFitting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Range (Pipe).
        /// </summary>
        internal static string globalCaptionRangePipe {
            get {
                return ResourceManager.GetString("globalCaptionRangePipe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Real Distance.
        /// </summary>
        internal static string globalCaptionRealDistance {
            get {
                return ResourceManager.GetString("globalCaptionRealDistance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Real Number of Diffusers.
        /// </summary>
        internal static string globalCaptionRealNumberOfDiffusers {
            get {
                return ResourceManager.GetString("globalCaptionRealNumberOfDiffusers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Rectangle.
        /// </summary>
        internal static string globalCaptionRectangle {
            get {
                return ResourceManager.GetString("globalCaptionRectangle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Refresh.
        /// </summary>
        internal static string globalCaptionRefresh {
            get {
                return ResourceManager.GetString("globalCaptionRefresh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Refreshing data....
        /// </summary>
        internal static string globalCaptionRefreshingData {
            get {
                return ResourceManager.GetString("globalCaptionRefreshingData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Rejected by config.
        /// </summary>
        internal static string globalCaptionRejectedByConfig {
            get {
                return ResourceManager.GetString("globalCaptionRejectedByConfig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Related Category.
        /// </summary>
        internal static string globalCaptionRelatedCategory {
            get {
                return ResourceManager.GetString("globalCaptionRelatedCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Rename.
        /// </summary>
        internal static string globalCaptionRename {
            get {
                return ResourceManager.GetString("globalCaptionRename", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Report.
        /// </summary>
        internal static string globalCaptionReport {
            get {
                return ResourceManager.GetString("globalCaptionReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Return.
        /// </summary>
        internal static string globalCaptionReturn {
            get {
                return ResourceManager.GetString("globalCaptionReturn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Right.
        /// </summary>
        internal static string globalCaptionRight {
            get {
                return ResourceManager.GetString("globalCaptionRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Area.
        /// </summary>
        internal static string globalCaptionRoomArea {
            get {
                return ResourceManager.GetString("globalCaptionRoomArea", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Department.
        /// </summary>
        internal static string globalCaptionRoomDepartment {
            get {
                return ResourceManager.GetString("globalCaptionRoomDepartment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Element.
        /// </summary>
        internal static string globalCaptionRoomElement {
            get {
                return ResourceManager.GetString("globalCaptionRoomElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ID.
        /// </summary>
        internal static string globalCaptionRoomId {
            get {
                return ResourceManager.GetString("globalCaptionRoomId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Level.
        /// </summary>
        internal static string globalCaptionRoomLevel {
            get {
                return ResourceManager.GetString("globalCaptionRoomLevel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Name.
        /// </summary>
        internal static string globalCaptionRoomName {
            get {
                return ResourceManager.GetString("globalCaptionRoomName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Number.
        /// </summary>
        internal static string globalCaptionRoomNumber {
            get {
                return ResourceManager.GetString("globalCaptionRoomNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Space.
        /// </summary>
        internal static string globalCaptionRoomSpace {
            get {
                return ResourceManager.GetString("globalCaptionRoomSpace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Level.
        /// </summary>
        internal static string globalCaptionRoomSpaceLevel {
            get {
                return ResourceManager.GetString("globalCaptionRoomSpaceLevel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Name.
        /// </summary>
        internal static string globalCaptionRoomSpaceName {
            get {
                return ResourceManager.GetString("globalCaptionRoomSpaceName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Number.
        /// </summary>
        internal static string globalCaptionRoomSpaceNumber {
            get {
                return ResourceManager.GetString("globalCaptionRoomSpaceNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Volume.
        /// </summary>
        internal static string globalCaptionRoomVolume {
            get {
                return ResourceManager.GetString("globalCaptionRoomVolume", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Rotate 180.
        /// </summary>
        internal static string globalCaptionRotate180Clockwise {
            get {
                return ResourceManager.GetString("globalCaptionRotate180Clockwise", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Rotate 90.
        /// </summary>
        internal static string globalCaptionRotate90Clockwise {
            get {
                return ResourceManager.GetString("globalCaptionRotate90Clockwise", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Rotate -90.
        /// </summary>
        internal static string globalCaptionRotate90CounterClockwise {
            get {
                return ResourceManager.GetString("globalCaptionRotate90CounterClockwise", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Round.
        /// </summary>
        internal static string globalCaptionRound {
            get {
                return ResourceManager.GetString("globalCaptionRound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Rounding.0.
        /// </summary>
        internal static string globalCaptionRounding0 {
            get {
                return ResourceManager.GetString("globalCaptionRounding0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Rounding.1.
        /// </summary>
        internal static string globalCaptionRounding1 {
            get {
                return ResourceManager.GetString("globalCaptionRounding1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Rounding.2.
        /// </summary>
        internal static string globalCaptionRounding2 {
            get {
                return ResourceManager.GetString("globalCaptionRounding2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Rounding.3.
        /// </summary>
        internal static string globalCaptionRounding3 {
            get {
                return ResourceManager.GetString("globalCaptionRounding3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Row number.
        /// </summary>
        internal static string globalCaptionRowNumber {
            get {
                return ResourceManager.GetString("globalCaptionRowNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Save.
        /// </summary>
        internal static string globalCaptionSave {
            get {
                return ResourceManager.GetString("globalCaptionSave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Save Configuration As.
        /// </summary>
        internal static string globalCaptionSaveAs {
            get {
                return ResourceManager.GetString("globalCaptionSaveAs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Save Configuration.
        /// </summary>
        internal static string globalCaptionSaveConfiguration {
            get {
                return ResourceManager.GetString("globalCaptionSaveConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Saved configurations.
        /// </summary>
        internal static string globalCaptionSavedConfigurations {
            get {
                return ResourceManager.GetString("globalCaptionSavedConfigurations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Schedule.
        /// </summary>
        internal static string globalCaptionSchedule {
            get {
                return ResourceManager.GetString("globalCaptionSchedule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Schedule created.
        /// </summary>
        internal static string globalCaptionScheduleCreated {
            get {
                return ResourceManager.GetString("globalCaptionScheduleCreated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Schedule Name.
        /// </summary>
        internal static string globalCaptionScheduleName {
            get {
                return ResourceManager.GetString("globalCaptionScheduleName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Schedule updated.
        /// </summary>
        internal static string globalCaptionScheduleUpdated {
            get {
                return ResourceManager.GetString("globalCaptionScheduleUpdated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Section.
        /// </summary>
        internal static string globalCaptionSection {
            get {
                return ResourceManager.GetString("globalCaptionSection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Select categories.
        /// </summary>
        internal static string globalCaptionSelectCategories {
            get {
                return ResourceManager.GetString("globalCaptionSelectCategories", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Selected.
        /// </summary>
        internal static string globalCaptionSelected {
            get {
                return ResourceManager.GetString("globalCaptionSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Selected 1 item.
        /// </summary>
        internal static string globalCaptionSelected1Item {
            get {
                return ResourceManager.GetString("globalCaptionSelected1Item", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Selected items: .
        /// </summary>
        internal static string globalCaptionSelectedItems {
            get {
                return ResourceManager.GetString("globalCaptionSelectedItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Selected Paremeters.
        /// </summary>
        internal static string globalCaptionSelectedParemeters {
            get {
                return ResourceManager.GetString("globalCaptionSelectedParemeters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Select Element.
        /// </summary>
        internal static string globalCaptionSelectElement {
            get {
                return ResourceManager.GetString("globalCaptionSelectElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Select hidden group element.
        /// </summary>
        internal static string globalCaptionSelectHiddenGroupElement {
            get {
                return ResourceManager.GetString("globalCaptionSelectHiddenGroupElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Opening Type.
        /// </summary>
        internal static string globalCaptionSelectOpeningType {
            get {
                return ResourceManager.GetString("globalCaptionSelectOpeningType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выберите параметр для категории.
        /// </summary>
        internal static string globalCaptionSelectParameterForCategory {
            get {
                return ResourceManager.GetString("globalCaptionSelectParameterForCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выберите параметр из спецификации.
        /// </summary>
        internal static string globalCaptionSelectParameterFromSchedule {
            get {
                return ResourceManager.GetString("globalCaptionSelectParameterFromSchedule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Select Parameters.
        /// </summary>
        internal static string globalCaptionSelectParameters {
            get {
                return ResourceManager.GetString("globalCaptionSelectParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ->Выберите параметр отметки.
        /// </summary>
        internal static string globalCaptionSelectSortMarkParameter {
            get {
                return ResourceManager.GetString("globalCaptionSelectSortMarkParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выберите что копировать.
        /// </summary>
        internal static string globalCaptionSelectToWhatToCopy {
            get {
                return ResourceManager.GetString("globalCaptionSelectToWhatToCopy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Select virtuall grid.
        /// </summary>
        internal static string globalCaptionSelectVirtuallGrid {
            get {
                return ResourceManager.GetString("globalCaptionSelectVirtuallGrid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выеберите куда копировать.
        /// </summary>
        internal static string globalCaptionSelectWhereToCopy {
            get {
                return ResourceManager.GetString("globalCaptionSelectWhereToCopy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Общий параметр.
        /// </summary>
        internal static string globalCaptionSharedParameter {
            get {
                return ResourceManager.GetString("globalCaptionSharedParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Группа общих параметров.
        /// </summary>
        internal static string globalCaptionSharedParameterGroup {
            get {
                return ResourceManager.GetString("globalCaptionSharedParameterGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Имя общего параметра.
        /// </summary>
        internal static string globalCaptionSharedParameterName {
            get {
                return ResourceManager.GetString("globalCaptionSharedParameterName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Side.
        /// </summary>
        internal static string globalCaptionSide {
            get {
                return ResourceManager.GetString("globalCaptionSide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Размер.
        /// </summary>
        internal static string globalCaptionSize {
            get {
                return ResourceManager.GetString("globalCaptionSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Sort mark Number.
        /// </summary>
        internal static string globalCaptionSortMarkNumber {
            get {
                return ResourceManager.GetString("globalCaptionSortMarkNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на South.
        /// </summary>
        internal static string globalCaptionSouthShort {
            get {
                return ResourceManager.GetString("globalCaptionSouthShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Level.
        /// </summary>
        internal static string globalCaptionSpaceLevel {
            get {
                return ResourceManager.GetString("globalCaptionSpaceLevel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Name.
        /// </summary>
        internal static string globalCaptionSpaceName {
            get {
                return ResourceManager.GetString("globalCaptionSpaceName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Number.
        /// </summary>
        internal static string globalCaptionSpaceNumber {
            get {
                return ResourceManager.GetString("globalCaptionSpaceNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Spacing.
        /// </summary>
        internal static string globalCaptionSpacing {
            get {
                return ResourceManager.GetString("globalCaptionSpacing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Sprinkler Fitting.
        /// </summary>
        internal static string globalCaptionSprinklerFitting {
            get {
                return ResourceManager.GetString("globalCaptionSprinklerFitting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Start.
        /// </summary>
        internal static string globalCaptionStart {
            get {
                return ResourceManager.GetString("globalCaptionStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Start / End.
        /// </summary>
        internal static string globalCaptionStartEndenum {
            get {
                return ResourceManager.GetString("globalCaptionStartEndenum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Start Point.
        /// </summary>
        internal static string globalCaptionStartPoint {
            get {
                return ResourceManager.GetString("globalCaptionStartPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Structural.
        /// </summary>
        internal static string globalCaptionStructural {
            get {
                return ResourceManager.GetString("globalCaptionStructural", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Sub-category Name.
        /// </summary>
        internal static string globalCaptionSubCategoryName {
            get {
                return ResourceManager.GetString("globalCaptionSubCategoryName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Supply.
        /// </summary>
        internal static string globalCaptionSupply {
            get {
                return ResourceManager.GetString("globalCaptionSupply", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на SW. Allow Joins.
        /// </summary>
        internal static string globalCaptionSWAllowJoins {
            get {
                return ResourceManager.GetString("globalCaptionSWAllowJoins", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на SW. Gap Distance.
        /// </summary>
        internal static string globalCaptionSWGapDistance {
            get {
                return ResourceManager.GetString("globalCaptionSWGapDistance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на SW. Gap Distance Horizontal.
        /// </summary>
        internal static string globalCaptionSWGapDistanceHorizontal {
            get {
                return ResourceManager.GetString("globalCaptionSWGapDistanceHorizontal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на SW. Gap Distance Non Structural.
        /// </summary>
        internal static string globalCaptionSWGapDistanceNonStructural {
            get {
                return ResourceManager.GetString("globalCaptionSWGapDistanceNonStructural", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на SW. Gap Distance Non Structural Horiz..
        /// </summary>
        internal static string globalCaptionSWGapDistanceNonStructuralHorizontal {
            get {
                return ResourceManager.GetString("globalCaptionSWGapDistanceNonStructuralHorizontal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на System Name.
        /// </summary>
        internal static string globalCaptionSystemName {
            get {
                return ResourceManager.GetString("globalCaptionSystemName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на System Type.
        /// </summary>
        internal static string globalCaptionSystemType {
            get {
                return ResourceManager.GetString("globalCaptionSystemType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Throw.
        /// </summary>
        internal static string globalCaptionThrow {
            get {
                return ResourceManager.GetString("globalCaptionThrow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Top.
        /// </summary>
        internal static string globalCaptionTop {
            get {
                return ResourceManager.GetString("globalCaptionTop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Total.
        /// </summary>
        internal static string globalCaptionTotal {
            get {
                return ResourceManager.GetString("globalCaptionTotal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Type Name.
        /// </summary>
        internal static string globalCaptionType {
            get {
                return ResourceManager.GetString("globalCaptionType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Type binding.
        /// </summary>
        internal static string globalCaptionTypeBinding {
            get {
                return ResourceManager.GetString("globalCaptionTypeBinding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Type Mark.
        /// </summary>
        internal static string globalCaptionTypeMark {
            get {
                return ResourceManager.GetString("globalCaptionTypeMark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Un-titled.
        /// </summary>
        internal static string globalCaptionUniTitle {
            get {
                return ResourceManager.GetString("globalCaptionUniTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Un-Join.
        /// </summary>
        internal static string globalCaptionUnjoin {
            get {
                return ResourceManager.GetString("globalCaptionUnjoin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Unknown.
        /// </summary>
        internal static string globalCaptionUnknown {
            get {
                return ResourceManager.GetString("globalCaptionUnknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Un-Lock Placement Parameters.
        /// </summary>
        internal static string globalCaptionUnLockPlacementPar {
            get {
                return ResourceManager.GetString("globalCaptionUnLockPlacementPar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Update.
        /// </summary>
        internal static string globalCaptionUpdateRequired {
            get {
                return ResourceManager.GetString("globalCaptionUpdateRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Use Predefined Number of Diffusers.
        /// </summary>
        internal static string globalCaptionUsePredefinedNumber {
            get {
                return ResourceManager.GetString("globalCaptionUsePredefinedNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на U-Value (BTU/(h*ft^2*°F)).
        /// </summary>
        internal static string globalCaptionUValue {
            get {
                return ResourceManager.GetString("globalCaptionUValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Varies.
        /// </summary>
        internal static string globalCaptionVaries {
            get {
                return ResourceManager.GetString("globalCaptionVaries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Vertical.
        /// </summary>
        internal static string globalCaptionVertical {
            get {
                return ResourceManager.GetString("globalCaptionVertical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Vertically and Horizontally.
        /// </summary>
        internal static string globalCaptionVerticallyAndHorizontally {
            get {
                return ResourceManager.GetString("globalCaptionVerticallyAndHorizontally", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на View Type.
        /// </summary>
        internal static string globalCaptionViewType {
            get {
                return ResourceManager.GetString("globalCaptionViewType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wall id.
        /// </summary>
        internal static string globalCaptionWallId {
            get {
                return ResourceManager.GetString("globalCaptionWallId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wall Shortening Type.
        /// </summary>
        internal static string globalCaptionWallShorteningType {
            get {
                return ResourceManager.GetString("globalCaptionWallShorteningType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на West.
        /// </summary>
        internal static string globalCaptionWestShort {
            get {
                return ResourceManager.GetString("globalCaptionWestShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Width x Height.
        /// </summary>
        internal static string globalCaptionWidthxHeight {
            get {
                return ResourceManager.GetString("globalCaptionWidthxHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Width in Y Direction.
        /// </summary>
        internal static string globalCaptionWidthYDirection {
            get {
                return ResourceManager.GetString("globalCaptionWidthYDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizzard step is not fully realised..
        /// </summary>
        internal static string globalCaptionWizzardStep {
            get {
                return ResourceManager.GetString("globalCaptionWizzardStep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на X - Number (T).
        /// </summary>
        internal static string globalCaptionX_Number_True {
            get {
                return ResourceManager.GetString("globalCaptionX_Number_True", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на X Base Wall.
        /// </summary>
        internal static string globalCaptionXBaseWall {
            get {
                return ResourceManager.GetString("globalCaptionXBaseWall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на X Direction End.
        /// </summary>
        internal static string globalCaptionXDirectionEnd {
            get {
                return ResourceManager.GetString("globalCaptionXDirectionEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на X Direction Start.
        /// </summary>
        internal static string globalCaptionXDirectionStart {
            get {
                return ResourceManager.GetString("globalCaptionXDirectionStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Y - Number (T).
        /// </summary>
        internal static string globalCaptionY_Number_True {
            get {
                return ResourceManager.GetString("globalCaptionY_Number_True", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Y Direction End.
        /// </summary>
        internal static string globalCaptionYDirectionEnd {
            get {
                return ResourceManager.GetString("globalCaptionYDirectionEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Y Direction Start.
        /// </summary>
        internal static string globalCaptionYDirectionStart {
            get {
                return ResourceManager.GetString("globalCaptionYDirectionStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Zone Name.
        /// </summary>
        internal static string globalCaptionZoneName {
            get {
                return ResourceManager.GetString("globalCaptionZoneName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на None.
        /// </summary>
        internal static string globalCaptptionNone {
            get {
                return ResourceManager.GetString("globalCaptptionNone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Feet.
        /// </summary>
        internal static string globalConstantFeet {
            get {
                return ResourceManager.GetString("globalConstantFeet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Inches.
        /// </summary>
        internal static string globalConstantInches {
            get {
                return ResourceManager.GetString("globalConstantInches", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Current Project.
        /// </summary>
        internal static string globalCurrentProjectTitle {
            get {
                return ResourceManager.GetString("globalCurrentProjectTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Element id.
        /// </summary>
        internal static string globalElementId {
            get {
                return ResourceManager.GetString("globalElementId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Elements without warnings.
        /// </summary>
        internal static string globalElementsWithoutWarnings {
            get {
                return ResourceManager.GetString("globalElementsWithoutWarnings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Elements with warnings.
        /// </summary>
        internal static string globalElementsWithWarnings {
            get {
                return ResourceManager.GetString("globalElementsWithWarnings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Creating gravity point.
        /// </summary>
        internal static string globalGravityPointCreateReport {
            get {
                return ResourceManager.GetString("globalGravityPointCreateReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Gravity points created.
        /// </summary>
        internal static string globalGravityPointsCreated {
            get {
                return ResourceManager.GetString("globalGravityPointsCreated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на имя  не является действительным.
        /// </summary>
        internal static string globalMessageFileNameIsNotValid {
            get {
                return ResourceManager.GetString("globalMessageFileNameIsNotValid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на имена файлов не действительны.
        /// </summary>
        internal static string globalMessageFileNamesAreInvalid {
            get {
                return ResourceManager.GetString("globalMessageFileNamesAreInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Review warnings.
        /// </summary>
        internal static string globalReviewWarnings {
            get {
                return ResourceManager.GetString("globalReviewWarnings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Change coping distance.
        /// </summary>
        internal static string groupBoxChangeCopingDistance {
            get {
                return ResourceManager.GetString("groupBoxChangeCopingDistance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Change Scope.
        /// </summary>
        internal static string groupBoxChangeScope {
            get {
                return ResourceManager.GetString("groupBoxChangeScope", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Custom Type Naming.
        /// </summary>
        internal static string groupBoxCustomTypeNaming {
            get {
                return ResourceManager.GetString("groupBoxCustomTypeNaming", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Filter by.
        /// </summary>
        internal static string groupBoxFilterBy {
            get {
                return ResourceManager.GetString("groupBoxFilterBy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Formatting.
        /// </summary>
        internal static string groupBoxFormating {
            get {
                return ResourceManager.GetString("groupBoxFormating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Group Material by.
        /// </summary>
        internal static string groupBoxGroupMaterialBy {
            get {
                return ResourceManager.GetString("groupBoxGroupMaterialBy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Include properties.
        /// </summary>
        internal static string groupBoxIncludeProperties {
            get {
                return ResourceManager.GetString("groupBoxIncludeProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Legend.
        /// </summary>
        internal static string groupBoxLegend {
            get {
                return ResourceManager.GetString("groupBoxLegend", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Standart Type Naming.
        /// </summary>
        internal static string groupBoxStandartTypeNaming {
            get {
                return ResourceManager.GetString("groupBoxStandartTypeNaming", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Table Appearance Settings.
        /// </summary>
        internal static string groupBoxTableAppearanceSettings {
            get {
                return ResourceManager.GetString("groupBoxTableAppearanceSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Table Creation Settings.
        /// </summary>
        internal static string groupBoxTableCreationSettings {
            get {
                return ResourceManager.GetString("groupBoxTableCreationSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Table dimensions (mm).
        /// </summary>
        internal static string groupBoxTableDimensions {
            get {
                return ResourceManager.GetString("groupBoxTableDimensions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Table Fields Settings.
        /// </summary>
        internal static string groupBoxTableFieldsSettings {
            get {
                return ResourceManager.GetString("groupBoxTableFieldsSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Параметр.
        /// </summary>
        internal static string h_ParameterName {
            get {
                return ResourceManager.GetString("h_ParameterName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Interference check.
        /// </summary>
        internal static string InterferenceCheckForm {
            get {
                return ResourceManager.GetString("InterferenceCheckForm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Keynote.
        /// </summary>
        internal static string KeyNotesForm {
            get {
                return ResourceManager.GetString("KeyNotesForm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на According to:.
        /// </summary>
        internal static string labelAccordingTo {
            get {
                return ResourceManager.GetString("labelAccordingTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на All categories.
        /// </summary>
        internal static string labelAllCategories {
            get {
                return ResourceManager.GetString("labelAllCategories", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на And.
        /// </summary>
        internal static string labelAnd {
            get {
                return ResourceManager.GetString("labelAnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на At every structural intersection.
        /// </summary>
        internal static string labelATSSIL {
            get {
                return ResourceManager.GetString("labelATSSIL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Available Parameters.
        /// </summary>
        internal static string labelAvailableParameters {
            get {
                return ResourceManager.GetString("labelAvailableParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Back.
        /// </summary>
        internal static string labelBack {
            get {
                return ResourceManager.GetString("labelBack", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Bearing.
        /// </summary>
        internal static string labelBearing {
            get {
                return ResourceManager.GetString("labelBearing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Parameter Category - not found.
        /// </summary>
        internal static string labelCategoryNotFound {
            get {
                return ResourceManager.GetString("labelCategoryNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Code type:.
        /// </summary>
        internal static string labelCodeType {
            get {
                return ResourceManager.GetString("labelCodeType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Common Doors | Windows.
        /// </summary>
        internal static string labelCommonDoorsWindows {
            get {
                return ResourceManager.GetString("labelCommonDoorsWindows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Coping distance.
        /// </summary>
        internal static string labelCopingDistance {
            get {
                return ResourceManager.GetString("labelCopingDistance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Coping distance to:.
        /// </summary>
        internal static string labelCopingDistanceTo {
            get {
                return ResourceManager.GetString("labelCopingDistanceTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Current: Oval Duct Insulation Thickness.
        /// </summary>
        internal static string labelCurrentOvalDuctInsulationThickness {
            get {
                return ResourceManager.GetString("labelCurrentOvalDuctInsulationThickness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Current: Pipe Insulation Thickness.
        /// </summary>
        internal static string labelCurrentPipeInsulationThickness {
            get {
                return ResourceManager.GetString("labelCurrentPipeInsulationThickness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Current: Rectangular Duct Insulation Thickness.
        /// </summary>
        internal static string labelCurrentRectangularDuctInsulationThickness {
            get {
                return ResourceManager.GetString("labelCurrentRectangularDuctInsulationThickness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Current: Round Duct Insulation Thickness.
        /// </summary>
        internal static string labelCurrentRoundDuctInsulationThickness {
            get {
                return ResourceManager.GetString("labelCurrentRoundDuctInsulationThickness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Defined Structural Framing.
        /// </summary>
        internal static string labelDefinedStructuralFraming {
            get {
                return ResourceManager.GetString("labelDefinedStructuralFraming", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Discipline:.
        /// </summary>
        internal static string labelDiscipline {
            get {
                return ResourceManager.GetString("labelDiscipline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Doors.
        /// </summary>
        internal static string labelDoors {
            get {
                return ResourceManager.GetString("labelDoors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Doors materials.
        /// </summary>
        internal static string labelDoorsMaterials {
            get {
                return ResourceManager.GetString("labelDoorsMaterials", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Drafting.
        /// </summary>
        internal static string labelDrafting {
            get {
                return ResourceManager.GetString("labelDrafting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Element.
        /// </summary>
        internal static string labelElement {
            get {
                return ResourceManager.GetString("labelElement", resourceCulture);
            }
        }
    }
}
