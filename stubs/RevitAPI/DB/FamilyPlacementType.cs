// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FamilyPlacementType.
namespace Autodesk.Revit.DB
{
    public enum FamilyPlacementType
    {
        CurveBased = 0,
        CurveDrivenStructural = 1,
        OneLevelBasedHosted = 2,
        WorkPlaneBased = 3,
        OneLevelBased = 4,
    }
}
