using Autodesk.Revit.DB;

namespace EltaTo.Geometry
{
    /// <summary>
    /// A face with the transform that places it in the model.
    /// </summary>
    public class FaceAndTransfom
    {
        public FaceAndTransfom(Face face, Transform t)
        {
            Face = face;
            T = t;
        }

        public Face Face { get; }

        public Transform T { get; }
    }
}
