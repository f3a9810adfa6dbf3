/*
 * At a perpendicular join, sets flags on the other segment. It chooses between end-side flags and
 * T-connection flags by whether the perpendicular segment's pitch passes
 * MitterByParameters.IsAngle90 with the bottom flag.
 */
using Autodesk.Revit.DB;
using EltaTo.Geometry;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    public class StandartLeftRightSetter : ILeftRightSetter
    {

        private readonly bool _bottom, _rotateBySlope;
        private readonly XYZ _bottomToTopDirection;

        /// <summary>
        /// Starts as true and is never reassigned here, so both methods always apply their flag
        /// logic.
        /// </summary>
        private readonly bool setLeftRightInPerpendicularJoins = true;
        public StandartLeftRightSetter(bool bottom, bool rotateBySlope, XYZ bottomToTopDirection)
        {

            _bottom = bottom;
            _rotateBySlope = rotateBySlope;
            _bottomToTopDirection = bottomToTopDirection;
        }
        public void CurrentIsPerpendicularSetNext<T>(T current, T next) where T : DataClasses.Profile.ProfileSegment
        {
            if (setLeftRightInPerpendicularJoins)
            {
                
                if (MitterByParameters.IsAngle90(current.GetRealPitch(_rotateBySlope, _bottomToTopDirection), _bottom))
                {
                    next.IsEndLeft = true;
                }
                else
                {
                    next.IsTConnectionStart = true;
                }
            }
        }
        public void NextIsPerpendicularSetCurrent<T>(T current, T next)where T : DataClasses.Profile.ProfileSegment
        {
            if (setLeftRightInPerpendicularJoins)
            {
                // The test is the reverse of CurrentIsPerpendicularSetNext's. A pitch of next that
                // fails IsAngle90 sets current's end-right flag, and one that passes sets its
                // T-connection end.
                if (!MitterByParameters.IsAngle90(next.GetRealPitch(_rotateBySlope, _bottomToTopDirection), _bottom))
                {
                    current.IsEndRight = true;
                }
                else
                {
                    current.IsTConnectionEnd = true;
                }
            }
        }


    }
}
