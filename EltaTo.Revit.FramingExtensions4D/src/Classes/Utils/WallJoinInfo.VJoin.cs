namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    public partial class WallJoinInfo
    {
        /// <summary>
        /// The first wall's plates meeting the neighbour at the V join.
        /// </summary>
        public VJoinLengthenData VJoinData => new VJoinLengthenData(Wall0, Wall1);

        /// <summary>
        /// The neighbour's plates meeting the first wall at the V join.
        /// </summary>
        public VJoinLengthenData VJoinDataFromWall1Perspective => new VJoinLengthenData(Wall1, Wall0);
    }
}
