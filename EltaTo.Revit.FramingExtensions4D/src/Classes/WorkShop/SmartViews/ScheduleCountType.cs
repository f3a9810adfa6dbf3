namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews
{
    /// <summary>
    /// What a schedule of a smart view counts its rows by: by assembly instance.
    /// </summary>
    public enum ScheduleCountType
    {
        ByAssemblyInstance
    }
}
