using Autodesk.Revit.DB;

namespace EltaTo.Geometry
{
    public static class PlaneUtils
    {
        public static Plane NewPlane(XYZ normal, XYZ origin)
        {
            return Plane.CreateByNormalAndOrigin(normal, origin);
        }
    }
}
