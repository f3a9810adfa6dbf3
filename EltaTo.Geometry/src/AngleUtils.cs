using System;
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

        /// <summary>
        /// Angle from vector a to vector b turning counterclockwise around the normal, both taken
        /// on the plane of that normal: 0 to 2 PI. With smallest the turn the other way is taken
        /// when shorter (0 to PI); with ofLines a turn past PI/2 is measured to the reversed b (0
        /// to PI/2); inDegrees gives degrees.
        /// </summary>
        public static double GetAngleOnPlane(XYZ a, XYZ b, XYZ normal, bool inDegrees = false, bool smallest = false, bool ofLines = false)
        {
            XYZ n = normal.Normalize();
            XYZ aOn = (a - n * n.DotProduct(a)).Normalize();
            XYZ bOn = (b - n * n.DotProduct(b)).Normalize();
            double angle = Math.Atan2(n.DotProduct(aOn.CrossProduct(bOn)), aOn.DotProduct(bOn));
            if (angle < 0)
            {
                angle += 2 * Math.PI;
            }
            if (smallest && angle > Math.PI)
            {
                angle = 2 * Math.PI - angle;
            }
            if (ofLines)
            {
                angle %= Math.PI;
                if (angle > Math.PI / 2)
                {
                    angle = Math.PI - angle;
                }
            }
            return inDegrees ? angle * 180 / Math.PI : angle;
        }

        /// <summary>
        /// Angle of the curve's chord with the horizontal plane, 0 to PI/2.
        /// </summary>
        public static double GetAngleWithHorizontalPlain(Curve curve, bool inDegrees)
        {
            XYZ v = curve.GetEndPoint(1) - curve.GetEndPoint(0);
            double horizontal = Math.Sqrt(v.X * v.X + v.Y * v.Y);
            double angle = Math.Atan2(Math.Abs(v.Z), horizontal);
            return inDegrees ? angle * 180 / Math.PI : angle;
        }

        /// <summary>
        /// The angle (radians) is 0, PI or 2 PI within the tolerance.
        /// </summary>
        public static bool Is0Or180(double angle, double tolerance = 1e-6)
        {
            double a = Math.Abs(angle) % Math.PI;
            return a < tolerance || Math.PI - a < tolerance;
        }

        /// <summary>
        /// The angle (radians) is PI/2 or 3 PI/2 within the tolerance.
        /// </summary>
        public static bool IsAnglePerpendicular(double angle, double tolerance = 1e-6)
        {
            return Math.Abs(Math.Abs(angle) % Math.PI - Math.PI / 2) < tolerance;
        }

        /// <summary>
        /// Signed angle of vector v to the reference on the plane of the normal, taken as lines:
        /// folded into -PI/2 to PI/2, positive counterclockwise around the normal.
        /// </summary>
        public static double GetMinSlopeWithSignOnPlane(this XYZ v, XYZ normal, XYZ reference)
        {
            double angle = GetAngleOnPlane(reference, v, normal);
            if (angle > Math.PI)
            {
                angle -= 2 * Math.PI;
            }
            if (angle > Math.PI / 2)
            {
                angle -= Math.PI;
            }
            else if (angle < -Math.PI / 2)
            {
                angle += Math.PI;
            }
            return angle;
        }

        /// <summary>
        /// Slope of a cut with the given normal against a square cut of the direction, on the plane
        /// of planeNormal: the signed line angle from the direction to the cut normal.
        /// </summary>
        public static double GetMinSlopeWithSignOnPlaneXXX(XYZ direction, XYZ cutNormal, XYZ planeNormal)
        {
            return GetMinSlopeWithSignOnPlane(cutNormal, planeNormal, direction);
        }
    }
}
