using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using WallConnectionType = EltaTo.Revit.Extentions.BID.WallJoins.Enums.WallConnectionType;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis
{
    /// <summary>
    /// A wall (Wall0) that butts into a framed wall (Wall1): how they connect, their join types,
    /// the end of each wall at the join and, for walls that meet the framed wall from both sides
    /// in line, the pair that crosses it.
    /// </summary>
    public class WallAndInteger
    {
        public WallAndInteger(Wall wall0, Wall wall1, WallConnectionType connectionType, WallJoinType joinType,
            WallJoinType wall0JoinType, WallJoinType wall1JoinType, int wall0End, int wall1End)
        {
            Wall0 = wall0;
            Wall1 = wall1;
            ConnectionType = connectionType;
            JoinType = joinType;
            Wall0JoinType = wall0JoinType;
            Wall1JoinType = wall1JoinType;
            Wall0End = wall0End;
            Wall1End = wall1End;
        }

        public Wall Wall0 { get; }

        public Wall Wall1 { get; }

        public WallConnectionType ConnectionType { get; }

        public WallJoinType JoinType { get; }

        public WallJoinType Wall0JoinType { get; }

        public WallJoinType Wall1JoinType { get; }

        public int Wall0End { get; }

        public int Wall1End { get; }

        public bool IsCrossJoin { get; set; }

        public List<TJoinCrossMember> CrossJoins { get; set; }
    }
}
