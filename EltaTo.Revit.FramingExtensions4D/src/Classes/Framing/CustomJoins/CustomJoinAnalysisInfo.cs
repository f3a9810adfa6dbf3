/*
 * Records where each drawn custom-join group ended and looks up the most recent one for a given
 * side position. OnGroupDrawEnd appends one entry per finished group, so Groups is in drawing
 * order. GetLast scans that list backwards to find the corner a following group should start from,
 * and falls back to the caller's default point.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    /// <summary>
    /// Serializable list of finished groups, each storing its two top corners in model coordinates
    /// (Revit XYZ).
    /// </summary>
    [Serializable]
    public class CustomJoinAnalysisInfo
    {
        public List<CustomJoinItemAnalysisInfo> Groups { get; set; } = new List<CustomJoinItemAnalysisInfo>();

        public void OnGroupDrawEnd(XYZ groupTopLeft, XYZ groupTopRight, CustomJoinItemWithType item)
        {
            Groups.Add(new CustomJoinItemAnalysisInfo(groupTopLeft, groupTopRight, item));
        }

        /// <summary>
        /// Reads position and alignment from the item's join definition and forwards them with the
        /// default point.
        /// </summary>
        public XYZ GetLast(CustomJoinItemWithType item, XYZ defaultPoint, double dimensionInXAxis = 0)
        {
            return GetLast(item.JoinItemDefinition.Position, item.JoinItemDefinition.AllignType, defaultPoint, dimensionInXAxis);
        }

        /// <summary>
        /// Returns defaultPoint unless the position is an external or internal side and an earlier
        /// group matches. Groups set to AttachToNext are skipped. Example: Groups are [A at P with
        /// JoinWithPrevious, B at P with AttachToNext]. A query for P with JoinWithPrevious, not
        /// drawn to the right, skips B and returns A's GroupTopLeft.
        /// </summary>
        public XYZ GetLast(JoinItemPossition position, JoinItemAllignType alignType, XYZ defaultPoint, double dimensionInXAxis)
        {
            XYZ result = defaultPoint;
            if (position.IsExternalInternalSide())
            {
                for (int i = Groups.Count - 1; i >= 0; i--)
                {
                    CustomJoinItemAnalysisInfo item = Groups[i];
                    if (item.CustomItem.JoinItemDefinition.Position == position && item.CustomItem.JoinItemDefinition.AllignType != JoinItemAllignType.AttachToNext)
                    {
                        if (alignType == JoinItemAllignType.JoinWithPrevious)
                        {
                            result = item.GroupTopLeft;
                        }
                        else
                        {
                            result = item.GroupTopRight;
                        }

                        // Drawing to the right mirrors the corner choice, so JoinWithPrevious then
                        // takes the top-right corner and the other types take the top-left.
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
                        }

                        // Only the newest matching group counts.
                        break;
                    }
                }
            }

            return result;
        }
    }

    /// <summary>
    /// One finished group: its top corners and the join item that produced it.
    /// </summary>
    [Serializable]
    public class CustomJoinItemAnalysisInfo
    {
        public XYZ GroupTopLeft { get; set; }
        public XYZ GroupTopRight { get; set; }
        public CustomJoinItemWithType CustomItem { get; set; }

        public CustomJoinItemAnalysisInfo(XYZ groupTopLeft, XYZ groupTopRight, CustomJoinItemWithType customItem)
        {
            GroupTopLeft = groupTopLeft;
            GroupTopRight = groupTopRight;
            CustomItem = customItem;
        }
    }
}
