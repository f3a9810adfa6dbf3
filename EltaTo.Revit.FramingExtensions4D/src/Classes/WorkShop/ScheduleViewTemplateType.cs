namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// Whether the schedule of an assembly view is made from a schedule instance or set up by a
    /// schedule view template.
    /// </summary>
    public enum ScheduleViewTemplateType
    {
        ScheduleInstance,
        ScheduleTemplate
    }
}
