using Autodesk.Revit.DB;

namespace EltaTo.GeometryAnalyzer.ValueObjects
{
    /// <summary>
    /// Direction vectors of a frame member or face (its local axes): left to right along the
    /// frame, bottom to top in its plane, and the normal, with the normal crossed with left to
    /// right giving bottom to top.
    /// </summary>
    public class FrameVectorBase
    {
        public XYZ LeftToRight { get; set; }

        public XYZ BottomToTop { get; set; }

        public XYZ Normal { get; set; }

        public static FrameVectorBase Create(XYZ normal, XYZ leftToRight, XYZ bottomToTop)
        {
            return new FrameVectorBase
            {
                Normal = normal,
                LeftToRight = leftToRight,
                BottomToTop = bottomToTop
            };
        }
    }
}
