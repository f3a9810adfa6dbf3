// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ViewType, the kind of a view.
namespace Autodesk.Revit.DB
{
    public enum ViewType
    {
        Undefined = 0,
        FloorPlan = 1,
        CeilingPlan = 2,
        Elevation = 3,
        ThreeD = 4,
        Schedule = 5,
        DrawingSheet = 6,
        ProjectBrowser = 7,
        Report = 8,
        DraftingView = 9,
        Legend = 10,
        EngineeringPlan = 11,
        AreaPlan = 12,
        Section = 13,
        Detail = 14,
        CostReport = 15,
        LoadsReport = 16,
        PresureLossReport = 17,
        ColumnSchedule = 18,
        PanelSchedule = 19,
        Walkthrough = 20,
        Rendering = 21,
        SystemBrowser = 22,
        Internal = 23,
        SystemsAnalysisReport = 24,
    }
}
