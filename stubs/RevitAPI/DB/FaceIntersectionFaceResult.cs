// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FaceIntersectionFaceResult.
namespace Autodesk.Revit.DB
{
    public enum FaceIntersectionFaceResult
    {
        NonIntersecting = 0,
        Intersecting = 1,
        Failure = 2,
    }
}
