using Autodesk.Revit.DB;

namespace EltaTo.Geometry
{
    public static class VectorUtils
    {
        /// <summary>
        /// The direction of the vector within the plane: its part along the plane, of length one.
        /// A vector normal to the plane gives the zero vector.
        /// </summary>
        public static XYZ GetVectorOnPlane(XYZ vector, Plane plane)
        {
            XYZ onPlane = vector - plane.Normal * plane.Normal.DotProduct(vector);
            return onPlane.IsZeroLength() ? XYZ.Zero : onPlane.Normalize();
        }
    }
}
