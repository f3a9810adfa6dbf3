/*
 * Adjusts the canvas Y of items rotated by 90 degrees so a group can join the rotated group drawn
 * before it. Its state is a remembered point and item from the last rotated group. OnNewGroupEnd
 * writes that state, and OnYTranslationCalculated reads it and rewrites the ref point. So a result
 * depends on which OnNewGroupEnd calls came before. A non-rotated item clears the remembered
 * point.
 */
using System;
using System.Windows;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    [Serializable]
    public class CustomJoinYRotatedJoinToPreviousDrawCalculator
    {
        /// <summary>
        /// (0,0) means no earlier rotated group, and the join check treats an exact zero as absent.
        /// </summary>
        private Point _previousGroupFirstItemCalculatedTopLeftPoint = new Point(0, 0);
        private Point _currentGroupFirstItemCalculatedTopLeftPoint = new Point(0, 0);
        private BeamItemOnGrid _firstItemOfPreviousGroup;
        private BeamItemOnGrid _firstItemOfCurrentGroup;

        public void OnNewGroupStart(BeamItemOnGrid groupItem)
        {
            if (groupItem.IndexInGroup == 0) //this is new group start
            {
                _ = groupItem.Rotate90;
            }
        }

        /// <summary>
        /// Positions in neither list are left unchanged.
        /// </summary>
        public void OnYTranslationCalculated(BeamItemOnGrid groupItem, ref Point calculatedTopLeftPoint)
        {
            if (PreviousGroupWasRotatedAndThisGroupShouldJoinToIt(groupItem))
            {
                if (groupItem.RotatedPosition == JoinItemRotatedPositionType.Center ||
                    groupItem.RotatedPosition == JoinItemRotatedPositionType.InternalOutside ||
                    groupItem.RotatedPosition == JoinItemRotatedPositionType.OutsideNearConnectedWall ||
                    groupItem.RotatedPosition == JoinItemRotatedPositionType.OppositeSideOfConnectedWall)
                {
                    // Example: stored Y 5 and calculated Y 2 give -3. Stored Y -4 and calculated Y
                    // 2 give -6.
                    if (_previousGroupFirstItemCalculatedTopLeftPoint.Y > 0)
                    {
                        calculatedTopLeftPoint.Y = -Math.Abs(_previousGroupFirstItemCalculatedTopLeftPoint.Y - calculatedTopLeftPoint.Y);
                    }
                    else
                    {
                        calculatedTopLeftPoint.Y = _previousGroupFirstItemCalculatedTopLeftPoint.Y - calculatedTopLeftPoint.Y;
                    }
                }

                if (groupItem.RotatedPosition == JoinItemRotatedPositionType.Internal ||
                    groupItem.RotatedPosition == JoinItemRotatedPositionType.ExternalOutside ||
                    groupItem.RotatedPosition == JoinItemRotatedPositionType.Automatic ||
                    groupItem.RotatedPosition == JoinItemRotatedPositionType.AutomaticDepthByJoining
                    )
                {
                    // Example: stored Y -4 and calculated Y 2 give -2.
                    calculatedTopLeftPoint.Y = _previousGroupFirstItemCalculatedTopLeftPoint.Y + calculatedTopLeftPoint.Y;
                }
            }
        }

        /// <summary>
        /// True only when all of these hold. The item is rotated. It is JoinWithPrevious, or a
        /// previous group exists and the item is not first in its group. The stored point is not
        /// zero. The item's rotated position matches the stored item's.
        /// </summary>
        private bool PreviousGroupWasRotatedAndThisGroupShouldJoinToIt(BeamItemOnGrid groupItem)
        {
            return groupItem.Rotate90 &&
                   (
                       groupItem.AllignType == JoinItemAllignType.JoinWithPrevious ||
                       _firstItemOfPreviousGroup != null && groupItem.IndexInGroup > 0
                       )
                   && (
                       !DoubleUtilities.IsZero(_previousGroupFirstItemCalculatedTopLeftPoint.X) ||
                       !DoubleUtilities.IsZero(_previousGroupFirstItemCalculatedTopLeftPoint.Y)
                   ) &&
                   (
                       groupItem.RotatedPosition == _firstItemOfPreviousGroup?.RotatedPosition
                   );
        }

        /// <summary>
        /// Both checks test for the last item in the group, so the point and item stored are that
        /// last item's. A non-rotated item clears the point and the current item, but keeps the
        /// previous item.
        /// </summary>
        public void OnNewGroupEnd(BeamItemOnGrid groupItem, Point calculatedTopLeftPoint)
        {
            if (groupItem.Rotate90)
            {

                if (groupItem.IndexInGroup == groupItem.TotalCountInGroup - 1) //this is current beam
                {
                    _currentGroupFirstItemCalculatedTopLeftPoint = calculatedTopLeftPoint;
                    _firstItemOfCurrentGroup = groupItem;
                }

                if (groupItem.IndexInGroup == groupItem.TotalCountInGroup - 1) //this is group end
                {
                    _previousGroupFirstItemCalculatedTopLeftPoint = _currentGroupFirstItemCalculatedTopLeftPoint;
                    _firstItemOfPreviousGroup = _firstItemOfCurrentGroup;
                }
            }
            else
            {
                _previousGroupFirstItemCalculatedTopLeftPoint = new Point(0, 0);
                _firstItemOfCurrentGroup = null;
            }
        }
    }
}
