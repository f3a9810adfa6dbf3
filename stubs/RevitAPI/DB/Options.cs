// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Options, what geometry of an element is asked for.
namespace Autodesk.Revit.DB
{
    public class Options : APIObject
    {
        public bool ComputeReferences { get; set; }

        public bool IncludeNonVisibleObjects { get; set; }

        public ViewDetailLevel DetailLevel { get; set; } = ViewDetailLevel.Medium;

        public View View { get; set; }
    }
}
