// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FailureResolutionType, the kinds of resolution a failure can offer.
namespace Autodesk.Revit.DB
{
    public enum FailureResolutionType
    {
        Invalid = -1,
        Default = 0,
        MoveElements = 1,
        CreateElements = 2,
        DetachElements = 3,
        FixElements = 4,
        UnlockConstraints = 5,
        SkipElements = 6,
        DeleteElements = 7,
        QuitEditMode = 8,
        SetValue = 9,
        SaveDocument = 10,
        ShowElements = 11,
        Others = 12,
    }
}
