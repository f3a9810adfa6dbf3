namespace EltaTo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Schedule
{
    /// <summary>
    /// How schedules of assemblies get their view templates.
    /// </summary>
    public static class ScheduleTemplateSetterFactory
    {
        /// <summary>
        /// When on, schedules take schedule view templates for the other tools as well, so lists of
        /// schedules offer the template kind chosen for them; when off, they offer schedule
        /// instances.
        /// </summary>
        public static bool UseScheduleViewTemplatesForOtherTools { get; set; }
    }
}
