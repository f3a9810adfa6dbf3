namespace EltaTo.Geometry
{
    /// <summary>
    /// Whether two curves meet end to end, and the ends that meet.
    /// </summary>
    public class CurvesConnectionData
    {
        public bool IsConnected { get; set; }

        public CurvesConnectionInfo ConnectionInfo { get; } = new CurvesConnectionInfo();
    }
}
