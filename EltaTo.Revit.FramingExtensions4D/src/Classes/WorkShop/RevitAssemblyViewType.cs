using System.ComponentModel;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The kind of a view of a workshop drawing: the assembly's 3D, plan, section and elevation
    /// views, its schedules (part list, material take-off, single category), legends and its
    /// sheet; smart views add axonometric, list, rebar plan and nesting views. Invalid marks an
    /// empty slot. The description is the default name of the view.
    /// </summary>
    public enum RevitAssemblyViewType
    {
        [Description("Invalid")] Invalid,
        [Description("3D Ortho")] TreeDOrtho,
        [Description("Detail Plan")] PlanDetail,
        [Description("Detail Plan Up")] PlanDetailUp,
        [Description("Detail Section A")] DetailSectionA,
        [Description("Detail Section B")] DetailSectionB,
        [Description("Elevation Front")] ElevationFront,
        [Description("Elevation Back")] ElevationBack,
        [Description("Elevation Top")] ElevationTop,
        [Description("Elevation Bottom")] ElevationBottom,
        [Description("Schedule")] Schedule,
        [Description("Part List")] SchedulePartList,
        [Description("Material Takeoff")] ScheduleMaterialakeoff,
        [Description("Single Category Schedule")] SingleCategorySchedule,
        [Description("Legend")] Legend,
        [Description("Sheet")] Sheet,
        [Description("Axonometric")] Axonometric,
        [Description("Parts List")] PartsList,
        [Description("Rebar Plan")] RebarPlan,
        [Description("List View")] ListView,
        [Description("Nesting")] Nesting
    }
}
