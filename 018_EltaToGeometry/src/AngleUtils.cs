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

        /// <summary>
        /// Angle between the lines of the two vectors, whichever way each points: 0 to PI / 2.
        /// </summary>
        public static double GetMinAngle(this XYZ a, XYZ b)
        {
            double angle = a.AngleTo(b);
            return System.Math.Min(angle, System.Math.PI - angle);
        }
    }
}
