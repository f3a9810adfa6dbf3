/*
 * Works like CustomJoinAnalysisInfo, but on the 2D canvas, using WPF Points and grid view-model
 * items. It records finished groups in drawing order and returns the start point for the next
 * group on the same side. When drawing to the right, that point is shifted left by the item's X
 * dimension, and it always keeps the caller's Y.
 */
using System.Collections.Generic;
using System.Windows;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    public class CustomJoinDrawInfo
    {
        public List<CustomJoinItemDrawInfo> Groups { get; set; } = new List<CustomJoinItemDrawInfo>();

        public void OnGroupDrawEnd(Point groupTopLeft, Point groupTopRight, BeamItemOnGrid item)
        {
            Groups.Add(new CustomJoinItemDrawInfo(groupTopLeft, groupTopRight, item));
        }

        public Point GetLast(BeamItemOnGrid item, Point defaultPoint, double dimensionInXAxis)
        {
            return GetLast(item.Position, item.GroupAlignType, defaultPoint, dimensionInXAxis);
        }

        /// <summary>
        /// Returns defaultPoint when the position is not an external or internal side or no group
        /// matches. Example: a match has TopLeft (10,5) and TopRight (14,5), is JoinWithPrevious
        /// and drawn to the right, with dimension 3 and default (0,2). TopRight is picked, X
        /// becomes 11 and Y becomes 2, giving (11,2).
        /// </summary>
        public Point GetLast(JoinItemPossition position, JoinItemAllignType alignType, Point defaultPoint, double dimensionInXAxis)
        {
            Point result = defaultPoint;
            if (position.IsExternalInternalSide())
            {
                for (int i = Groups.Count - 1; i >= 0; i--)
                {
                    CustomJoinItemDrawInfo item = Groups[i];
                    if (item.CustomItem.Position == position && item.CustomItem.AllignType != JoinItemAllignType.AttachToNext)
                    {
                        if (alignType == JoinItemAllignType.JoinWithPrevious)
                        {
                            result = item.GroupTopLeft;
                        }
                        else
                        {
                            result = item.GroupTopRight;
                        }

                        if (position.BeamDrawDirectionIsToRight())
                        {
                            if (alignType == JoinItemAllignType.JoinWithPrevious)
                            {
                                result = item.GroupTopRight;
                            }
                            else
                            {
                                result = item.GroupTopLeft;
                            }

                            // Point is a struct, so this edit changes only the local copy, not the
                            // stored group corner.
                            result.X -= dimensionInXAxis;
                        }

                        // Only the X of the earlier group is reused, and the vertical placement
                        // stays with the caller.
                        result.Y = defaultPoint.Y;

                        break;
                    }
                }
            }

            return result;
        }
    }

    public class CustomJoinItemDrawInfo
    {
        public Point GroupTopLeft { get; set; }
        public Point GroupTopRight { get; set; }
        public BeamItemOnGrid CustomItem { get; set; }

        public CustomJoinItemDrawInfo(Point groupTopLeft, Point groupTopRight, BeamItemOnGrid customItem)
        {
            GroupTopLeft = groupTopLeft;
            GroupTopRight = groupTopRight;
            CustomItem = customItem;
        }
    }
}
