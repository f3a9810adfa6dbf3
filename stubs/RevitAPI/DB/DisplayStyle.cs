// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.DisplayStyle, how a view draws the model.
namespace Autodesk.Revit.DB
{
    public enum DisplayStyle
    {
        Undefined = 0,
        Wireframe = 1,
        HLR = 2,
        Shading = 3,
        ShadingWithEdges = 4,
        Rendering = 5,
        Realistic = 6,
        FlatColors = 7,
        RealisticWithEdges = 8,
    }
}
