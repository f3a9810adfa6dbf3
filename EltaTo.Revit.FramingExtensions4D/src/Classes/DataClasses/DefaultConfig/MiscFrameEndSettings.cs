using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// Further settings of a frame end: whether noggings run to the outer end stud, and how an
    /// element that intersects the end's box is resolved.
    /// </summary>
    public class MiscFrameEndSettings
    {
        public bool ConnectNoggingToExternalFrameEndStud { get; set; }

        public ElementIntersectsBoundingBoxResolveType IntersectionResolveType { get; set; }
    }
}
