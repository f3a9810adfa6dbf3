// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.MultiReferenceAnnotationOptions, how a multi-reference annotation is made.
namespace Autodesk.Revit.DB
{
    public class MultiReferenceAnnotationOptions : APIObject
    {
        public MultiReferenceAnnotationOptions(MultiReferenceAnnotationType type)
        {
            MultiReferenceAnnotationType = type;
        }

        public MultiReferenceAnnotationType MultiReferenceAnnotationType { get; }

        public XYZ DimensionLineOrigin { get; set; } = XYZ.Zero;

        public bool TagHasLeader { get; set; }

        public XYZ TagHeadPosition { get; set; } = XYZ.Zero;
    }
}
