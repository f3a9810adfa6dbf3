namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// Groups of the kinds of views of a workshop drawing.
    /// </summary>
    public static class AssemblyViewTypeUtiltes
    {
        /// <summary>
        /// The schedule kinds (schedule, part list, material take-off, single category).
        /// </summary>
        public static bool IsSchedule(RevitAssemblyViewType viewType)
        {
            return viewType.IsSchedule();
        }

        /// <summary>
        /// The views cut through the assembly (plans, sections, elevations, the rebar plan): the
        /// kinds that can also be made as free views.
        /// </summary>
        public static bool IsSectionView(RevitAssemblyViewType viewType)
        {
            switch (viewType)
            {
                case RevitAssemblyViewType.PlanDetail:
                case RevitAssemblyViewType.PlanDetailUp:
                case RevitAssemblyViewType.DetailSectionA:
                case RevitAssemblyViewType.DetailSectionB:
                case RevitAssemblyViewType.ElevationFront:
                case RevitAssemblyViewType.ElevationBack:
                case RevitAssemblyViewType.ElevationTop:
                case RevitAssemblyViewType.ElevationBottom:
                case RevitAssemblyViewType.RebarPlan:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The cross sections of the assembly, whose viewer is turned over when they are made.
        /// </summary>
        public static bool IsFlipableSection(RevitAssemblyViewType viewType)
        {
            return viewType == RevitAssemblyViewType.DetailSectionA || viewType == RevitAssemblyViewType.DetailSectionB;
        }
    }
}
