using Autodesk.Revit.DB;
using EltaTo.Geometry;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update
{
    /// <summary>
    /// Blocking (noggings) between the members of a frame: the cut slopes a member takes where its
    /// end meets another member. A slope is the signed angle, in radians, between a square cut of
    /// the member and a cut along the other member's line.
    /// </summary>
    public static partial class BlockingUpdater
    {
        /// <summary>
        /// The slope of the cut at the start of a member that meets the other member, measured on
        /// the plane of the normal (with useTrimGriderSlope on the plane across a girder lying on
        /// its side: the plane of the member's line and the normal). With projectToTopBottomPlane
        /// both lines are first laid on the plane of the normal. A member that stands on the other
        /// with its end takes the slope as measured, one that hangs from it the opposite sign.
        /// </summary>
        public static double GetStartSlopeNewWay(XYZ direction, XYZ otherDirection, XYZ normal, bool isStoodOnEnd,
            bool useTrimGriderSlope, bool projectToTopBottomPlane = false)
        {
            if (projectToTopBottomPlane)
            {
                direction = OnPlane(direction, normal);
                otherDirection = OnPlane(otherDirection, normal);
            }

            XYZ planeNormal = useTrimGriderSlope ? direction.CrossProduct(normal) : normal;
            double slope = GetCutSlope(direction, otherDirection, planeNormal);
            return isStoodOnEnd ? slope : -slope;
        }

        /// <summary>
        /// The slope of the cut at the end of a member: the mirror of the start's. A trim or extend
        /// works on the plane of both lines, so the lines are laid on the plane of the normal first.
        /// </summary>
        public static double GetEndSlopeNewWay(XYZ direction, XYZ otherDirection, bool isTrimOrExtend, XYZ normal, bool isStoodOnEnd)
        {
            return -GetStartSlopeNewWay(direction, otherDirection, normal, isStoodOnEnd, false, isTrimOrExtend);
        }

        /// <summary>
        /// The top or bottom slope of a stud whose end meets the other member, measured on the
        /// plane that the stud faces.
        /// </summary>
        public static double GetStudSlopeNewWay(XYZ direction, XYZ facing, XYZ otherDirection)
        {
            return GetCutSlope(direction, otherDirection, facing);
        }

        private static double GetCutSlope(XYZ direction, XYZ otherDirection, XYZ planeNormal)
        {
            if (direction == null || otherDirection == null || planeNormal == null || planeNormal.IsZeroLength()
                || direction.IsZeroLength() || otherDirection.IsZeroLength())
            {
                return 0;
            }

            XYZ cutNormal = otherDirection.CrossProduct(planeNormal);
            if (cutNormal.IsZeroLength())
            {
                return 0;
            }

            return AngleUtils.GetMinSlopeWithSignOnPlane(cutNormal, planeNormal, direction);
        }

        private static XYZ OnPlane(XYZ vector, XYZ normal)
        {
            XYZ n = normal.Normalize();
            return vector - n * n.DotProduct(vector);
        }
    }
}
