/*
 * Defines the settings enums for rule-based element layout: direction, spacing rule, the axis or
 * plane of distribution, what the distribution follows, and the host kind. Each has a zero
 * Undefined member, so a default value means unset.
 */
namespace EltaTo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration
{
    public enum LayoutDirection
    {
        Undefined = 0,
        Clockwise = 1,
        Counterclockwise = 2
    }

    public enum LayoutRule
    {
        Undefined = 0,
        FixedDistance = 1,
        FixedNumber = 2
    }

    /// <summary>
    /// Single axes take 10 to 12 and planes take 20 to 22, so the tens digit separates an axis from
    /// a plane.
    /// </summary>
    public enum DistributionOn
    {
        Undefined = 0,
        XAxis = 10,
        YAxis = 11,
        ZAxis = 12,
        XYPlan = 20,
        XZPlan = 21,
        YZPlan = 22,
    }

    public enum DistributionBy
    {
        Undefined = 0,
        Line = 1,
        Perimeter = 2,
        Point = 3
    }

    /// <summary>
    /// Values run from 1 to 31 in declaration order, with no gaps.
    /// </summary>
    public enum HostType
    {
        Undefined = 0,
        Ceiling = 1,
        Floor = 2,
        Roof = 3,
        Wall = 4,
        Line = 5,
        Face = 6,
        AreaPlan = 7,
        Truss = 8,
        Rafter = 9,
        ScheduleView = 10,
        ScheduleViewPanels = 11,
        SelectedBeams = 12,
        SelectedCltPanels = 13,
        SelectedPart = 14,
        HostParts = 15,
        HostCltPanels = 16,
        HostSheetings = 17,
        HostPaneling = 18,
        AllBeams = 19,
        SelectedFloor = 20,
        SelectedRoof = 21,
        SelectedWall = 22,
        ScheduleViewWallFrames = 23,
        ScheduleViewFloorFrames = 24,
        ScheduleViewRoofFrames = 25,
        CeilingFloor = 26,
        Slab = 27,
        WALLattachedTO_floor = 28,
        FLOORattachedTO_roof = 29,
        ROOFattachedTO_wall = 30,
        Family = 31
    }
}
