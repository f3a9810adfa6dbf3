using Autodesk.Revit.DB;

namespace EltaTo.Geometry
{
    public static class AngleUtils
    {
        /// <summary>
        /// Angle between the two vectors, 0 to PI.
        /// </summary>
        public static double GetRealAngle(this XYZ a, XYZ b)
        {
            return a.AngleTo(b);
        }
    }
}
