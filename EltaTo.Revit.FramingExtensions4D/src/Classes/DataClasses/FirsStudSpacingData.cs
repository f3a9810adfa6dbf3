namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// What the first stud distances of a frame are taken from when they are measured from the
    /// host's edge: the half widths of the studs at the frame's ends and how far the exterior of
    /// the connecting walls lies beyond each end.
    /// </summary>
    public class FirsStudSpacingData
    {
        public double StartFirstStudHalfWidth { get; set; }

        public double EndFirstStudHalfWidth { get; set; }

        public double StartDistanceToConnectingWallsExterior { get; set; }

        public double EndDistanceToConnectingWallsExterior { get; set; }
    }
}
