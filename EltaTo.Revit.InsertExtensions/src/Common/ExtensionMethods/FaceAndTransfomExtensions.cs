using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Geometry.Extensions;

namespace EltaTo.Revit.InsertExtensions.Common.ExtensionMethods
{
    public static class FaceAndTransfomExtensions
    {
        /// <summary>
        /// The face's normal where the transform places the face in the model.
        /// </summary>
        public static XYZ GetNormal(this FaceAndTransfom face)
        {
            return face.Face.GetNormal(face.T, true);
        }
    }
}
