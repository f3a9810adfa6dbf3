namespace EltaTo.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds
{
    /// <summary>
    /// What a frame join does to the plate that runs past it: split it, or shorten it, at the
    /// stud of the join counted by SplitAtStudPossition (0: at none), by how much the plate end is
    /// lengthened there, and whether it is cut along the angle of the connection.
    /// </summary>
    public class FrameJoinSplitData
    {
        public SplitMode SplitType { get; set; }

        public LengthenShortenByConnectedLayerWidth LengthenShortenByConnectedLayer { get; set; }

        public int SplitAtStudPossition { get; set; }

        public double LengthenDistance { get; set; }

        /// <summary>
        /// The plate end is cut along the angle of the connection (a V join) instead of square.
        /// </summary>
        public bool CutEndByConnectionAngle { get; set; }

        public bool HasSplitAndValidStudNumber()
        {
            return SplitType == SplitMode.Split && SplitAtStudPossition != 0;
        }

        public bool HasShortenAndValidStudNumber()
        {
            return SplitType == SplitMode.Shorten && SplitAtStudPossition != 0;
        }
    }
}
