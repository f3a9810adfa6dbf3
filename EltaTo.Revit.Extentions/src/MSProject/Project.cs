namespace EltaTo.Revit.Extentions.MSProject {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.microsoft.com/project/2007")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://schemas.microsoft.com/project/2007", IsNullable=false)]
    public class Project {
        
        private string saveVersionField;
        
        private string uIDField;
        
        private string nameField;
        
        private string titleField;
        
        private string subjectField;
        
        private string categoryField;
        
        private string companyField;
        
        private string managerField;
        
        private string authorField;
        
        private System.DateTime creationDateField;
        
        private bool creationDateFieldSpecified;
        
        private string revisionField;
        
        private System.DateTime lastSavedField;
        
        private bool lastSavedFieldSpecified;
        
        private bool scheduleFromStartField;
        
        private System.DateTime startDateField;
        
        private bool startDateFieldSpecified;
        
        private System.DateTime finishDateField;
        
        private bool finishDateFieldSpecified;
        
        private ProjectFYStartDate fYStartDateField;
        
        private bool fYStartDateFieldSpecified;
        
        private string criticalSlackLimitField;
        
        private string currencyDigitsField;
        
        private string currencySymbolField;
        
        private string currencyCodeField;
        
        private ProjectCurrencySymbolPosition currencySymbolPositionField;
        
        private bool currencySymbolPositionFieldSpecified;
        
        private string calendarUIDField;
        
        private System.DateTime defaultStartTimeField;
        
        private bool defaultStartTimeFieldSpecified;
        
        private System.DateTime defaultFinishTimeField;
        
        private bool defaultFinishTimeFieldSpecified;
        
        private string minutesPerDayField;
        
        private string minutesPerWeekField;
        
        private string daysPerMonthField;
        
        private ProjectDefaultTaskType defaultTaskTypeField;
        
        private ProjectDefaultFixedCostAccrual defaultFixedCostAccrualField;
        
        private bool defaultFixedCostAccrualFieldSpecified;
        
        private float defaultStandardRateField;
        
        private bool defaultStandardRateFieldSpecified;
        
        private float defaultOvertimeRateField;
        
        private bool defaultOvertimeRateFieldSpecified;
        
        private ProjectDurationFormat durationFormatField;
        
        private bool durationFormatFieldSpecified;
        
        private ProjectWorkFormat workFormatField;
        
        private bool workFormatFieldSpecified;
        
        private bool editableActualCostsField;
        
        private bool honorConstraintsField;
        
        private ProjectEarnedValueMethod earnedValueMethodField;
        
        private bool earnedValueMethodFieldSpecified;
        
        private bool insertedProjectsLikeSummaryField;
        
        private bool multipleCriticalPathsField;
        
        private bool newTasksEffortDrivenField;
        
        private bool newTasksEstimatedField;
        
        private bool splitsInProgressTasksField;
        
        private bool spreadActualCostField;
        
        private bool spreadPercentCompleteField;
        
        private bool taskUpdatesResourceField;
        
        private bool taskUpdatesResourceFieldSpecified;
        
        private bool fiscalYearStartField;
        
        private bool fiscalYearStartFieldSpecified;
        
        private ProjectWeekStartDay weekStartDayField;
        
        private bool weekStartDayFieldSpecified;
        
        private bool moveCompletedEndsBackField;
        
        private bool moveRemainingStartsBackField;
        
        private bool moveRemainingStartsForwardField;
        
        private bool moveCompletedEndsForwardField;
        
        private ProjectBaselineForEarnedValue baselineForEarnedValueField;
        
        private bool baselineForEarnedValueFieldSpecified;
        
        private bool autoAddNewResourcesAndTasksField;
        
        private System.DateTime statusDateField;
        
        private bool statusDateFieldSpecified;
        
        private System.DateTime currentDateField;
        
        private bool currentDateFieldSpecified;
        
        private bool microsoftProjectServerURLField;
        
        private bool microsoftProjectServerURLFieldSpecified;
        
        private bool autolinkField;
        
        private bool autolinkFieldSpecified;
        
        private ProjectNewTaskStartDate newTaskStartDateField;
        
        private bool newTaskStartDateFieldSpecified;
        
        private ProjectDefaultTaskEVMethod defaultTaskEVMethodField;
        
        private bool defaultTaskEVMethodFieldSpecified;
        
        private bool projectExternallyEditedField;
        
        private bool projectExternallyEditedFieldSpecified;
        
        private System.DateTime extendedCreationDateField;
        
        private bool extendedCreationDateFieldSpecified;
        
        private bool actualsInSyncField;
        
        private bool actualsInSyncFieldSpecified;
        
        private bool removeFilePropertiesField;
        
        private bool removeFilePropertiesFieldSpecified;
        
        private bool adminProjectField;
        
        private bool adminProjectFieldSpecified;
        
        private ProjectOutlineCode[] outlineCodesField;
        
        private ProjectWBSMasks wBSMasksField;
        
        private ProjectExtendedAttribute[] extendedAttributesField;
        
        private ProjectCalendar[] calendarsField;
        
        private ProjectTaskNode[] tasksField;
        
        private ProjectResource[] resourcesField;
        
        private ProjectAssignment[] assignmentsField;
        
        public Project() {
            this.scheduleFromStartField = true;
            this.defaultTaskTypeField = ProjectDefaultTaskType.Item1;
            this.editableActualCostsField = false;
            this.honorConstraintsField = true;
            this.insertedProjectsLikeSummaryField = true;
            this.multipleCriticalPathsField = false;
            this.newTasksEffortDrivenField = true;
            this.newTasksEstimatedField = true;
            this.splitsInProgressTasksField = true;
            this.spreadActualCostField = true;
            this.spreadPercentCompleteField = false;
            this.moveCompletedEndsBackField = false;
            this.moveRemainingStartsBackField = false;
            this.moveRemainingStartsForwardField = false;
            this.moveCompletedEndsForwardField = false;
            this.autoAddNewResourcesAndTasksField = true;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string SaveVersion {
            get {
                return this.saveVersionField;
            }
            set {
                this.saveVersionField = value;
            }
        }
        
        public string UID {
            get {
                return this.uIDField;
            }
            set {
                this.uIDField = value;
            }
        }
        
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public string Title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }
        
        public string Subject {
            get {
                return this.subjectField;
            }
            set {
                this.subjectField = value;
            }
        }
        
        public string Category {
            get {
                return this.categoryField;
            }
            set {
                this.categoryField = value;
            }
        }
        
        public string Company {
            get {
                return this.companyField;
            }
            set {
                this.companyField = value;
            }
        }
        
        public string Manager {
            get {
                return this.managerField;
            }
            set {
                this.managerField = value;
            }
        }
        
        public string Author {
            get {
                return this.authorField;
            }
            set {
                this.authorField = value;
            }
        }
        
        public System.DateTime CreationDate {
            get {
                return this.creationDateField;
            }
            set {
                this.creationDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CreationDateSpecified {
            get {
                return this.creationDateFieldSpecified;
            }
            set {
                this.creationDateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string Revision {
            get {
                return this.revisionField;
            }
            set {
                this.revisionField = value;
            }
        }
        
        public System.DateTime LastSaved {
            get {
                return this.lastSavedField;
            }
            set {
                this.lastSavedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LastSavedSpecified {
            get {
                return this.lastSavedFieldSpecified;
            }
            set {
                this.lastSavedFieldSpecified = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ScheduleFromStart {
            get {
                return this.scheduleFromStartField;
            }
            set {
                this.scheduleFromStartField = value;
            }
        }
        
        public System.DateTime StartDate {
            get {
                return this.startDateField;
            }
            set {
                this.startDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StartDateSpecified {
            get {
                return this.startDateFieldSpecified;
            }
            set {
                this.startDateFieldSpecified = value;
            }
        }
        
        public System.DateTime FinishDate {
            get {
                return this.finishDateField;
            }
            set {
                this.finishDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FinishDateSpecified {
            get {
                return this.finishDateFieldSpecified;
            }
            set {
                this.finishDateFieldSpecified = value;
            }
        }
        
        public ProjectFYStartDate FYStartDate {
            get {
                return this.fYStartDateField;
            }
            set {
                this.fYStartDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FYStartDateSpecified {
            get {
                return this.fYStartDateFieldSpecified;
            }
            set {
                this.fYStartDateFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string CriticalSlackLimit {
            get {
                return this.criticalSlackLimitField;
            }
            set {
                this.criticalSlackLimitField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string CurrencyDigits {
            get {
                return this.currencyDigitsField;
            }
            set {
                this.currencyDigitsField = value;
            }
        }
        
        public string CurrencySymbol {
            get {
                return this.currencySymbolField;
            }
            set {
                this.currencySymbolField = value;
            }
        }
        
        public string CurrencyCode {
            get {
                return this.currencyCodeField;
            }
            set {
                this.currencyCodeField = value;
            }
        }
        
        public ProjectCurrencySymbolPosition CurrencySymbolPosition {
            get {
                return this.currencySymbolPositionField;
            }
            set {
                this.currencySymbolPositionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CurrencySymbolPositionSpecified {
            get {
                return this.currencySymbolPositionFieldSpecified;
            }
            set {
                this.currencySymbolPositionFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string CalendarUID {
            get {
                return this.calendarUIDField;
            }
            set {
                this.calendarUIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="time")]
        public System.DateTime DefaultStartTime {
            get {
                return this.defaultStartTimeField;
            }
            set {
                this.defaultStartTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DefaultStartTimeSpecified {
            get {
                return this.defaultStartTimeFieldSpecified;
            }
            set {
                this.defaultStartTimeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="time")]
        public System.DateTime DefaultFinishTime {
            get {
                return this.defaultFinishTimeField;
            }
            set {
                this.defaultFinishTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DefaultFinishTimeSpecified {
            get {
                return this.defaultFinishTimeFieldSpecified;
            }
            set {
                this.defaultFinishTimeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string MinutesPerDay {
            get {
                return this.minutesPerDayField;
            }
            set {
                this.minutesPerDayField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string MinutesPerWeek {
            get {
                return this.minutesPerWeekField;
            }
            set {
                this.minutesPerWeekField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string DaysPerMonth {
            get {
                return this.daysPerMonthField;
            }
            set {
                this.daysPerMonthField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(ProjectDefaultTaskType.Item1)]
        public ProjectDefaultTaskType DefaultTaskType {
            get {
                return this.defaultTaskTypeField;
            }
            set {
                this.defaultTaskTypeField = value;
            }
        }
        
        public ProjectDefaultFixedCostAccrual DefaultFixedCostAccrual {
            get {
                return this.defaultFixedCostAccrualField;
            }
            set {
                this.defaultFixedCostAccrualField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DefaultFixedCostAccrualSpecified {
            get {
                return this.defaultFixedCostAccrualFieldSpecified;
            }
            set {
                this.defaultFixedCostAccrualFieldSpecified = value;
            }
        }
        
        public float DefaultStandardRate {
            get {
                return this.defaultStandardRateField;
            }
            set {
                this.defaultStandardRateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DefaultStandardRateSpecified {
            get {
                return this.defaultStandardRateFieldSpecified;
            }
            set {
                this.defaultStandardRateFieldSpecified = value;
            }
        }
        
        public float DefaultOvertimeRate {
            get {
                return this.defaultOvertimeRateField;
            }
            set {
                this.defaultOvertimeRateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DefaultOvertimeRateSpecified {
            get {
                return this.defaultOvertimeRateFieldSpecified;
            }
            set {
                this.defaultOvertimeRateFieldSpecified = value;
            }
        }
        
        public ProjectDurationFormat DurationFormat {
            get {
                return this.durationFormatField;
            }
            set {
                this.durationFormatField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DurationFormatSpecified {
            get {
                return this.durationFormatFieldSpecified;
            }
            set {
                this.durationFormatFieldSpecified = value;
            }
        }
        
        public ProjectWorkFormat WorkFormat {
            get {
                return this.workFormatField;
            }
            set {
                this.workFormatField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WorkFormatSpecified {
            get {
                return this.workFormatFieldSpecified;
            }
            set {
                this.workFormatFieldSpecified = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool EditableActualCosts {
            get {
                return this.editableActualCostsField;
            }
            set {
                this.editableActualCostsField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool HonorConstraints {
            get {
                return this.honorConstraintsField;
            }
            set {
                this.honorConstraintsField = value;
            }
        }
        
        public ProjectEarnedValueMethod EarnedValueMethod {
            get {
                return this.earnedValueMethodField;
            }
            set {
                this.earnedValueMethodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EarnedValueMethodSpecified {
            get {
                return this.earnedValueMethodFieldSpecified;
            }
            set {
                this.earnedValueMethodFieldSpecified = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool InsertedProjectsLikeSummary {
            get {
                return this.insertedProjectsLikeSummaryField;
            }
            set {
                this.insertedProjectsLikeSummaryField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool MultipleCriticalPaths {
            get {
                return this.multipleCriticalPathsField;
            }
            set {
                this.multipleCriticalPathsField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool NewTasksEffortDriven {
            get {
                return this.newTasksEffortDrivenField;
            }
            set {
                this.newTasksEffortDrivenField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool NewTasksEstimated {
            get {
                return this.newTasksEstimatedField;
            }
            set {
                this.newTasksEstimatedField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool SplitsInProgressTasks {
            get {
                return this.splitsInProgressTasksField;
            }
            set {
                this.splitsInProgressTasksField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool SpreadActualCost {
            get {
                return this.spreadActualCostField;
            }
            set {
                this.spreadActualCostField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool SpreadPercentComplete {
            get {
                return this.spreadPercentCompleteField;
            }
            set {
                this.spreadPercentCompleteField = value;
            }
        }
        
        public bool TaskUpdatesResource {
            get {
                return this.taskUpdatesResourceField;
            }
            set {
                this.taskUpdatesResourceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TaskUpdatesResourceSpecified {
            get {
                return this.taskUpdatesResourceFieldSpecified;
            }
            set {
                this.taskUpdatesResourceFieldSpecified = value;
            }
        }
        
        public bool FiscalYearStart {
            get {
                return this.fiscalYearStartField;
            }
            set {
                this.fiscalYearStartField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FiscalYearStartSpecified {
            get {
                return this.fiscalYearStartFieldSpecified;
            }
            set {
                this.fiscalYearStartFieldSpecified = value;
            }
        }
        
        public ProjectWeekStartDay WeekStartDay {
            get {
                return this.weekStartDayField;
            }
            set {
                this.weekStartDayField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WeekStartDaySpecified {
            get {
                return this.weekStartDayFieldSpecified;
            }
            set {
                this.weekStartDayFieldSpecified = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool MoveCompletedEndsBack {
            get {
                return this.moveCompletedEndsBackField;
            }
            set {
                this.moveCompletedEndsBackField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool MoveRemainingStartsBack {
            get {
                return this.moveRemainingStartsBackField;
            }
            set {
                this.moveRemainingStartsBackField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool MoveRemainingStartsForward {
            get {
                return this.moveRemainingStartsForwardField;
            }
            set {
                this.moveRemainingStartsForwardField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool MoveCompletedEndsForward {
            get {
                return this.moveCompletedEndsForwardField;
            }
            set {
                this.moveCompletedEndsForwardField = value;
            }
        }
        
        public ProjectBaselineForEarnedValue BaselineForEarnedValue {
            get {
                return this.baselineForEarnedValueField;
            }
            set {
                this.baselineForEarnedValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BaselineForEarnedValueSpecified {
            get {
                return this.baselineForEarnedValueFieldSpecified;
            }
            set {
                this.baselineForEarnedValueFieldSpecified = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AutoAddNewResourcesAndTasks {
            get {
                return this.autoAddNewResourcesAndTasksField;
            }
            set {
                this.autoAddNewResourcesAndTasksField = value;
            }
        }
        
        public System.DateTime StatusDate {
            get {
                return this.statusDateField;
            }
            set {
                this.statusDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StatusDateSpecified {
            get {
                return this.statusDateFieldSpecified;
            }
            set {
                this.statusDateFieldSpecified = value;
            }
        }
        
        public System.DateTime CurrentDate {
            get {
                return this.currentDateField;
            }
            set {
                this.currentDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CurrentDateSpecified {
            get {
                return this.currentDateFieldSpecified;
            }
            set {
                this.currentDateFieldSpecified = value;
            }
        }
        
        public bool MicrosoftProjectServerURL {
            get {
                return this.microsoftProjectServerURLField;
            }
            set {
                this.microsoftProjectServerURLField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MicrosoftProjectServerURLSpecified {
            get {
                return this.microsoftProjectServerURLFieldSpecified;
            }
            set {
                this.microsoftProjectServerURLFieldSpecified = value;
            }
        }
        
        public bool Autolink {
            get {
                return this.autolinkField;
            }
            set {
                this.autolinkField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AutolinkSpecified {
            get {
                return this.autolinkFieldSpecified;
            }
            set {
                this.autolinkFieldSpecified = value;
            }
        }
        
        public ProjectNewTaskStartDate NewTaskStartDate {
            get {
                return this.newTaskStartDateField;
            }
            set {
                this.newTaskStartDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NewTaskStartDateSpecified {
            get {
                return this.newTaskStartDateFieldSpecified;
            }
            set {
                this.newTaskStartDateFieldSpecified = value;
            }
        }
        
        public ProjectDefaultTaskEVMethod DefaultTaskEVMethod {
            get {
                return this.defaultTaskEVMethodField;
            }
            set {
                this.defaultTaskEVMethodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DefaultTaskEVMethodSpecified {
            get {
                return this.defaultTaskEVMethodFieldSpecified;
            }
            set {
                this.defaultTaskEVMethodFieldSpecified = value;
            }
        }
        
        public bool ProjectExternallyEdited {
            get {
                return this.projectExternallyEditedField;
            }
            set {
                this.projectExternallyEditedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProjectExternallyEditedSpecified {
            get {
                return this.projectExternallyEditedFieldSpecified;
            }
            set {
                this.projectExternallyEditedFieldSpecified = value;
            }
        }
        
        public System.DateTime ExtendedCreationDate {
            get {
                return this.extendedCreationDateField;
            }
            set {
                this.extendedCreationDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ExtendedCreationDateSpecified {
            get {
                return this.extendedCreationDateFieldSpecified;
            }
            set {
                this.extendedCreationDateFieldSpecified = value;
            }
        }
        
        public bool ActualsInSync {
            get {
                return this.actualsInSyncField;
            }
            set {
                this.actualsInSyncField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ActualsInSyncSpecified {
            get {
                return this.actualsInSyncFieldSpecified;
            }
            set {
                this.actualsInSyncFieldSpecified = value;
            }
        }
        
        public bool RemoveFileProperties {
            get {
                return this.removeFilePropertiesField;
            }
            set {
                this.removeFilePropertiesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RemoveFilePropertiesSpecified {
            get {
                return this.removeFilePropertiesFieldSpecified;
            }
            set {
                this.removeFilePropertiesFieldSpecified = value;
            }
        }
        
        public bool AdminProject {
            get {
                return this.adminProjectField;
            }
            set {
                this.adminProjectField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AdminProjectSpecified {
            get {
                return this.adminProjectFieldSpecified;
            }
            set {
                this.adminProjectFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("OutlineCode", IsNullable=false)]
        public ProjectOutlineCode[] OutlineCodes {
            get {
                return this.outlineCodesField;
            }
            set {
                this.outlineCodesField = value;
            }
        }
        
        public ProjectWBSMasks WBSMasks {
            get {
                return this.wBSMasksField;
            }
            set {
                this.wBSMasksField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("ExtendedAttribute", IsNullable=false)]
        public ProjectExtendedAttribute[] ExtendedAttributes {
            get {
                return this.extendedAttributesField;
            }
            set {
                this.extendedAttributesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("Calendar", IsNullable=false)]
        public ProjectCalendar[] Calendars {
            get {
                return this.calendarsField;
            }
            set {
                this.calendarsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("Task", IsNullable=false)]
        public ProjectTaskNode[] Tasks {
            get {
                return this.tasksField;
            }
            set {
                this.tasksField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("Resource", IsNullable=false)]
        public ProjectResource[] Resources {
            get {
                return this.resourcesField;
            }
            set {
                this.resourcesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("Assignment", IsNullable=false)]
        public ProjectAssignment[] Assignments {
            get {
                return this.assignmentsField;
            }
            set {
                this.assignmentsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.microsoft.com/project/2007")]
    public class ProjectOutlineCodeValuesValue {
        
        private string valueIDField;
        
        private string fieldGUIDField;
        
        private ProjectOutlineCodeValuesValueType typeField;
        
        private string parentValueIDField;
        
        private string valueField;
        
        private string descriptionField;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string ValueID {
            get {
                return this.valueIDField;
            }
            set {
                this.valueIDField = value;
            }
        }
        
        public string FieldGUID {
            get {
                return this.fieldGUIDField;
            }
            set {
                this.fieldGUIDField = value;
            }
        }
        
        public ProjectOutlineCodeValuesValueType Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string ParentValueID {
            get {
                return this.parentValueIDField;
            }
            set {
                this.parentValueIDField = value;
            }
        }
        
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
        
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
    }
}
