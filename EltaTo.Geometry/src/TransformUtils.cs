using Autodesk.Revit.DB;

namespace EltaTo.Geometry
{
    /// <summary>
    /// Transforms between the model and the coordinates of a plane.
    /// </summary>
    public static class TransformUtils
    {
        /// <summary>
        /// The transform that takes model points into the coordinates of the plane of the two
        /// directions: X along xDirection, Y along yDirection (squared to X within the plane), Z
        /// along their normal, with the model origin kept.
        /// </summary>
        public static Transform GetTransformToXYPlane(XYZ xDirection, XYZ yDirection)
        {
            XYZ x = xDirection.Normalize();
            XYZ z = x.CrossProduct(yDirection).Normalize();
            XYZ y = z.CrossProduct(x);
            Transform toModel = Transform.Identity;
            toModel.BasisX = x;
            toModel.BasisY = y;
            toModel.BasisZ = z;
            return toModel.Inverse;
        }
    }
}
