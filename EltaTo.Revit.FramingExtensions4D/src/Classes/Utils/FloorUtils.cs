using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Helpers for frames laid on floors and roofs.
    /// </summary>
    public static class FloorUtils
    {
        /// <summary>
        /// The transform from the position a wall's frame stands in (left to right along X,
        /// bottom to top along Z) to the frame of a floor with the given directions. Its inverse
        /// brings a floor's profile points into that position, where the top is the greatest Z.
        /// </summary>
        public static Transform GetFloorTransformToWallPossiton(XYZ bottomToTop, XYZ leftToRight)
        {
            Transform transform = Transform.Identity;
            transform.BasisX = leftToRight.Normalize();
            transform.BasisZ = bottomToTop.Normalize();
            transform.BasisY = transform.BasisZ.CrossProduct(transform.BasisX);
            return transform;
        }
    }
}
