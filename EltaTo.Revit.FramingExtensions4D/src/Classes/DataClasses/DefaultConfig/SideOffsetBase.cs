namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// How far plates reach past the frame host's end: the offset at the first and the second
    /// end, and whether the offset is worked out again from the slope of the connection or from
    /// the bisecting angle of the joined hosts.
    /// </summary>
    public class SideOffsetBase
    {
        public double OffsetFirst { get; set; }

        public double OffsetSecond { get; set; }

        public bool RecalculateOffsetByConnectionAngle { get; set; }

        public bool RecalculateOffsetByBisectionAngle { get; set; }
    }
}
