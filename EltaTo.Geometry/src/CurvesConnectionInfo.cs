namespace EltaTo.Geometry
{
    /// <summary>
    /// The ends (0 the start, 1 the end) at which two connected curves meet.
    /// </summary>
    public class CurvesConnectionInfo
    {
        public int FirstCurveEndPointInConnection { get; set; }

        public int SecondCurveEndPointInConnection { get; set; }
    }
}
